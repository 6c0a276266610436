using Xamarin.Forms;

namespace Velbeno.MERIT
{
    /// <summary>
    /// One row of the merit and mediclaim documents lists; its BindingContext is a
    /// GetDownloadMed_Merit.
    /// </summary>
    public class MyPeopleTemplateMed_Merit : ContentView
    {
        public MyPeopleTemplateMed_Merit()
        {
            var name = new Label { FontAttributes = FontAttributes.Bold };
            name.SetBinding(Label.TextProperty, "DocumentName");
            var file = new Label();
            file.SetBinding(Label.TextProperty, "FileName");
            var date = new Label { FontSize = 10 };
            date.SetBinding(Label.TextProperty, "CreatedDate");
            Content = new StackLayout { Padding = 5, Children = { name, file, date } };
        }
    }
}
