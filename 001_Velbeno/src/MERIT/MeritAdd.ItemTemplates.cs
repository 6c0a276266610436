/*
 * Gives four list views their row templates: the bank, city and branch lists each show one bound
 * text property in a TextCell, while the merit entry list builds a custom row with a centered
 * label on a green padded panel.
 */
using Xamarin.Forms;

namespace Velbeno.MERIT
{
    public partial class MeritAdd : ContentPage
    {
        #region ItemTemplates

        private void LoadItemTemplates()
        {
            // The factory runs once per row, so each row gets its own new cell.
            BankList.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                // Bindings name properties by string, so a row item without BankName shows empty
                // text.
                cell.SetBinding(TextCell.TextProperty, "BankName");
                return cell;
            });

            BankCityList.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, "City");
                return cell;
            });

            BranchList.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, "Branch");
                return cell;
            });

            MeritEntryList.ItemTemplate = new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextProperty, "Standard");

                var inner = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(15),
                    BackgroundColor = Color.FromRgb(98, 172, 70)
                };
                inner.Children.Add(label);

                var outer = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                // The empty white Grid sits above the green panel within each row.
                outer.Children.Add(new Grid { BackgroundColor = Color.White });
                outer.Children.Add(inner);

                return new ViewCell { View = outer };
            });
        }

        #endregion
    }
}
