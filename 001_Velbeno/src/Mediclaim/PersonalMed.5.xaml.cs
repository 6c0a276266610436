using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.FilePicker;
using Newtonsoft.Json;
using Plugin.FilePicker.Abstractions;
using Rg.Plugins.Popup.Services;
namespace Velbeno.Mediclaim
{
    public partial class PersonalMed : TabbedPage
    {

        /// <summary>
        /// Builds the bank-details pickers. Each list shows one TextCell per item, bound by
        /// property name, so items must expose BankName, City and Branch properties; a misspelled
        /// or absent property leaves the row text blank without an error.
        /// </summary>
        public PersonalMed()
        {
            // Must run first: the named lists are only assigned once the XAML has loaded.
            InitializeComponent();

            BankNameee.ItemTemplate = new DataTemplate(() =>
            {
                TextCell textCell = new TextCell();
                textCell.SetBinding(TextCell.TextProperty, new Binding("BankName"));
                return textCell;
            });

            City11.ItemTemplate = new DataTemplate(() =>
            {
                TextCell textCell = new TextCell();
                textCell.SetBinding(TextCell.TextProperty, new Binding("City"));
                return textCell;
            });
            Bracnch.ItemTemplate = new DataTemplate(() =>
            {
                TextCell textCell = new TextCell();
                textCell.SetBinding(TextCell.TextProperty, new Binding("Branch"));
                return textCell;
            });
        }
    }
}
