/*
 * Handles the bank section of the personal mediclaim form: saving the entered bank and personal
 * details, and filtering the bank, city and branch lists as the user types. On save, blank entries
 * are filled with placeholders, the local SQLite row with ID 1 is overwritten, and the bank fields
 * are sent to a web API as URL path segments, with a loading popup covering the whole sequence.
 * The three filter methods share a pattern: each switches which of the three scroll lists is
 * visible and narrows that list by a case-insensitive substring match. Each filter also ignores
 * its first call through a per-list flag.
 */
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
        /// <summary>
        /// Blank entries get written back into the controls themselves, not just the locals,
        /// because the database update and the URL below read the controls' Text again and call
        /// Trim and Convert on them.
        /// </summary>
        async void BankSaveButton_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPopup = new LoadingPopupPage(); await Navigation.PushPopupAsync(loadingPopup, true);
            string ifscText, accountNoText, bankNameText, bankCityText, branchNameText, motherNameText, mobileNoText, alternativeNoText, pincodeText, jamatText, familyMembersText, occupationText, earningMembersText, familyIncomeText, documentNoText, addressText;
            ifscText = IFSCCODE.Text; if (ifscText == "" || ifscText == null) { IFSCCODE.Text = "NULL"; }
            accountNoText = BankAccountNoEntry.Text; if (accountNoText == "" || accountNoText == null) { BankAccountNoEntry.Text = "NULL"; }
            if (BankAccountName.Text == "" || BankAccountName.Text == null) { BankAccountName.Text = "NULL"; }
            bankNameText = BankSearch.Text; if (bankNameText == "" || bankNameText == null) { BankSearch.Text = "NULL"; }
            bankCityText = BankCitySearch.Text; if (bankCityText == "" || bankCityText == null) { BankCitySearch.Text = "NULL"; }
            branchNameText = BranchSearch.Text; if (branchNameText == "" || branchNameText == null) { BranchSearch.Text = "NULL"; }
            motherNameText = MotherNameEntry.Text; if (motherNameText == "" || motherNameText == null) { MotherNameEntry.Text = "NULL"; }
            mobileNoText = MobileNoEntry.Text; if (mobileNoText == "" || mobileNoText == null) { MobileNoEntry.Text = "NULL"; }
            alternativeNoText = AlternativeNoEntry.Text; if (alternativeNoText == "" || alternativeNoText == null) { AlternativeNoEntry.Text = "NULL"; }
            pincodeText = PincodeEntry.Text; if (pincodeText == "" || pincodeText == null) { PincodeEntry.Text = "NULL"; }
            jamatText = JamatEntry.Text; if (jamatText == "" || jamatText == null) { JamatEntry.Text = "NULL"; }
            // The three count fields default to "0" rather than "NULL" so that Convert.ToInt32 and
            // Convert.ToDecimal can parse them. For example, an empty FamilyMembersEntry is saved
            // as Total_Family_Member 0, while typed text such as "abc" throws and is caught below.
            familyMembersText = FamilyMembersEntry.Text; if (familyMembersText == "" || familyMembersText == null) { FamilyMembersEntry.Text = 0.ToString(); }
            occupationText = OccupationEntry.Text; if (occupationText == "" || occupationText == null) { OccupationEntry.Text = "NULL"; }
            earningMembersText = EarningMembersEntry.Text; if (earningMembersText == "" || earningMembersText == null) { EarningMembersEntry.Text = 0.ToString(); }
            familyIncomeText = FamilyIncomeEntry.Text; if (familyIncomeText == "" || familyIncomeText == null) { FamilyIncomeEntry.Text = 0.ToString(); }
            documentNoText = DocumentNoEntry.Text; if (documentNoText == "" || documentNoText == null) { DocumentNoEntry.Text = "NULL"; }
            addressText = AddressEntry.Text; if (addressText == "" || addressText == null) { AddressEntry.Text = "NULL"; }
            // These are read after the defaulting above, so an empty bank, city or branch field
            // arrives here as "NULL".
            enteredBankName = BankSearch.Text;
            enteredBankCity = BankCitySearch.Text;
            enteredBranchName = BranchSearch.Text;
            // Loads the signed-in record with primary key 1; its ID_Increment becomes the last
            // path segment of the API URL.
            SqlMediclaim signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);
            // Overwrites the local personal row with ID 1 from every form control. The name
            // entries use ?. because they were not defaulted above. Any parse or update exception
            // stops the save before the network call: the popup is dismissed and the user is asked
            // to fix the details.
            try { _sqLiteConnection.Update(new MEDpersonal { ID = 1, Lname = LastNameEntry.Text?.Trim(), Fname = FirstNameEntry.Text?.Trim(), Mname = MiddleNameEntry.Text?.Trim(), Mother_Name = MotherNameEntry.Text.Trim(), MobNo = MobileNoEntry.Text.Trim(), telno = AlternativeNoEntry.Text.Trim(), Gender = GenderPicker.Title, Address = AddressEntry.Text.Trim(), State = StatePicker.Title, DistrictName = DistrictPicker.Title, City = CityPicker.Title, Pincode = PincodeEntry.Text.Trim(), Jamat = JamatEntry.Text.Trim(), Total_Family_Member = Convert.ToInt32(FamilyMembersEntry.Text.Trim()), Occptn_Head_Family = OccupationEntry.Text.Trim(), No_of_Eaerning_Person = Convert.ToInt32(EarningMembersEntry.Text.Trim()), Total_Family_Income = Convert.ToDecimal(FamilyIncomeEntry.Text.Trim()), DocumentName = DocumentPicker.Title, DocumentNo = DocumentNoEntry.Text.Trim(), Bank_Name = enteredBankName, BankCity = enteredBankCity, Branch_Name = enteredBranchName, Bank_IFSC_Code = IFSCCODE.Text.Trim(), BankAccNo = BankAccountNoEntry.Text.Trim(), BankAccountName =BankAccountName.Text.Trim()}); }
            catch (Exception) { await Navigation.RemovePopupPageAsync(loadingPopup, true); DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL"); return; }
            try
            {
                // Each value is escaped so that spaces or slashes in a bank or branch name stay
                // inside one path segment. Placeholders like "NULL" are sent as literal text.
                var address = new Uri("http://203.0.113.10/Mediclaim_Api/Bank/" + Uri.EscapeDataString(enteredBankName) + "/" + Uri.EscapeDataString(enteredBankCity) + "/" + Uri.EscapeDataString(enteredBranchName) + "/" + Uri.EscapeDataString(IFSCCODE.Text) + "/" + Uri.EscapeDataString(BankAccountName.Text) + "/" + Uri.EscapeDataString(BankAccountNoEntry.Text) + "/" + signedInUser.ID_Increment);
                // An empty ExpandoObject serializes to "{}", so the PUT body carries no data and
                // everything travels in the URL.
                dynamic emptyBody = new ExpandoObject();
                var json = JsonConvert.SerializeObject(emptyBody);
                HttpResponseMessage response = await new HttpClient().PutAsync(address, new StringContent(json, Encoding.UTF8, "application/json"));
                string replyText = await response.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(loadingPopup, true);
                // The reply body is a JSON string, so the comparison includes the surrounding
                // quote characters.
                if (replyText == "\"Updated Successfully\"")
                {
                    var accepted = await DisplayAlert("Notification", replyText, "OK", "CANCEL");
                    // The page leaves the navigation stack only if the user taps OK; CANCEL keeps
                    // the form open.
                    if (accepted) { Navigation.RemovePage(this); }
                }
                else { DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL"); }
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPopup, true);
                var accepted = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                if (accepted) { Navigation.RemovePage(this); }
            }
        }
        /// <summary>
        /// Filters bankCities by the typed text and shows only the city list. When the list is null
        /// or empty nothing is shown, but the first-search flag is still cleared.
        /// </summary>
        private void BankCityName(String filter)
        {
            try
            {
                if (bankCities != null && bankCities.Count != 0)
                {
                    // The first call after the flag is set changes no visibility or items; it only
                    // runs EndRefresh and clears the flag.
                    if (!isFirstBankCitySearch)
                    {
                        CityScroll.IsVisible = true;BankScroll.IsVisible = false;
                        BranchScroll.IsVisible = false;
                        BankCityList.BeginRefresh();

                        if (string.IsNullOrWhiteSpace(filter)) { CityScroll.IsVisible = true; BankScroll.IsVisible = false; BranchScroll.IsVisible = false; BankCityList.ItemsSource = bankCities; }
                        else
                        {
                            // Matching is a lowercase substring test, so the filter "mum" matches
                            // a city named "Mumbai". A city whose name is null throws here and is
                            // reported by the catch below.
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
        /// <summary>
        /// Unlike the city and branch filters, this one has no null check or try block, and it
        /// hides every list when the text is blank.
        /// </summary>
        private void BankName(String text)
        {
                if (!isFirstBankSearch)
                {
                    BankScroll.IsVisible = true;
                    CityScroll.IsVisible = false;
                BranchScroll.IsVisible = false;
                BankList.BeginRefresh();

                // Blank text still resets ItemsSource to the full bank list, so the next non-blank
                // search starts from every bank while nothing is visible meanwhile.
                if (string.IsNullOrWhiteSpace(text)) { BankScroll.IsVisible = false; CityScroll.IsVisible = false; BranchScroll.IsVisible = false; BankList.ItemsSource = bankNames; }
                else
                {
                    // Uses the same case-insensitive substring match as the city filter, here
                    // applied to BankName.
                    matchingBankNames = bankNames.Where(x => x.BankName.ToLower().Contains(text.ToLower())).ToList();
                    BankList.ItemsSource = matchingBankNames;
                }
                BankList.EndRefresh();
                }

        isFirstBankSearch = false;
        }
        /// <summary>
        /// Mirrors BankCityName for bankBranches. A blank filter keeps the branch list visible with
        /// every branch, and errors are reported as needing a city first.
        /// </summary>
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
                            // Branch names are compared in lowercase, so any typed fragment in any
                            // case narrows the list.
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
