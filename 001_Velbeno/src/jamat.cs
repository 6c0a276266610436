namespace Velbeno
{
    /// <summary>
    /// One jamat of the server's GetJamat list.
    /// </summary>
    public class jamat
    {
        public string jamat_Name { get; set; }
    }
}
