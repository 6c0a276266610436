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
        async void Button_OnClicked1(object sender, EventArgs e)
        {
            LoadingPopupPage PopUpPageLYFCStore = new LoadingPopupPage(); await Navigation.PushPopupAsync(PopUpPageLYFCStore, true);
            string filter1, filter2, filter3, filter4, filter5, filter6, filter7, filter8, filter9, filter10, filter11, filter12, filter13, filter14, filter15, filter16;
            filter1 = IFSCCODE.Text; if (filter1 == "" || filter1 == null) { IFSCCODE.Text = "NULL"; }
            filter2 = BankAccountNO.Text; if (filter2 == "" || filter2 == null) { BankAccountNO.Text = "NULL"; }
            if (BankAccountName.Text == "" || BankAccountName.Text == null) { BankAccountName.Text = "NULL"; }
            filter3 = BankSearch.Text; if (filter3 == "" || filter3 == null) { BankSearch.Text = "NULL"; }
            filter4 = BankCitySearch.Text; if (filter4 == "" || filter4 == null) { BankCitySearch.Text = "NULL"; }
            filter5 = BranchSearch.Text; if (filter5 == "" || filter5 == null) { BranchSearch.Text = "NULL"; }
            filter6 = Entry4.Text; if (filter6 == "" || filter6 == null) { Entry4.Text = "NULL"; }
            filter7 = Entry5.Text; if (filter7 == "" || filter7 == null) { Entry5.Text = "NULL"; }
            filter8 = Entry6.Text; if (filter8 == "" || filter8 == null) { Entry6.Text = "NULL"; }
            filter9 = Entry7.Text; if (filter9 == "" || filter9 == null) { Entry7.Text = "NULL"; }
            filter10 = Entry8.Text; if (filter10 == "" || filter10 == null) { Entry8.Text = "NULL"; }
            filter11 = Entry9.Text; if (filter11 == "" || filter11 == null) { Entry9.Text = 0.ToString(); }
            filter12 = Entry10.Text; if (filter12 == "" || filter12 == null) { Entry10.Text = "NULL"; }
            filter13 = Entry11.Text; if (filter13 == "" || filter13 == null) { Entry11.Text = 0.ToString(); }
            filter14 = Entry12.Text; if (filter14 == "" || filter14 == null) { Entry12.Text = 0.ToString(); }
            filter15 = Entry14.Text; if (filter15 == "" || filter15 == null) { Entry14.Text = "NULL"; }
            filter16 = Editor1.Text; if (filter16 == "" || filter16 == null) { Editor1.Text = "NULL"; }
            BName = BankSearch.Text;
            CName = BankCitySearch.Text;
            bName = BranchSearch.Text;
            SqlMediclaim sql = _sqLiteConnection.Get<SqlMediclaim>(1);
            try { _sqLiteConnection.Update(new MEDpersonal { ID = 1, Lname = Entry1.Text?.Trim(), Fname = Entry2.Text?.Trim(), Mname = Entry3.Text?.Trim(), Mother_Name = Entry4.Text.Trim(), MobNo = Entry5.Text.Trim(), telno = Entry6.Text.Trim(), Gender = Picker1.Title, Address = Editor1.Text.Trim(), State = Picker2.Title, DistrictName = Picker3.Title, City = Picker4.Title, Pincode = Entry7.Text.Trim(), Jamat = Entry8.Text.Trim(), Total_Family_Member = Convert.ToInt32(Entry9.Text.Trim()), Occptn_Head_Family = Entry10.Text.Trim(), No_of_Eaerning_Person = Convert.ToInt32(Entry11.Text.Trim()), Total_Family_Income = Convert.ToDecimal(Entry12.Text.Trim()), DocumentName = Picker5.Title, DocumentNo = Entry14.Text.Trim(), Bank_Name = BName, BankCity = CName, Branch_Name = bName, Bank_IFSC_Code = IFSCCODE.Text.Trim(), BankAccNo = BankAccountNO.Text.Trim(), BankAccountName =BankAccountName.Text.Trim()}); }
            catch (Exception) { await Navigation.RemovePopupPageAsync(PopUpPageLYFCStore, true); DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL"); return; }
            try
            {
                var address = new Uri("http://203.0.113.10/Mediclaim_Api/Bank/" + Uri.EscapeDataString(BName) + "/" + Uri.EscapeDataString(CName) + "/" + Uri.EscapeDataString(bName) + "/" + Uri.EscapeDataString(IFSCCODE.Text) + "/" + Uri.EscapeDataString(BankAccountName.Text) + "/" + Uri.EscapeDataString(BankAccountNO.Text) + "/" + sql.ID_Increment);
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
