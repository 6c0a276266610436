/*
 * Wraps one BankName string; unlike the other classes here, this one is public.
 */
namespace Velbeno
{
    public class BankName1
    {
        public string BankName { get; set; }
    }
}
