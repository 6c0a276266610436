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
        private StackLayout Stck;
        private Entry Entry1;
        private Entry Entry2;
        private Entry Entry3;
        private Entry Entry4;
        private Entry Entry5;
        private Entry Entry6;
        private DatePicker DatePicker1;
        private Entry Editor1;
        private Picker Picker2;
        private Picker Picker3;
        private Picker Picker4;
        private Entry Entry7;
        private Entry Entry8;
        private Picker Picker1;
        private Entry Entry9;
        private Entry Entry10;
        private Entry BankSearch;
        private StackLayout BankScroll;
        private ListView BankList;
        private Entry BankCitySearch;
        private StackLayout CityScroll;
        private ListView BankCityList;
        private Entry BranchSearch;
        private StackLayout BranchScroll;
        private ListView BranchList;
        private Entry IFSCCODE;
        private Entry Entry11;
        private Entry Entry12;
        private Entry Entry13;
        private Entry Entry14;
        private Entry Entry15;
        private Entry Entry16;
        private RelativeLayout Rel;
        private Button btn;
        private ListView ListView1;

        /// <summary>
        /// Builds the page in code. Fields are created before the constructor reads them, and the
        /// pickers' change handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            Appearing += MeritAdd_OnAppearing;
            Padding = Device.RuntimePlatform == Device.Android ? new Thickness(0, 20, 0, 0) : new Thickness();

            var fields = new StackLayout();
            Grid.SetRow(fields, 0);

            Entry1 = CreateEntry("Last Name", 1);
            Entry1.IsEnabled = false;
            fields.Children.Add(CreateSection(0, CreateLabel("Last Name(છેલ્લું નામ):", 0), Entry1));

            Entry2 = CreateEntry("First Name", 3);
            Entry2.IsEnabled = false;
            fields.Children.Add(CreateSection(1, CreateLabel("First Name(પ્રથમ નામ):", 2), Entry2));

            Entry3 = CreateEntry("Middle Name", 5);
            Entry3.IsEnabled = false;
            fields.Children.Add(CreateSection(2, CreateLabel("Middle Name(પિતાનું નામ):", 4), Entry3));

            Entry4 = CreateEntry("Mother Name", 7);
            fields.Children.Add(CreateSection(3, CreateLabel("Mother Name(માતા નામ):", 6), Entry4));

            Entry5 = CreateEntry("Email ID", 9);
            fields.Children.Add(CreateSection(4, CreateLabel("Email ID(ઇમેઇલ આઈડી):", 8), Entry5));

            Entry6 = CreateEntry("Mobile No", 11);
            fields.Children.Add(CreateSection(5, CreateLabel("Mobile No(મોબાઇલ નંબર):", 10), Entry6));

            DatePicker1 = new DatePicker();
            Grid.SetRow(DatePicker1, 13);
            fields.Children.Add(CreateSection(6, CreateLabel("D.O.B(જ્ન્મતારીખ):", 12), DatePicker1));

            Editor1 = new Entry { FontSize = 20 };
            Grid.SetRow(Editor1, 15);
            fields.Children.Add(CreateSection(7, CreateLabel("Address(સરનામું):", 14), Editor1));

            Picker2 = new Picker();
            Picker2.SelectedIndexChanged += Picker2_OnSelectedIndexChanged;
            Grid.SetRow(Picker2, 17);
            fields.Children.Add(CreateSection(8, CreateLabel("State(રાજ્ય):", 16), Picker2));

            Picker3 = new Picker();
            Picker3.SelectedIndexChanged += Picker3_OnSelectedIndexChanged;
            Grid.SetRow(Picker3, 19);
            fields.Children.Add(CreateSection(9, CreateLabel("District(જિલ્લા):", 18), Picker3));

            Picker4 = new Picker();
            Grid.SetRow(Picker4, 21);
            fields.Children.Add(CreateSection(10, CreateLabel("City/SubDistricts(શહેર):", 20), Picker4));

            Entry7 = new Entry { IsEnabled = false };
            Grid.SetRow(Entry7, 23);
            fields.Children.Add(CreateSection(11, CreateLabel("Jamat(જમાત):", 22), Entry7));

            Entry8 = CreateEntry("Pincode", 25);
            fields.Children.Add(CreateSection(12, CreateLabel("Pincode(પીન કોડ):", 24), Entry8));

            Picker1 = new Picker { IsEnabled = true };
            Grid.SetRow(Picker1, 27);
            Picker1.Items.Add("Male");
            Picker1.Items.Add("Female");
            fields.Children.Add(CreateSection(13, CreateLabel("Gender(લિંગ):", 26), Picker1));

            Entry9 = CreateEntry("Adhar Card No", 29);
            Entry10 = CreateEntry("Telephone No.", 31);
            fields.Children.Add(CreateSection(14,
                CreateLabel("Adhar Card No(આધાર નંબર):", 28), Entry9,
                CreateLabel("Telephone No.(ટેલીફોન નંબર):", 30), Entry10));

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

            Entry11 = CreateEntry("Bank Account No", 41);
            fields.Children.Add(CreateSection(19, CreateLabel("Bank Account No(બેંક ખાતા નંબર):", 40), Entry11));

            Entry12 = CreateEntry("Bank Account Name", 43);
            fields.Children.Add(CreateSection(20, CreateLabel("Bank Account Name(બેન્ક એકાઉન્ટ નામ):", 42), Entry12));

            Entry13 = CreateEntry("Institute/Board Name", 45);
            fields.Children.Add(CreateSection(21, CreateLabel("Institute/Board Name(સંસ્થા/બોર્ડ નામ):", 44), Entry13));

            Entry14 = CreateEntry("Institute/Board Address", 47);
            fields.Children.Add(CreateSection(22, CreateLabel("Institute/Board Address(સંસ્થા/બોર્ડ સરનામું)", 46), Entry14));

            Entry15 = CreateEntry("Standard", 49);
            fields.Children.Add(CreateSection(23, CreateLabel("Standard(ધોરણ):", 48), Entry15));

            Entry16 = CreateEntry("percentage", 51);
            Entry16.Keyboard = Keyboard.Numeric;
            fields.Children.Add(CreateSection(24, CreateLabel("percentage(ટકાવારી):", 50), Entry16));

            var grid = new Grid();
            RelativeLayout.SetWidthConstraint(grid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(grid, Constraint.RelativeToParent(parent => parent.Height));
            grid.Children.Add(fields);

            Stck = new StackLayout { IsEnabled = true, Spacing = 30 };
            Stck.Children.Add(grid);

            btn = new Button
            {
                Text = "SAVE AND UPDATE",
                IsVisible = true,
                BackgroundColor = Color.FromHex("#62AC46")
            };
            btn.Clicked += OnClicked;
            Rel = new RelativeLayout { IsEnabled = true, HorizontalOptions = LayoutOptions.CenterAndExpand };
            ((ICollection<View>)Rel.Children).Add(btn);
            Stck.Children.Add(Rel);

            ListView1 = new ListView { HasUnevenRows = true, ItemTemplate = new DataTemplate(typeof(ViewCell)) };
            ListView1.ItemSelected += ListView1_OnItemSelected;
            var listHolder = new StackLayout();
            listHolder.Children.Add(ListView1);
            Stck.Children.Add(new ScrollView { Content = listHolder });

            Content = new ScrollView { Content = Stck };
        }

        /// <summary>
        /// Sets the Grid row as an attached property. It only affects layout when the label sits
        /// directly in a Grid.
        /// </summary>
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
        /// Views are added in argument order, so a label is passed before its control.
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
        /// Each row binds its text to the named property of the item, for example "bankname".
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
