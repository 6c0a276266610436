using System;
using System.Linq;
using Xamarin.Forms;
using XamarinForms.SQLite;
using SQLite;
using System.Net.Http;
using System.Dynamic;
using Newtonsoft.Json;
using System.Text;
using Rg.Plugins.Popup.Extensions;

namespace Velbeno.Mediclaim
{
    public partial class PersonalMed : TabbedPage
    {
        async void BankSaveButton_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage PopUpPageLYFCStore = new LoadingPopupPage(); await Navigation.PushPopupAsync(PopUpPageLYFCStore, true);
            string filter1, filter2, filter3, filter4, filter5, filter6, filter7, filter8, filter9, filter10, filter11, filter12, filter13, filter14, filter15, filter16;
            filter1 = IFSCCODE.Text; if (filter1 == "" || filter1 == null) { IFSCCODE.Text = "NULL"; }
            filter2 = BankAccountNoEntry.Text; if (filter2 == "" || filter2 == null) { BankAccountNoEntry.Text = "NULL"; }
            if (BankAccountName.Text == "" || BankAccountName.Text == null) { BankAccountName.Text = "NULL"; }
            filter3 = BankSearch.Text; if (filter3 == "" || filter3 == null) { BankSearch.Text = "NULL"; }
            filter4 = BankCitySearch.Text; if (filter4 == "" || filter4 == null) { BankCitySearch.Text = "NULL"; }
            filter5 = BranchSearch.Text; if (filter5 == "" || filter5 == null) { BranchSearch.Text = "NULL"; }
            filter6 = MotherNameEntry.Text; if (filter6 == "" || filter6 == null) { MotherNameEntry.Text = "NULL"; }
            filter7 = MobileNoEntry.Text; if (filter7 == "" || filter7 == null) { MobileNoEntry.Text = "NULL"; }
            filter8 = AlternativeNoEntry.Text; if (filter8 == "" || filter8 == null) { AlternativeNoEntry.Text = "NULL"; }
            filter9 = PincodeEntry.Text; if (filter9 == "" || filter9 == null) { PincodeEntry.Text = "NULL"; }
            filter10 = JamatEntry.Text; if (filter10 == "" || filter10 == null) { JamatEntry.Text = "NULL"; }
            filter11 = FamilyMembersEntry.Text; if (filter11 == "" || filter11 == null) { FamilyMembersEntry.Text = 0.ToString(); }
            filter12 = OccupationEntry.Text; if (filter12 == "" || filter12 == null) { OccupationEntry.Text = "NULL"; }
            filter13 = EarningMembersEntry.Text; if (filter13 == "" || filter13 == null) { EarningMembersEntry.Text = 0.ToString(); }
            filter14 = FamilyIncomeEntry.Text; if (filter14 == "" || filter14 == null) { FamilyIncomeEntry.Text = 0.ToString(); }
            filter15 = DocumentNoEntry.Text; if (filter15 == "" || filter15 == null) { DocumentNoEntry.Text = "NULL"; }
            filter16 = AddressEntry.Text; if (filter16 == "" || filter16 == null) { AddressEntry.Text = "NULL"; }
            BName = BankSearch.Text;
            CName = BankCitySearch.Text;
            bName = BranchSearch.Text;
            SqlMediclaim sql = _sqLiteConnection.Get<SqlMediclaim>(1);
            try { _sqLiteConnection.Update(new MEDpersonal { ID = 1, Lname = LastNameEntry.Text?.Trim(), Fname = FirstNameEntry.Text?.Trim(), Mname = MiddleNameEntry.Text?.Trim(), Mother_Name = MotherNameEntry.Text.Trim(), MobNo = MobileNoEntry.Text.Trim(), telno = AlternativeNoEntry.Text.Trim(), Gender = GenderPicker.Title, Address = AddressEntry.Text.Trim(), State = StatePicker.Title, DistrictName = DistrictPicker.Title, City = CityPicker.Title, Pincode = PincodeEntry.Text.Trim(), Jamat = JamatEntry.Text.Trim(), Total_Family_Member = Convert.ToInt32(FamilyMembersEntry.Text.Trim()), Occptn_Head_Family = OccupationEntry.Text.Trim(), No_of_Eaerning_Person = Convert.ToInt32(EarningMembersEntry.Text.Trim()), Total_Family_Income = Convert.ToDecimal(FamilyIncomeEntry.Text.Trim()), DocumentName = DocumentPicker.Title, DocumentNo = DocumentNoEntry.Text.Trim(), Bank_Name = BName, BankCity = CName, Branch_Name = bName, Bank_IFSC_Code = IFSCCODE.Text.Trim(), BankAccNo = BankAccountNoEntry.Text.Trim(), BankAccountName =BankAccountName.Text.Trim()}); }
            catch (Exception) { await Navigation.RemovePopupPageAsync(PopUpPageLYFCStore, true); DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL"); return; }
            try
            {
                var address = new Uri("http://203.0.113.10/Mediclaim_Api/Bank/" + Uri.EscapeDataString(BName) + "/" + Uri.EscapeDataString(CName) + "/" + Uri.EscapeDataString(bName) + "/" + Uri.EscapeDataString(IFSCCODE.Text) + "/" + Uri.EscapeDataString(BankAccountName.Text) + "/" + Uri.EscapeDataString(BankAccountNoEntry.Text) + "/" + sql.ID_Increment);
                dynamic searchItem = new ExpandoObject();
                var json = JsonConvert.SerializeObject(searchItem);
                HttpResponseMessage response = await new HttpClient().PutAsync(address, new StringContent(json, Encoding.UTF8, "application/json"));
                string responJsonText = await response.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(PopUpPageLYFCStore, true);
                if (responJsonText == "\"Updated Successfully\"")
                {
                    var ans = await DisplayAlert("Notification", responJsonText, "OK", "CANCEL");
                    if (ans.ToString() == "True") { Navigation.RemovePage(this); }
                }
                else { DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL"); }
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(PopUpPageLYFCStore, true);
                var ans = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                if (ans.ToString() == "True") { Navigation.RemovePage(this); }
            }
        }
        private void BankCityName(String filter)
        {
            try
            {
                if (bankCities != null && bankCities.Count != 0)
                {
                    if (!isFirstBankCitySearch)
                    {
                        CityScroll.IsVisible = true;BankScroll.IsVisible = false;
                        BranchScroll.IsVisible = false;
                        BankCityList.BeginRefresh();

                        if (string.IsNullOrWhiteSpace(filter)) { CityScroll.IsVisible = true; BankScroll.IsVisible = false; BranchScroll.IsVisible = false; BankCityList.ItemsSource = bankCities; }
                        else
                        {
                            matchingBankCities = bankCities.Where(x => x.City.ToLower().Contains(filter.ToLower())).ToList();
                            BankCityList.ItemsSource = matchingBankCities;
                        }
                    }
                    BankCityList.EndRefresh();
                }
                isFirstBankCitySearch = false;

            }
            catch (Exception) { DisplayAlert("Notification", "Select The Bank First", "OK"); }
        }
        private void BankName(String text)
        {
                if (!isFirstBankSearch)
                {
                    BankScroll.IsVisible = true;
                    CityScroll.IsVisible = false;
                BranchScroll.IsVisible = false;
                BankList.BeginRefresh();

                if (string.IsNullOrWhiteSpace(text)) { BankScroll.IsVisible = false; CityScroll.IsVisible = false; BranchScroll.IsVisible = false; BankList.ItemsSource = bankNames; }
                else
                {
                    matchingBankNames = bankNames.Where(x => x.BankName.ToLower().Contains(text.ToLower())).ToList();
                    BankList.ItemsSource = matchingBankNames;
                }
                BankList.EndRefresh();
                }

        isFirstBankSearch = false;
        }
        private void BranchName(String text)
        {
            try
            {
                if (bankBranches != null && bankBranches.Count != 0)
                {
                    if (!isFirstBranchSearch)
                    {
                        CityScroll.IsVisible = false;
                        BranchScroll.IsVisible = true ;
                        BankScroll.IsVisible = false ;
                        BranchList.BeginRefresh();

                        if (string.IsNullOrWhiteSpace(text)) { BankScroll.IsVisible = false; CityScroll.IsVisible = false; BranchScroll.IsVisible = true ; BranchList.ItemsSource = bankBranches; }
                        else
                        {
                            matchingBankBranches = bankBranches.Where(x => x.Branch.ToLower().Contains(text.ToLower())).ToList();
                            BranchList.ItemsSource = matchingBankBranches;
                        }
                    }
                    BranchList.EndRefresh();
                }
                isFirstBranchSearch = false;
            }
            catch (Exception ) { DisplayAlert("Notification", "Select The City First", "OK"); }
        }
    }
}
