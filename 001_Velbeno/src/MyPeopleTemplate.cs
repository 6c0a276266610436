using Xamarin.Forms;

namespace Velbeno
{
    /// <summary>
    /// One row of the uploaded documents list; its BindingContext is a GetDownload.
    /// </summary>
    public class MyPeopleTemplate : ContentView
    {
        public MyPeopleTemplate() : this("ImageName", "DocumentType", "Created_date")
        {
        }

        /// <summary>A row showing a document's name, its type and its date, bound by these paths.</summary>
        protected MyPeopleTemplate(string name, string type, string date)
        {
            var nameLabel = new Label { FontAttributes = FontAttributes.Bold };
            nameLabel.SetBinding(Label.TextProperty, name);
            var typeLabel = new Label();
            typeLabel.SetBinding(Label.TextProperty, type);
            var dateLabel = new Label { FontSize = 10 };
            dateLabel.SetBinding(Label.TextProperty, date);
            Content = new StackLayout { Padding = 5, Children = { nameLabel, typeLabel, dateLabel } };
        }
    }
}
