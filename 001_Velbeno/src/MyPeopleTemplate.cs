using Xamarin.Forms;

namespace Velbeno
{
    /// <summary>
    /// One row of the uploaded documents list; its BindingContext is a GetDownload.
    /// </summary>
    public class MyPeopleTemplate : ContentView
    {
        public MyPeopleTemplate()
        {
            var name = new Label { FontAttributes = FontAttributes.Bold };
            name.SetBinding(Label.TextProperty, "ImageName");
            var type = new Label();
            type.SetBinding(Label.TextProperty, "DocumentType");
            var date = new Label { FontSize = 10 };
            date.SetBinding(Label.TextProperty, "Created_date");
            Content = new StackLayout { Padding = 5, Children = { name, type, date } };
        }
    }
}
