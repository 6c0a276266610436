namespace Velbeno.MERIT
{
    /// <summary>
    /// One row of the merit and mediclaim documents lists; its BindingContext is a
    /// GetDownloadMed_Merit.
    /// </summary>
    public class MyPeopleTemplateMed_Merit : MyPeopleTemplate
    {
        public MyPeopleTemplateMed_Merit() : base("DocumentName", "FileName", "CreatedDate")
        {
        }
    }
}
