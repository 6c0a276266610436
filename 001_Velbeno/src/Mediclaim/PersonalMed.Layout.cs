/*
 * Builds the page's two tabs in code: a personal details form in a one-column grid, and a bank
 * details form made of stacked label and control groups. Pickers, bank lists and save buttons are
 * wired to this class's handlers. The personal tab is added first, then the bank tab.
 */
using System.Collections.Generic;
using Xamarin.Forms;
namespace Velbeno.Mediclaim
{
    public partial class PersonalMed : TabbedPage
	{
        #region Layout
        private ContentPage PersonalDetailsPage;
        private Entry LastNameEntry;
        private Entry FirstNameEntry;
        private Entry MiddleNameEntry;
        private Entry MotherNameEntry;
        private Entry MobileNoEntry;
        private Entry AlternativeNoEntry;
        private Picker GenderPicker;
        private Entry AddressEntry;
        private Picker StatePicker;
        private Picker DistrictPicker;
        private Picker CityPicker;
        private Entry PincodeEntry;
        private Entry JamatEntry;
        private Entry FamilyMembersEntry;
        private Entry OccupationEntry;
        private Entry EarningMembersEntry;
        private Entry FamilyIncomeEntry;
        private Picker DocumentPicker;
        private Entry DocumentNoEntry;
        private ContentPage BankDetailsPage;
        private Entry BankSearch;
        /// <summary>
        /// Each of the three bank search lists sits in its own 500-high stack that starts hidden.
        /// </summary>
        private StackLayout BankScroll;
        private ListView BankList;
        private Entry BankCitySearch;
        private StackLayout CityScroll;
        private ListView BankCityList;
        private Entry BranchSearch;
        private StackLayout BranchScroll;
        private ListView BranchList;
        private Entry IFSCCODE;
        private Entry BankAccountNoEntry;
        private Entry BankAccountName;

        private static Label CreateLabel(string text)
        {
            return new Label { Text = text, FontSize = 20 };
        }

        /// <summary>
        /// Labels and controls alternate in personalViews, so each item gets its own grid row. The
        /// 19 pairs fill rows 0 to 37: the Last Name label is row 0 and the Document No entry is
        /// row 37.
        /// </summary>
        private void InitializeComponent()
        {
            Appearing += PersonalMed_OnAppearing;

            LastNameEntry = new Entry { IsEnabled = false, Placeholder = "Last Name", FontSize = 20 };
            FirstNameEntry = new Entry { IsEnabled = false, Placeholder = "First Name", FontSize = 20 };
            MiddleNameEntry = new Entry { Placeholder = "Middle Name", IsEnabled = false, FontSize = 20 };
            MotherNameEntry = new Entry { Placeholder = "Mother Name", FontSize = 20 };
            MobileNoEntry = new Entry { Placeholder = "Mobile No", FontSize = 20 };
            AlternativeNoEntry = new Entry { Placeholder = "Alternative No.", FontSize = 20 };
            GenderPicker = new Picker { IsEnabled = true };
            GenderPicker.Items.Add("Male");
            GenderPicker.Items.Add("Female");
            AddressEntry = new Entry();
            StatePicker = new Picker();
            StatePicker.SelectedIndexChanged += StatePicker_OnSelectedIndexChanged;
            DistrictPicker = new Picker();
            DistrictPicker.SelectedIndexChanged += DistrictPicker_OnSelectedIndexChanged;
            CityPicker = new Picker();
            PincodeEntry = new Entry { Placeholder = "Pincode", FontSize = 20 };
            JamatEntry = new Entry { IsEnabled = false };
            FamilyMembersEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Total Family Members", FontSize = 20 };
            OccupationEntry = new Entry { Placeholder = "Occupation Head of the family", FontSize = 20 };
            EarningMembersEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Earning Members", FontSize = 20 };
            FamilyIncomeEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Total Family Income", FontSize = 20 };
            DocumentPicker = new Picker { IsEnabled = true };
            DocumentPicker.Items.Add("PAN CARD");
            DocumentPicker.Items.Add("BANK ACCOUNT NO.");
            DocumentPicker.Items.Add("ADHAR CARD");
            DocumentNoEntry = new Entry { Placeholder = "Document No", FontSize = 20 };

            var personalGrid = new Grid();
            RelativeLayout.SetWidthConstraint(personalGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(personalGrid, Constraint.RelativeToParent(parent => parent.Height));
            var personalViews = new View[]
            {
                CreateLabel("Last Name (છેલ્લું નામ) :"), LastNameEntry,
                CreateLabel("First Name (પ્રથમ નામ):"), FirstNameEntry,
                CreateLabel("Middle Name (પિતાનું નામ) :"), MiddleNameEntry,
                CreateLabel("Mother Name (માતા નામ):"), MotherNameEntry,
                CreateLabel("Mobile No (મોબાઇલ નંબર) :"), MobileNoEntry,
                CreateLabel("Alternative No. (વૈકલ્પિક નંબર) :"), AlternativeNoEntry,
                CreateLabel("Gender(લિંગ):"), GenderPicker,
                CreateLabel("Address(સરનામું):"), AddressEntry,
                CreateLabel("State(રાજ્ય):"), StatePicker,
                CreateLabel("District(જિલ્લા):"), DistrictPicker,
                CreateLabel("City/SubDistricts(શહેર):"), CityPicker,
                CreateLabel("Pincode(પીન કોડ):"), PincodeEntry,
                CreateLabel("Jamat(જમાત):"), JamatEntry,
                CreateLabel("Total Family Members(કુલ કૌટુંબિક સભ્યો) :"), FamilyMembersEntry,
                CreateLabel("Occupation Head of the family(કુટુંબ વ્યવસાય હેડ):"), OccupationEntry,
                CreateLabel("Earning Members(અર્નિંગ સભ્યો):"), EarningMembersEntry,
                CreateLabel("Total Family Income(કુલ કૌટુંબિક આવક):"), FamilyIncomeEntry,
                CreateLabel("List Of Document:"), DocumentPicker,
                CreateLabel("Document No:"), DocumentNoEntry
            };
            for (var row = 0; row < personalViews.Length; row++)
            {
                personalGrid.Children.Add(personalViews[row], 0, row);
            }

            var personalSaveButton = new Button { Text = "SAVE AND UPDATE", BackgroundColor = Color.FromHex("#62AC46") };
            personalSaveButton.Clicked += PersonalSaveButton_OnClicked;
            var personalButtonLayout = new RelativeLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            ((ICollection<View>)personalButtonLayout.Children).Add(personalSaveButton);

            var personalLayout = new StackLayout { Spacing = 30 };
            personalLayout.Children.Add(personalGrid);
            personalLayout.Children.Add(personalButtonLayout);

            PersonalDetailsPage = new ContentPage
            {
                Title = "Personal Details",
                Padding = Device.RuntimePlatform == Device.Android ? new Thickness(0, 20, 0, 0) : new Thickness(),
                Content = new ScrollView { Content = personalLayout }
            };
            Children.Add(PersonalDetailsPage);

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
            BankAccountNoEntry = new Entry { Placeholder = "Bank Account No", FontSize = 20 };
            Grid.SetRow(BankAccountNoEntry, 9);
            var accountNoLayout = new StackLayout();
            Grid.SetRow(accountNoLayout, 4);
            accountNoLayout.Children.Add(accountNoLabel);
            accountNoLayout.Children.Add(BankAccountNoEntry);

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
            bankSaveButton.Clicked += BankSaveButton_OnClicked;
            var bankButtonLayout = new RelativeLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            ((ICollection<View>)bankButtonLayout.Children).Add(bankSaveButton);

            var bankLayout = new StackLayout { Spacing = 30 };
            bankLayout.Children.Add(bankGrid);
            bankLayout.Children.Add(bankButtonLayout);

            BankDetailsPage = new ContentPage
            {
                Title = "BANK DETAILS",
                Content = new ScrollView { Content = bankLayout }
            };
            Children.Add(BankDetailsPage);
        }
        #endregion
	}
}
