/*
 * Builds the whole add-entry form in code: name, contact, address, bank and school fields, then a
 * save button and a results list, all inside one vertical scroll view. The name, Jamat and IFSC
 * boxes are disabled, so they only display values set on them. Each bank-related field pairs a
 * search box with a list that starts hidden. Handlers are attached for page appearing, state and
 * district changes, list selections and the save click.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using System.IO;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace Velbeno.MERIT
{
    public partial class MeritAdd : ContentPage
    {
        private StackLayout PageLayout;
        private Entry LastNameEntry;
        private Entry FirstNameEntry;
        private Entry MiddleNameEntry;
        private Entry MotherNameEntry;
        private Entry EmailEntry;
        private Entry MobileNoEntry;
        private DatePicker BirthDatePicker;
        private Entry AddressEntry;
        private Picker StatePicker;
        private Picker DistrictPicker;
        private Picker CityPicker;
        private Entry JamatEntry;
        private Entry PincodeEntry;
        private Picker GenderPicker;
        private Entry AadhaarNoEntry;
        private Entry TelephoneNoEntry;
        private Entry BankSearch;
        /// <summary>
        /// Holds the bank list and starts hidden at a fixed 500 height; the city and branch holders
        /// follow the same pattern.
        /// </summary>
        private StackLayout BankScroll;
        private ListView BankList;
        private Entry BankCitySearch;
        private StackLayout CityScroll;
        private ListView BankCityList;
        private Entry BranchSearch;
        private StackLayout BranchScroll;
        private ListView BranchList;
        /// <summary>
        /// Disabled at creation, so it only shows a code assigned to it.
        /// </summary>
        private Entry IFSCCODE;
        private Entry BankAccountNoEntry;
        private Entry BankAccountNameEntry;
        private Entry InstituteNameEntry;
        private Entry InstituteAddressEntry;
        private Entry StandardEntry;
        private Entry PercentageEntry;
        private RelativeLayout SaveButtonLayout;
        private Button SaveButton;
        private ListView MeritEntryList;

        /// <summary>
        /// Android gets 20 units of top padding and other platforms none. The Grid row numbers are
        /// attached values, but the StackLayouts stack children in insertion order, so the order of
        /// the Add calls sets the on-screen order.
        /// </summary>
        private void InitializeComponent()
        {
            Appearing += MeritAdd_OnAppearing;
            Padding = Device.RuntimePlatform == Device.Android ? new Thickness(0, 20, 0, 0) : new Thickness();

            var fields = new StackLayout();
            Grid.SetRow(fields, 0);

            LastNameEntry = CreateEntry("Last Name", 1);
            LastNameEntry.IsEnabled = false;
            fields.Children.Add(CreateSection(0, CreateLabel("Last Name(છેલ્લું નામ):", 0), LastNameEntry));

            FirstNameEntry = CreateEntry("First Name", 3);
            FirstNameEntry.IsEnabled = false;
            fields.Children.Add(CreateSection(1, CreateLabel("First Name(પ્રથમ નામ):", 2), FirstNameEntry));

            MiddleNameEntry = CreateEntry("Middle Name", 5);
            MiddleNameEntry.IsEnabled = false;
            fields.Children.Add(CreateSection(2, CreateLabel("Middle Name(પિતાનું નામ):", 4), MiddleNameEntry));

            MotherNameEntry = CreateEntry("Mother Name", 7);
            fields.Children.Add(CreateSection(3, CreateLabel("Mother Name(માતા નામ):", 6), MotherNameEntry));

            EmailEntry = CreateEntry("Email ID", 9);
            fields.Children.Add(CreateSection(4, CreateLabel("Email ID(ઇમેઇલ આઈડી):", 8), EmailEntry));

            MobileNoEntry = CreateEntry("Mobile No", 11);
            fields.Children.Add(CreateSection(5, CreateLabel("Mobile No(મોબાઇલ નંબર):", 10), MobileNoEntry));

            BirthDatePicker = new DatePicker();
            Grid.SetRow(BirthDatePicker, 13);
            fields.Children.Add(CreateSection(6, CreateLabel("D.O.B(જ્ન્મતારીખ):", 12), BirthDatePicker));

            AddressEntry = new Entry { FontSize = 20 };
            Grid.SetRow(AddressEntry, 15);
            fields.Children.Add(CreateSection(7, CreateLabel("Address(સરનામું):", 14), AddressEntry));

            StatePicker = new Picker();
            StatePicker.SelectedIndexChanged += StatePicker_OnSelectedIndexChanged;
            Grid.SetRow(StatePicker, 17);
            fields.Children.Add(CreateSection(8, CreateLabel("State(રાજ્ય):", 16), StatePicker));

            DistrictPicker = new Picker();
            DistrictPicker.SelectedIndexChanged += DistrictPicker_OnSelectedIndexChanged;
            Grid.SetRow(DistrictPicker, 19);
            fields.Children.Add(CreateSection(9, CreateLabel("District(જિલ્લા):", 18), DistrictPicker));

            CityPicker = new Picker();
            Grid.SetRow(CityPicker, 21);
            fields.Children.Add(CreateSection(10, CreateLabel("City/SubDistricts(શહેર):", 20), CityPicker));

            JamatEntry = new Entry { IsEnabled = false };
            Grid.SetRow(JamatEntry, 23);
            fields.Children.Add(CreateSection(11, CreateLabel("Jamat(જમાત):", 22), JamatEntry));

            PincodeEntry = CreateEntry("Pincode", 25);
            fields.Children.Add(CreateSection(12, CreateLabel("Pincode(પીન કોડ):", 24), PincodeEntry));

            GenderPicker = new Picker { IsEnabled = true };
            Grid.SetRow(GenderPicker, 27);
            GenderPicker.Items.Add("Male");
            GenderPicker.Items.Add("Female");
            fields.Children.Add(CreateSection(13, CreateLabel("Gender(લિંગ):", 26), GenderPicker));

            AadhaarNoEntry = CreateEntry("Adhar Card No", 29);
            TelephoneNoEntry = CreateEntry("Telephone No.", 31);
            fields.Children.Add(CreateSection(14,
                CreateLabel("Adhar Card No(આધાર નંબર):", 28), AadhaarNoEntry,
                CreateLabel("Telephone No.(ટેલીફોન નંબર):", 30), TelephoneNoEntry));

            BankSearch = new Entry { Placeholder = "Search" };
            BankList = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = CreateTextTemplate("bankname") };
            BankList.ItemSelected += BankList_OnItemSelected;
            BankScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            BankScroll.Children.Add(BankList);
            fields.Children.Add(CreateSection(15, CreateLabel("Bank Name(બેન્ક નામ):", 32), BankSearch, BankScroll));

            BankCitySearch = new Entry { Placeholder = "Search" };
            BankCityList = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = CreateTextTemplate("City") };
            BankCityList.ItemSelected += BankCityList_OnItemSelected;
            CityScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            CityScroll.Children.Add(BankCityList);
            fields.Children.Add(CreateSection(16, CreateLabel("City(શહેર) :", 34), BankCitySearch, CityScroll));

            BranchSearch = new Entry { Placeholder = "Search" };
            BranchList = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = CreateTextTemplate("Branchclass") };
            BranchList.ItemSelected += BranchList_OnItemSelected;
            BranchScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            BranchScroll.Children.Add(BranchList);
            fields.Children.Add(CreateSection(17, CreateLabel("Branch Name(શાખાનું નામ):", 36), BranchSearch, BranchScroll));

            IFSCCODE = new Entry { IsEnabled = false, FontSize = 20 };
            Grid.SetRow(IFSCCODE, 39);
            fields.Children.Add(CreateSection(18, CreateLabel("Bank IFSC Code(બેન્ક IFSC કોડ):", 38), IFSCCODE));

            BankAccountNoEntry = CreateEntry("Bank Account No", 41);
            fields.Children.Add(CreateSection(19, CreateLabel("Bank Account No(બેંક ખાતા નંબર):", 40), BankAccountNoEntry));

            BankAccountNameEntry = CreateEntry("Bank Account Name", 43);
            fields.Children.Add(CreateSection(20, CreateLabel("Bank Account Name(બેન્ક એકાઉન્ટ નામ):", 42), BankAccountNameEntry));

            InstituteNameEntry = CreateEntry("Institute/Board Name", 45);
            fields.Children.Add(CreateSection(21, CreateLabel("Institute/Board Name(સંસ્થા/બોર્ડ નામ):", 44), InstituteNameEntry));

            InstituteAddressEntry = CreateEntry("Institute/Board Address", 47);
            fields.Children.Add(CreateSection(22, CreateLabel("Institute/Board Address(સંસ્થા/બોર્ડ સરનામું)", 46), InstituteAddressEntry));

            StandardEntry = CreateEntry("Standard", 49);
            fields.Children.Add(CreateSection(23, CreateLabel("Standard(ધોરણ):", 48), StandardEntry));

            PercentageEntry = CreateEntry("percentage", 51);
            PercentageEntry.Keyboard = Keyboard.Numeric;
            fields.Children.Add(CreateSection(24, CreateLabel("percentage(ટકાવારી):", 50), PercentageEntry));

            var grid = new Grid();
            RelativeLayout.SetWidthConstraint(grid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(grid, Constraint.RelativeToParent(parent => parent.Height));
            grid.Children.Add(fields);

            PageLayout = new StackLayout { IsEnabled = true, Spacing = 30 };
            PageLayout.Children.Add(grid);

            SaveButton = new Button
            {
                Text = "SAVE AND UPDATE",
                IsVisible = true,
                BackgroundColor = Color.FromHex("#62AC46")
            };
            SaveButton.Clicked += SaveButton_OnClicked;
            SaveButtonLayout = new RelativeLayout { IsEnabled = true, HorizontalOptions = LayoutOptions.CenterAndExpand };
            ((ICollection<View>)SaveButtonLayout.Children).Add(SaveButton);
            PageLayout.Children.Add(SaveButtonLayout);

            MeritEntryList = new ListView { HasUnevenRows = true, ItemTemplate = new DataTemplate(typeof(ViewCell)) };
            MeritEntryList.ItemSelected += MeritEntryList_OnItemSelected;
            var listHolder = new StackLayout();
            listHolder.Children.Add(MeritEntryList);
            PageLayout.Children.Add(new ScrollView { Content = listHolder });

            Content = new ScrollView { Content = PageLayout };
        }

        private static Label CreateLabel(string text, int row)
        {
            var label = new Label { Text = text, FontSize = 20 };
            Grid.SetRow(label, row);
            return label;
        }

        private static Entry CreateEntry(string placeholder, int row)
        {
            var entry = new Entry { Placeholder = placeholder, FontSize = 20 };
            Grid.SetRow(entry, row);
            return entry;
        }

        /// <summary>
        /// Adds the views in argument order, so a label passed before its control appears above it,
        /// as in section 14 with two label and entry pairs.
        /// </summary>
        private static StackLayout CreateSection(int row, params View[] views)
        {
            var section = new StackLayout();
            Grid.SetRow(section, row);
            foreach (var view in views)
            {
                section.Children.Add(view);
            }
            return section;
        }

        /// <summary>
        /// Each list item's text is bound to the property named by path, for example "bankname" for
        /// the bank list.
        /// </summary>
        private static DataTemplate CreateTextTemplate(string path)
        {
            return new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, path);
                return cell;
            });
        }

    }

}
