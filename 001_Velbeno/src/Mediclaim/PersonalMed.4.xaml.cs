using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velbeno.MasterPage;
using Velbeno.Service;
using Velbeno.Service_Structure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using Velbeno.Models;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Contracts;
namespace Velbeno.Mediclaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalMed : TabbedPage
	{
        public PersonalMed()
        {
            InitializeComponent();
            // InitializeComponent also subscribes this handler, so it runs twice on each
            // appearance. It only moves focus, so the second run changes nothing.
            this.Appearing += PersonalMed_OnAppearing;
            // Order matters here. GetStatemaster binds BankNameee to data1 before
            // GetAllBankdetails has filled it, and GetAllBankdetails then rebinds the list once
            // data1 is loaded.
            GetStatemaster();
            GetPersonalDetails();
            GetAllBankdetails();
            // This runs last so the bank search box is prefilled only after all the lists are
            // bound.
            GetCounts();
        }
        #region GeoLocation
        DATABASE DB = new DATABASE();
        List<CityMasterMediclaim> data = null;
        /// <summary>
        /// data1 and data2 are static, so every instance of this page shares them and they outlive
        /// the page. A new PersonalMed overwrites them for all instances.
        /// </summary>
        public static List<BankMasterMediclaim> data1 = null;
        public static List<BranchMasterMediclaim> data2 = null;
        
        #endregion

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
        private Entry sbSearch;
        private StackLayout scroll;
        private ListView BankNameee;
        private Entry cityItem;
        private StackLayout CityScroll;
        private ListView City11;
        private Entry BracnchItem;
        private StackLayout BranchScroll;
        private ListView Bracnch;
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
            personalButtonLayout.Children.Add(personalSaveButton);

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

            sbSearch = new Entry { Placeholder = "Search" };
            BankNameee = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            BankNameee.ItemSelected += BankNameee_OnSelectedIndexChanged;
            scroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            scroll.Children.Add(BankNameee);
            var bankNameLayout = new StackLayout();
            Grid.SetRow(bankNameLayout, 0);
            bankNameLayout.Children.Add(CreateLabel("Bank Name:"));
            bankNameLayout.Children.Add(sbSearch);
            bankNameLayout.Children.Add(scroll);

            var cityLabel = CreateLabel("City :");
            Grid.SetRow(cityLabel, 2);
            cityItem = new Entry { Placeholder = "Search" };
            City11 = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            City11.ItemSelected += City11_OnSelectedIndexChanged;
            CityScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            CityScroll.Children.Add(City11);
            var cityLayout = new StackLayout();
            Grid.SetRow(cityLayout, 1);
            cityLayout.Children.Add(cityLabel);
            cityLayout.Children.Add(cityItem);
            cityLayout.Children.Add(CityScroll);

            var branchLabel = CreateLabel("Branch Name:");
            Grid.SetRow(branchLabel, 4);
            BracnchItem = new Entry { Placeholder = "Search" };
            Bracnch = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            Bracnch.ItemSelected += Bracnch_OnSelectedIndexChanged;
            BranchScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            BranchScroll.Children.Add(Bracnch);
            var branchLayout = new StackLayout();
            Grid.SetRow(branchLayout, 2);
            branchLayout.Children.Add(branchLabel);
            branchLayout.Children.Add(BracnchItem);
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
            bankButtonLayout.Children.Add(bankSaveButton);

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

        /// <summary>
        /// Focus goes to the document number field, the last field on the personal tab.
        /// </summary>
        private void PersonalMed_OnAppearing(object sender, EventArgs e)
        {
            Entry14.Focus();
        }
        #region Bind Controller
        /// <summary>
        /// Although marked async, this method has no await, so it runs to completion inside the
        /// constructor. The spinner is switched on and off in the same call, so it never gets a
        /// chance to show.
        /// </summary>
        public async void GetStatemaster()
        {
            LoadingBoard.IsRunning = true;
            data = new Registrationservice().GetCityMasterDetails();
            LoadingBoard.IsRunning = false;
            // BankNameee and Bracnch are bound to whatever the static lists hold right now, which
            // may still be null on first construction.
            City11.ItemsSource = data;
            BankNameee.ItemsSource = data1;
            Bracnch.ItemsSource = data2;
        }
        public async void GetAllBankdetails()
        {
            LoadingBoard.IsRunning = true;
            // The bank list comes from a call named GetStatemaster. The result is stored in the
            // shared static data1, which the bank and branch handlers search later.
            data1 = new Registrationservice().GetStatemaster();
            LoadingBoard.IsRunning = false;
            BankNameee.ItemsSource = data1;
        }
        public async void GetPersonalDetails()
        {
            LoadingBoard.IsRunning = true;
            // The fetched list is kept only in a local and never reaches the form.
            List<PersonalMasterMediclaim> data = new Registrationservice().GetPersonalMasterpersonalmediclaim(HomePage.AgentCode);
            LoadingBoard.IsRunning = false;
        }
        /// <summary>
        /// Fills the personal fields from the first record for HomePage.AgentCode. The service must
        /// return at least one record, or data[0] throws.
        /// </summary>
        public async void GetDetailsmediclaim()
        {
            LoadingBoard.IsRunning = true;
            List<PersonalMasterMediclaim> data = new Registrationservice().GetPersonalMasterpersonalmediclaim(HomePage.AgentCode);
            LoadingBoard.IsRunning = false;
            // A MediClaimID of 0 means there is no existing claim, so the bank name, city and
            // branch come from the fetched record. Otherwise they come from User_Details, and only
            // User_Details supplies the document number.
            if (User_Details.MediClaimID == 0)
            {
                Entry1.Text = data[0].LastName;
                Entry2.Text = data[0].FirstName;
                Entry3.Text = data[0].MiddleName;
                Entry5.Text = data[0].MobileNo;
                Entry6.Text = data[0].AlternativeMobileNo;
                Editor1.Text = data[0].Address;
                Entry7.Text = data[0].PinCode;
                Entry8.Text = data[0].TotalFamilyMembers;
                Entry9.Text = data[0].OccupationHeadFamily;
                Entry10.Text = data[0].EarningMembers;
                Entry11.Text = data[0].TotalFamilyIncome;
                Entry12.Text = data[0].ListDocumentno;
                Entry4.Text = data[0].BankNameeee;
                City11.SelectedItem = data[0].CityNamemm;
                Picker4.SelectedItem = data[0].GenderItem;
                Brach.Items.Clear();
                Bracnch.SelectedItem = data[0].BranchName;
            }
            else
            {
                Entry1.Text = data[0].LastName;
                Entry2.Text = data[0].FirstName;
                Entry3.Text = data[0].MiddleName;
                Entry5.Text = data[0].MobileNo;
                Entry6.Text = data[0].AlternativeMobileNo;
                Editor1.Text = data[0].Address;
                Entry7.Text = data[0].PinCode;
                Entry8.Text = data[0].TotalFamilyMembers;
                Entry9.Text = data[0].OccupationHeadFamily;
                Entry10.Text = data[0].EarningMembers;
                Entry11.Text = data[0].TotalFamilyIncome;
                Entry12.Text = data[0].ListDocumentno;
                Entry4.Text = User_Details.BankNameeee;
                Entry14.Text = User_Details.DocumentNo;
                City11.SelectedItem = User_Details.City;
                Bracnch.SelectedItem = User_Details.Branch;
                Picker4.SelectedItem = data[0].GenderItem;
                BankNameee.SelectedItem = User_Details.BankName;
                Brach.Items.Clear();
            }
        }
        #endregion

        #region OnSelectedIndexmethod
        /// <summary>
        /// Clearing the selection raises this event with a null item, and that case is skipped. Any
        /// other selection first empties the branch list and resets the branch choice, then refills
        /// it.
        /// </summary>
        public void BankNameee_OnSelectedIndexChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (BankNameee.SelectedItem == null)
            {

            }
            else
            {
                Brach.Items.Clear();
                Bracnch.SelectedItem = "";
                var bankName = BankNameee.SelectedItem.ToString();
                // Every data1 entry whose bank name matches adds its branches, so duplicate bank
                // entries add duplicate branches.
                foreach (var branchmaster in data1)
                {
                    if (branchmaster.BankNameeee.Equals(bankName))
                    {
                        foreach (var branch in branchmaster.Branch)
                        {
                            Brach.Items.Add(branch);
                        }
                    }
                }
            }
        }
        public  void City11_OnSelectedIndexChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (City11.SelectedItem == null)
            {

            }
            else
            {
                // The chosen city's text is written into the Pincode entry (Entry7), replacing
                // anything typed there.
                Entry7.Text = City11.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Only indexes 0, 1 and 2 set a pincode. Any other index, including -1 when the selection
        /// is cleared, leaves Entry7 unchanged. Picker3 uses the same mapping.
        /// </summary>
        public  void Picker2_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (Picker2.SelectedIndex == 0)
            {
                Entry7.Text = "382340";
            }
            else if (Picker2.SelectedIndex == 1)
            {
                Entry7.Text = "382350";
            }
            else if (Picker2.SelectedIndex == 2)
            {
                Entry7.Text = "382355";
            }
        }
        public async void Bracnch_OnSelectedIndexChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // This handler needs a bank already selected; with no bank chosen, SelectedItem is
            // null and ToString throws.
            var bankbranchname = BankNameee.SelectedItem.ToString();
            foreach (var bankbranch in data)
            {
                if (bankbranch.BankNameeee.Equals(bankbranchname))
                {
                    foreach (var bankbranchdata in bankbranch.BranchMaster)
                    {
                        // Every branch whose name matches overwrites Entry10, so the last match
                        // wins.
                        if (bankbranchdata.BranchName.Equals(Bracnch.SelectedItem))
                        {
                            Entry10.Text = bankbranchdata.BranchCode;
                        }
                    }
                }
            }
        }
        public void Picker3_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (Picker3.SelectedIndex == 0)
            {
                Entry7.Text = "382340";
            }
            else if (Picker3.SelectedIndex == 1)
            {
                Entry7.Text = "382350";
            }
            else if (Picker3.SelectedIndex == 2)
            {
                Entry7.Text = "382355";
            }
        }
        #endregion
        #region Count
        /// <summary>
        /// A new claim (MediClaimID 0) starts with an empty bank search. An existing claim shows
        /// the stored bank name so the bank-tab check in Button_OnClicked1 can match it.
        /// </summary>
        public void GetCounts()
        {

            if (User_Details.MediClaimID == 0)
            {
                sbSearch.Text = "";
            }
            else
            {
                sbSearch.Text = User_Details.BankNameeee;
            }
        }
        #endregion
		/// <summary>
		/// The save path is chosen by MediType.rootpage. A value matching none of the five names
		/// skips saving but still navigates home below.
		/// </summary>
		private async void Button_OnClicked(object sender, EventArgs e)
		{
			if (MediType.rootpage.Equals("Personal"))
			{
				LoadingBoard.IsRunning = true;
				// The 500 ms pause gives the spinner time to show before the form is read.
				await Task.Delay(new TimeSpan(0, 0, 0, 0, 500));
				LoadingBoard.IsRunning = false;
                // Only the three name fields are required, and whitespace-only counts as empty.
                // These entries are disabled, so their values come from the loaded record, not
                // from typing.
                if (string.IsNullOrEmpty(Entry1.Text?.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter LastName", "OK");
                    return;
                }
                if (string.IsNullOrEmpty(Entry2.Text?.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter FirstName", "OK");
                    return;
                }
                if (string.IsNullOrEmpty(Entry3.Text?.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter MiddleName", "OK");
                    return;
                }
				List<PersonalMasterMediclaim> registrationmediclaim = new List<PersonalMasterMediclaim>()
				{
					new PersonalMasterMediclaim()
					{
                        LastName = Entry1.Text,
                        FirstName =  Entry2.Text,
						MiddleName = Entry3.Text,
						PolicyNoo = "",
						PolicyDate = "",
						CompanyId = HomePage.Companyid,
						Agentid = HomePage.Id,
						BankNameeee = Entry4.Text,
						TypeItem = MediType.Type,
						MobileNo = Entry5.Text,
						AlternativeMobileNo=Entry6.Text,
						CityNamemm=City11.SelectedIndex.ToString(),
						BranchIFSCCode="",
						BranchName="",
						BranchCodee =Entry10.Text,
						PinCode=Entry7.Text,
						OccupationHeadFamily=Entry9.Text,
						EarningMembers=Entry10.Text,
						TotalFamilyIncome=Entry11.Text,
						ListDocumentno=Entry12.Text,
                        GenderItem=Picker4.SelectedIndex.ToString(),
						TotalFamilyMembers=Entry8.Text,
					
					}
				};
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Personal Mediclaim";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                // The insert always runs first. For an existing claim (MediClaimID not 0) an
                // update follows. Only a failed update shows an alert; a failed insert is silent.
                var isInserted = new DataAccess.DataAccess().PersonalMasterMediclaim(registrationmediclaim);
				if (User_Details.MediClaimID == 0)
				{
					if (isInserted)
					{

					}
					else
					{
					}
				}
				else
				{
					var isUpdated = await new DataAccess.DataAccess().PersonalUpdateMasterMediclaim(registrationmediclaim);
					if (isUpdated)
					{
					}
					else
					{
						await DisplayAlert("Failure", "Could Not Update", "OK");
					}
				}
				// Reloading the personal records here has no effect on the form, because the
				// result is discarded.
				var Registreation = await new DataAccess.DataAccess().GetAllPersonalMasterdetailsMediclaim();
			}
			else if (MediType.rootpage.Equals("Gmc"))
			{
				// The group, top-up and surrender branches toggle IsVisible instead of IsRunning.
				LoadingBoard.IsVisible = true;
				await Task.Delay(new TimeSpan(0, 0, 0, 0, 500));
				LoadingBoard.IsVisible = false;
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "GMC Details";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                List<GmcMasterMediclaim> registrationgmcmediclaim = new List<GmcMasterMediclaim>()
				{
					new GmcMasterMediclaim()
					{
						CompanyName =Entry10.Text,
						Industry  = Entry11.Text,
						AgentName  = Entry12.Text,
                		AgentLogo=  Entry13.Text,
						CompanyLogo  = Entry14.Text,
						FromDate  = Entry15.Text,
                		ToDate=  Entry16.Text,
						PolicyList  = Entry17.Text,
						Premium  = Entry18.Text,
                		BankDetails=  Entry19.Text,
						Reference  = Entry20.Text,
						LifeTopUp  = Entry21.Text,
						Branch  = Entry22.Text,
						AverageAge  = Entry23.Text,
						TotalMemmber  = Entry24.Text,
						TotalSuminsured  = Entry25.Text,
						IFSCCode  = Entry26.Text,
						LocationName  = Entry27.Text,
						ChequePresintableDate  = Entry28.Text,
						CompanyId = HomePage.Companyid,
						Agentid = HomePage.Id,
						VenderDetails  = Entry29.Text,
						BenificiaryName  = Entry30.Text,
						Initiatedby  = Entry31.Text,
						ImmidiateTeamLeaderCode  = Entry32.Text,
						SchemeName  = Entry33.Text,
						GroupName  = Entry34.Text,
						LINTopingcompany  = Entry35.Text,
						LinTopingcompanyCode = Entry36.Text,
						Naturebusiness  = Entry37.Text,
						TopupPremium  = Entry38.Text,
						Csc  = Entry40.Text,
                		Pincode=  Entry41.Text,
						GalaNo  = Entry42.Text,
						CscCode = Entry39.Text,
						CompanyType  = Entry43.Text,
						PolicyNumber =Entry44.Text,
						InstitutionType  = Entry45.Text,
						BsmIfBankCode  = Entry46.Text,
						BsmIfCode  = Entry47.Text,
						NatureOfBusinessTopUp  = Entry48.Text,
						NameOfTopHome  = Entry49.Text,
						RemarkForRestriction  = Entry50.Text,

					}
				};
                
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "GMC Details";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                var isInsertgmcmediclaim = new DataAccess.DataAccess().GmcMasterMediclaim(registrationgmcmediclaim);
                if (isInsertgmcmediclaim)
				{
				}
				else
				{
				}
				var userr = await new DataAccess.DataAccess().GetAllGmcMasterdetailsMediclaim();
			}
			else if (MediType.rootpage.Equals("Top"))
			{
				LoadingBoard.IsVisible = true;
				await Task.Delay(new TimeSpan(0, 0, 0, 0, 500));
				LoadingBoard.IsVisible = false;
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Topup";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                List<TopupMasterMediclaim> registrationtopupmediclaim = new List<TopupMasterMediclaim>()
				{
					new TopupMasterMediclaim()
					{
						CompanyName =Entry10.Text,
						Industry  = Entry11.Text,
						AgentName  = Entry12.Text,
						AgentLogo  = Entry13.Text,
						CompanyLogo  = Entry14.Text,
						FromDate  = Entry15.Text,
						ToDate  = Entry16.Text,
						PolicyList  = Entry17.Text,
						Premium  = Entry18.Text,
						BankDetails  = Entry19.Text,
						Reference  = Entry20.Text,
						LifeTopUp  = Entry21.Text,
						Branch  = Entry22.Text,
						AverageAge  = Entry23.Text,
						TotalMemmber  = Entry24.Text,
						IFSCCode  = Entry25.Text,
						LocationName  = Entry26.Text,
						ChequePresintableDate  = Entry27.Text,
						CompanyId = HomePage.Companyid,
						Agentid = HomePage.Id,
						VenderDetails  = Entry28.Text,
						BenificiaryName  = Entry29.Text
					}
				};
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Topup";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                var isInserttopupmediclaim = new DataAccess.DataAccess().TopupMasterMediclaim(registrationtopupmediclaim);
                if (isInserttopupmediclaim)
				{
				}
				else
				{
				}
				var userrt = await new DataAccess.DataAccess().GetAllTopupMasterdetailsMediclaim();
			}
			else if (MediType.rootpage.Equals("Surrendarnormal"))
			{
				LoadingBoard.IsVisible = true;
				// The surrender paths wait 1500 ms instead of 500 ms.
				await Task.Delay(new TimeSpan(0, 0, 0, 0, 1500));
				LoadingBoard.IsVisible = false;
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Sur - Normal";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                List<SurrenderNormalMasterMediclaim> registrationsurrendarnormalmed = new List<SurrenderNormalMasterMediclaim>()
				{
					new SurrenderNormalMasterMediclaim()
					{
						CompanyName =Entry10.Text,
						Industry  = Entry11.Text,
						AgentName  = Entry12.Text,
						AgentLogo  = Entry13.Text,
						CompanyLogo  = Entry14.Text,
						FromDate  = Entry15.Text,
						ToDate  = Entry16.Text,
						PolicyList  = Entry17.Text,
						Premium  = Entry18.Text,
						BankDetails  = Entry19.Text,
						Reference  = Entry20.Text,
						LifeTopUp  = Entry21.Text,
						Branch  = Entry22.Text,
						AverageAge  = Entry23.Text,
						TotalMemmber  = Entry24.Text,
						IFSCCode  = Entry25.Text,
						LocationName  = Entry26.Text,
						ChequePresintableDate  = Entry27.Text,
						CompanyId = HomePage.Companyid,
						Agentid = HomePage.Id,
						VenderDetails  = Entry28.Text,
						BenificiaryName  = Entry29.Text
					}
				};
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Sur - Normal";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                var isInsertsurrendarnormalmed = new DataAccess.DataAccess().SurrenderMasterMediclaim(registrationsurrendarnormalmed);
                if (isInsertsurrendarnormalmed)
				{
				}
				else
				{
				}
				var userdjj = await new DataAccess.DataAccess().GetAllSurrenderMasterdetailsMediclaim();
			}
			else if (MediType.rootpage.Equals("Surrendarcancel"))
			{
				LoadingBoard.IsVisible = true;
				await Task.Delay(new TimeSpan(0, 0, 0, 0, 1500));
				LoadingBoard.IsVisible = false;
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Sur - Cancel";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";

                List<SurrenderCancelMasterMediclaim> registrationcancelsurrendarmed = new List<SurrenderCancelMasterMediclaim>()
				{
					new SurrenderCancelMasterMediclaim()
					{
						CompanyName =Entry10.Text,
						Industry  = Entry11.Text,
						AgentName  = Entry12.Text,
						AgentLogo  = Entry13.Text,
						CompanyLogo  = Entry14.Text,
						FromDate  = Entry15.Text,
						ToDate  = Entry16.Text,
						PolicyList  = Entry17.Text,
						Premium  = Entry18.Text,
						BankDetails  = Entry19.Text,
						Reference  = Entry20.Text,
						LifeTopUp  = Entry21.Text,
						Branch  = Entry22.Text,
						AverageAge  = Entry23.Text,
						TotalMemmber  = Entry24.Text,
						IFSCCode  = Entry25.Text,
						LocationName  = Entry26.Text,
						ChequePresintableDate  = Entry27.Text,
						CompanyId = HomePage.Companyid,
						Agentid = HomePage.Id,
						VenderDetails  = Entry28.Text,
						BenificiaryName  = Entry29.Text
					}
				};
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Sur - Cancel";
                Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                var isInsertcancelsurrendarmed = new DataAccess.DataAccess().SurrenderCancelMasterMediclaim(registrationcancelsurrendarmed);
                if (isInsertcancelsurrendarmed)
				{
				}
				else
				{
				}
				var userdjjd = await new DataAccess.DataAccess().GetAllSurrenderCancelMasterdetailsMediclaim();
			}
            
            // Every successful branch ends here, so after saving the user always lands on a new
            // HomePage wrapped in a MasterPage.
            var page = (Page)Activator.CreateInstance(typeof(HomePage));
            await Navigation.PushAsync(new Velbeno.MasterPage.MasterPage(page));

        }

        /// <summary>
        /// Saves the bank tab. An empty bank search is rejected with an alert.
        /// </summary>
        private async void Button_OnClicked1(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(sbSearch.Text))
			{
                await DisplayAlert("Alert", "Enter Bank Name", "OK");
                return;
			}
			else
			if (BankNameee.ItemsSource.Cast<object>().Contains(sbSearch.Text) &&
				Bracnch.ItemsSource.Cast<object>().Contains(IFSCCODE.Text) == true && City11.ItemsSource.Cast<object>().Contains(Entry14.Text)
				&& BankAccountNO.Text?.Equals("") == false &&
				BankAccountName.Text?.Equals("") == false)
			{
                // Once past the combined check, each field is checked again in order, and the
                // first failure alerts and stops the save.
                if (string.IsNullOrEmpty(sbSearch.Text.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter Bank Name", "OK");
                    return;
                }
                else if (BankNameee.SelectedItem == null)
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter BankNameee", "OK");
                    return;
                }
                else if (string.IsNullOrEmpty(Bracnch.SelectedItem.ToString()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter Branch", "OK");
                    return;
                }
                else if (string.IsNullOrEmpty(IFSCCODE.Text.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter IfSCCode", "OK");
                    return;
                }
                else if (string.IsNullOrEmpty(Entry14.Text.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter City", "OK");
                    return;
                }
                else if (string.IsNullOrEmpty(BankAccountName.Text.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter BankAccountName", "OK");
                    return;
                }
                else if (string.IsNullOrEmpty(BankAccountNO.Text.Trim()))
                {
                    LoadingBoard.IsRunning = false;
                    await DisplayAlert("ALERT", "Enter BankAccountNO", "OK");
                    return;
                }
                else
                {
                    LoadingBoard.IsRunning = true;
                    // Waits 1500 ms with the spinner on before building the records.
                    await Task.Delay(new TimeSpan(0, 0, 0, 0, 1500));
                    LoadingBoard.IsRunning = false;
                    Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Sur - Cancel";
                    Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                    List<BankMaster> registrationbank = new List<BankMaster>()
				{
					new BankMaster()
					{
						Bankname = BankNameee.SelectedItem.ToString(),
						BranchIFSCCode =Entry26.Text,
						BranchName=Bracnch.SelectedItem.ToString(),
						CityName = City11.SelectedItem.ToString(),
						Accountnumber  = Entry17.Text,
						AccountHoldername = Entry18.Text,
						CompanyId = HomePage.Companyid,
						AgentCode= HomePage.AgentCode,
					}
				};
                    // Two records are written for one save: a BankMaster, and then a
                    // BankMasterMediclaim that carries the branch code and IFSC found below. A
                    // failed insert is silent in both cases.
                    var isInsertbank = new DataAccess.DataAccess().BankMaster(registrationbank);
                    if (isInsertbank)
                    {
                    }
                    else
                    {
                    }
                    var userinsert = await new DataAccess.DataAccess().GetAllBankdetails();
                    Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Title = "Sur - Cancel";
                    Velbeno.MasterPage.MasterPage.MasterPagedatamedclaim.Icon = "DrPersonal.png";
                    // Matching is by branch name, and the last match wins. The code and IFSC are
                    // held in static fields on BankMasterMediclaim, so they persist between saves
                    // and are shared app-wide. If no branch matches, the values from an earlier
                    // save are used.
                    foreach (var BatchCode in data)
                    {
                        if (Bracnch.SelectedItem.ToString().Equals(BatchCode.BranchName))
                        {
                            BankMasterMediclaim._BranchCode = BatchCode.BranchCode;
                            BankMasterMediclaim._BranchIFSCCode = BatchCode.BranchIFSCCode;
                        }
                    }
                    List<BankMasterMediclaim> registrationbankmediclaim = new List<BankMasterMediclaim>()
				{
					new BankMasterMediclaim()
					{
						BankNameeee = BankNameee.SelectedItem.ToString(),
						BranchCodee =BankMasterMediclaim._BranchCode,
						CityNamemm=City11.SelectedItem.ToString(),
						AccountNo  = BankAccountNO.Text,
						AccountName = BankAccountName.Text,
						CompanyId = HomePage.Companyid,
						Agentid= HomePage.AgentCode,
						BranchIFSCCode=BankMasterMediclaim._BranchIFSCCode,
                        
					}
				};
                    var isInsertbankmediclaim = new DataAccess.DataAccess().BankMasterMediclaim(registrationbankmediclaim);
                    if (isInsertbankmediclaim)
                    {
                    }
                    else
                    {
                    }
                    var userinsertmediclaim = await new DataAccess.DataAccess().GetAllBankdetailsMediclaim();
                }
            }
        }
	}
}
