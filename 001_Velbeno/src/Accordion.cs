/*
 * Turns DataSource into a stack layout in which each entry's header button is directly followed by
 * its content. That content sits in a wrapper view that starts hidden. The built layout replaces
 * Content. Each header's Clicked handler flips its Expand flag and copies it to that wrapper's
 * IsVisible. DataBind must be called after DataSource is set, and again after it changes.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Velbeno
{
    /// <summary>
    /// Shows one AccordionButton header per AccordionSource; tapping a header shows its content,
    /// tapping again hides it.
    /// </summary>
    public class Accordion : ContentView
    {
        public List<AccordionSource> DataSource { get; set; }

        public void DataBind()
        {
            var layout = new StackLayout();
            // A null DataSource throws here.
            foreach (var source in DataSource)
            {
                var header = new AccordionButton
                {
                    Text = source.HeaderText,
                    TextColor = source.HeaderTextColor,
                    BackgroundColor = source.HeaderBackGroundColor,
                    AssosiatedContent = new ContentView { Content = source.ContentItems, IsVisible = false }
                };
                header.Clicked += (sender, e) =>
                {
                    header.Expand = !header.Expand;
                    header.AssosiatedContent.IsVisible = header.Expand;
                };
                layout.Children.Add(header);
                layout.Children.Add(header.AssosiatedContent);
            }
            Content = layout;
        }
    }
}
