using System.Collections.Generic;
using Xamarin.Forms;
namespace Velbeno.Mediclaim
{
    public partial class PersonalMed : TabbedPage
	{
        #region Layout
        private ContentPage Page1;
        private Entry Entry1;
        private Entry Entry2;
        private Entry Entry3;
        private Entry Entry4;
        private Entry Entry5;
        private Entry Entry6;
        private Picker Picker1;
        private Entry Editor1;
        private Picker Picker2;
        private Picker Picker3;
        private Picker Picker4;
        private Entry Entry7;
        private Entry Entry8;
        private Entry Entry9;
        private Entry Entry10;
        private Entry Entry11;
        private Entry Entry12;
        private Picker Picker5;
        private Entry Entry14;
        private ContentPage PAGE2;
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
        private Entry BankAccountNO;
        private Entry BankAccountName;

        /// <summary>
        /// Every label on both tabs goes through this helper so they all share one font size.
        /// </summary>
        private static Label CreateLabel(string text)
        {
            return new Label { Text = text, FontSize = 20 };
        }

        /// <summary>
        /// Builds both tabs in code: "Personal Details" first, then "BANK DETAILS". Tab order
        /// follows the order of the Children.Add calls.
        /// </summary>
        private void InitializeComponent()
        {
            Appearing += PersonalMed_OnAppearing;

            Entry1 = new Entry { IsEnabled = false, Placeholder = "Last Name", FontSize = 20 };
            Entry2 = new Entry { IsEnabled = false, Placeholder = "First Name", FontSize = 20 };
            Entry3 = new Entry { Placeholder = "Middle Name", IsEnabled = false, FontSize = 20 };
            Entry4 = new Entry { Placeholder = "Mother Name", FontSize = 20 };
            Entry5 = new Entry { Placeholder = "Mobile No", FontSize = 20 };
            Entry6 = new Entry { Placeholder = "Alternative No.", FontSize = 20 };
            Picker1 = new Picker { IsEnabled = true };
            Picker1.Items.Add("Male");
            Picker1.Items.Add("Female");
            Editor1 = new Entry();
            Picker2 = new Picker();
            Picker2.SelectedIndexChanged += Picker2_OnSelectedIndexChanged;
            Picker3 = new Picker();
            Picker3.SelectedIndexChanged += Picker3_OnSelectedIndexChanged;
            Picker4 = new Picker();
            Entry7 = new Entry { Placeholder = "Pincode", FontSize = 20 };
            Entry8 = new Entry { IsEnabled = false };
            Entry9 = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Total Family Members", FontSize = 20 };
            Entry10 = new Entry { Placeholder = "Occupation Head of the family", FontSize = 20 };
            Entry11 = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Earning Members", FontSize = 20 };
            Entry12 = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Total Family Income", FontSize = 20 };
            Picker5 = new Picker { IsEnabled = true };
            Picker5.Items.Add("PAN CARD");
            Picker5.Items.Add("BANK ACCOUNT NO.");
            Picker5.Items.Add("ADHAR CARD");
            Entry14 = new Entry { Placeholder = "Document No", FontSize = 20 };

            var personalGrid = new Grid();
            RelativeLayout.SetWidthConstraint(personalGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(personalGrid, Constraint.RelativeToParent(parent => parent.Height));
            var personalViews = new View[]
            {
                CreateLabel("Last Name (છેલ્લું નામ) :"), Entry1,
                CreateLabel("First Name (પ્રથમ નામ):"), Entry2,
                CreateLabel("Middle Name (પિતાનું નામ) :"), Entry3,
                CreateLabel("Mother Name (માતા નામ):"), Entry4,
                CreateLabel("Mobile No (મોબાઇલ નંબર) :"), Entry5,
                CreateLabel("Alternative No. (વૈકલ્પિક નંબર) :"), Entry6,
                CreateLabel("Gender(લિંગ):"), Picker1,
                CreateLabel("Address(સરનામું):"), Editor1,
                CreateLabel("State(રાજ્ય):"), Picker2,
                CreateLabel("District(જિલ્લા):"), Picker3,
                CreateLabel("City/SubDistricts(શહેર):"), Picker4,
                CreateLabel("Pincode(પીન કોડ):"), Entry7,
                CreateLabel("Jamat(જમાત):"), Entry8,
                CreateLabel("Total Family Members(કુલ કૌટુંબિક સભ્યો) :"), Entry9,
                CreateLabel("Occupation Head of the family(કુટુંબ વ્યવસાય હેડ):"), Entry10,
                CreateLabel("Earning Members(અર્નિંગ સભ્યો):"), Entry11,
                CreateLabel("Total Family Income(કુલ કૌટુંબિક આવક):"), Entry12,
                CreateLabel("List Of Document:"), Picker5,
                CreateLabel("Document No:"), Entry14
            };
            for (var row = 0; row < personalViews.Length; row++)
            {
                personalGrid.Children.Add(personalViews[row], 0, row);
            }

            var personalSaveButton = new Button { Text = "SAVE AND UPDATE", BackgroundColor = Color.FromHex("#62AC46") };
            personalSaveButton.Clicked += Button_OnClicked;
            var personalButtonLayout = new RelativeLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            ((ICollection<View>)personalButtonLayout.Children).Add(personalSaveButton);

            var personalLayout = new StackLayout { Spacing = 30 };
            personalLayout.Children.Add(personalGrid);
            personalLayout.Children.Add(personalButtonLayout);

            Page1 = new ContentPage
            {
                Title = "Personal Details",
                Padding = Device.RuntimePlatform == Device.Android ? new Thickness(0, 20, 0, 0) : new Thickness(),
                Content = new ScrollView { Content = personalLayout }
            };
            Children.Add(Page1);

            BankSearch = new Entry { Placeholder = "Search" };
            BankList = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            BankList.ItemSelected += BankList_OnItemSelected;
            BankScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            BankScroll.Children.Add(BankList);
            var bankNameLayout = new StackLayout();
            Grid.SetRow(bankNameLayout, 0);
            bankNameLayout.Children.Add(CreateLabel("Bank Name:"));
            bankNameLayout.Children.Add(BankSearch);
            bankNameLayout.Children.Add(BankScroll);

            var cityLabel = CreateLabel("City :");
            Grid.SetRow(cityLabel, 2);
            BankCitySearch = new Entry { Placeholder = "Search" };
            BankCityList = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            BankCityList.ItemSelected += BankCityList_OnItemSelected;
            CityScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            CityScroll.Children.Add(BankCityList);
            var cityLayout = new StackLayout();
            Grid.SetRow(cityLayout, 1);
            cityLayout.Children.Add(cityLabel);
            cityLayout.Children.Add(BankCitySearch);
            cityLayout.Children.Add(CityScroll);

            var branchLabel = CreateLabel("Branch Name:");
            Grid.SetRow(branchLabel, 4);
            BranchSearch = new Entry { Placeholder = "Search" };
            BranchList = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            BranchList.ItemSelected += BranchList_OnItemSelected;
            BranchScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            BranchScroll.Children.Add(BranchList);
            var branchLayout = new StackLayout();
            Grid.SetRow(branchLayout, 2);
            branchLayout.Children.Add(branchLabel);
            branchLayout.Children.Add(BranchSearch);
            branchLayout.Children.Add(BranchScroll);

            var ifscLabel = CreateLabel("Bank IFSC Code:");
            Grid.SetRow(ifscLabel, 6);
            IFSCCODE = new Entry { Placeholder = "Bank IFSC Code", IsEnabled = false, FontSize = 20 };
            Grid.SetRow(IFSCCODE, 7);
            var ifscLayout = new StackLayout();
            Grid.SetRow(ifscLayout, 3);
            ifscLayout.Children.Add(ifscLabel);
            ifscLayout.Children.Add(IFSCCODE);

            var accountNoLabel = CreateLabel("Bank Account No:");
            Grid.SetRow(accountNoLabel, 8);
            BankAccountNO = new Entry { Placeholder = "Bank Account No", FontSize = 20 };
            Grid.SetRow(BankAccountNO, 9);
            var accountNoLayout = new StackLayout();
            Grid.SetRow(accountNoLayout, 4);
            accountNoLayout.Children.Add(accountNoLabel);
            accountNoLayout.Children.Add(BankAccountNO);

            var accountNameLabel = CreateLabel("Bank Account Name:");
            Grid.SetRow(accountNameLabel, 10);
            BankAccountName = new Entry { Placeholder = "Bank Account Name", FontSize = 20 };
            Grid.SetRow(BankAccountName, 11);
            var accountNameLayout = new StackLayout();
            Grid.SetRow(accountNameLayout, 5);
            accountNameLayout.Children.Add(accountNameLabel);
            accountNameLayout.Children.Add(BankAccountName);

            var bankDetailsLayout = new StackLayout();
            Grid.SetRow(bankDetailsLayout, 0);
            bankDetailsLayout.Children.Add(bankNameLayout);
            bankDetailsLayout.Children.Add(cityLayout);
            bankDetailsLayout.Children.Add(branchLayout);
            bankDetailsLayout.Children.Add(ifscLayout);
            bankDetailsLayout.Children.Add(accountNoLayout);
            bankDetailsLayout.Children.Add(accountNameLayout);

            var bankGrid = new Grid();
            RelativeLayout.SetWidthConstraint(bankGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(bankGrid, Constraint.RelativeToParent(parent => parent.Height));
            bankGrid.Children.Add(bankDetailsLayout);

            var bankSaveButton = new Button { Text = "SAVE AND UPDATE", BackgroundColor = Color.FromHex("#62AC46") };
            bankSaveButton.Clicked += Button_OnClicked1;
            var bankButtonLayout = new RelativeLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            ((ICollection<View>)bankButtonLayout.Children).Add(bankSaveButton);

            var bankLayout = new StackLayout { Spacing = 30 };
            bankLayout.Children.Add(bankGrid);
            bankLayout.Children.Add(bankButtonLayout);

            PAGE2 = new ContentPage
            {
                Title = "BANK DETAILS",
                Content = new ScrollView { Content = bankLayout }
            };
            Children.Add(PAGE2);
        }
        #endregion
	}
}
