/*
 * Fills, submits and searches a merit entry form on a partial page. Picking a list item copies
 * either a fetched record or a locally stored row into the form. The save handler reads the
 * pickers and entries and turns blanks into placeholders. It then sends every value as a query
 * parameter in a POST and writes a local row: flag 1 when the reply matches the expected text,
 * flag 0 when the request path throws. Three filter methods narrow the bank, bank-city and branch
 * lists held in page fields, toggling which of three scroll panels is visible, and each skips its
 * first call through a per-list flag.
 */
using System.Net.Http;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Rg.Plugins.Popup.Extensions;
using XamarinForms.SQLite;
using System.Dynamic;

namespace Velbeno.MERIT
{
    public partial class MeritAdd : ContentPage
    {
        /// <summary>
        /// Copies the selected item into the form. The save button is hidden on every selection
        /// change, including deselection. Pickers receive their value through Title, not
        /// SelectedIndex, so a picker left untouched afterwards still has index -1 and the save
        /// handler sends "select any" for it.
        /// </summary>
        void MeritEntryList_OnItemSelected(object sender, System.EventArgs e)
        {
            SaveButton.IsVisible = false;
            // A null SelectedItem also arrives when the selection is cleared, so the method stops
            // here instead of casting null.
            if ((e as SelectedItemChangedEventArgs)?.SelectedItem == null) return; // has been set to null, do not 'process' tapped event
            try
            {
                // This cast only succeeds for a GetMerit item. A stored MeritAddsql row makes it
                // throw, which moves control into the catch block. That block repeats the same
                // field mapping from the local type.
                var s = (GetMerit)(e as SelectedItemChangedEventArgs).SelectedItem;
                LastNameEntry.Text = s.LastName;
                FirstNameEntry.Text = s.FirstName;
                MiddleNameEntry.Text = s.MiddleName;
                MotherNameEntry.Text = s.MotherName;
                EmailEntry.Text = s.EmailId;
                MobileNoEntry.Text = s.MobileNo;
                BirthDatePicker.Date = s.DOB;
                AddressEntry.Text = s.Address;
                StatePicker.Title = s.State;
                DistrictPicker.Title = s.District;
                CityPicker.Title = s.City;
                PincodeEntry.Text = s.Pincode;
                JamatEntry.Text = s.JamatName;
                AadhaarNoEntry.Text = s.AdharCardNo;
                TelephoneNoEntry.Text = s.TelNo;
                BankSearch.Text = s.BankName;
                BankCitySearch.Text = s.BankCity;
                BranchSearch.Text = s.BranchName;
                BankAccountNoEntry.Text = s.AccountNo;
                IFSCCODE.Text = s.IFSC;
                BankAccountNameEntry.Text = s.BankAccountName;
                InstituteNameEntry.Text = s.SchoolName;
                InstituteAddressEntry.Text = s.SchoolAddress;
                StandardEntry.Text = s.Standard;
                // Percentage is turned into text with the current culture, so the decimal
                // separator in the entry follows the device settings.
                PercentageEntry.Text = s.Percentage.ToString();
                GenderPicker.Title = s.Gender;
            }
            catch (Exception)
            {

                // Fallback for rows read from the local table. If the item is neither type, this
                // cast throws out of the handler, because nothing catches it.
                var storedMerit = (MeritAddsql)(e as SelectedItemChangedEventArgs).SelectedItem;
                LastNameEntry.Text = storedMerit.LastName;
                FirstNameEntry.Text = storedMerit.FirstName;
                MiddleNameEntry.Text = storedMerit.MiddleName;
                MotherNameEntry.Text = storedMerit.MotherName;
                EmailEntry.Text = storedMerit.EmailId;
                MobileNoEntry.Text = storedMerit.MobileNo;
                BirthDatePicker.Date = storedMerit.DOB;
                AddressEntry.Text = storedMerit.Address;
                StatePicker.Title = storedMerit.State;
                DistrictPicker.Title = storedMerit.District;
                CityPicker.Title = storedMerit.City;
                PincodeEntry.Text = storedMerit.Pincode;
                JamatEntry.Text = storedMerit.JamatName;
                AadhaarNoEntry.Text = storedMerit.AdharCardNo;
                TelephoneNoEntry.Text = storedMerit.TelNo;
                BankSearch.Text = storedMerit.BankName;
                BankCitySearch.Text = storedMerit.BankCity;
                BranchSearch.Text = storedMerit.BranchName;
                BankAccountNoEntry.Text = storedMerit.AccountNo;
                IFSCCODE.Text = storedMerit.IFSC;
                BankAccountNameEntry.Text = storedMerit.BankAccountName;
                InstituteNameEntry.Text = storedMerit.SchoolName;
                InstituteAddressEntry.Text = storedMerit.SchoolAddress;
                StandardEntry.Text = storedMerit.Standard;
                PercentageEntry.Text = storedMerit.Percentage.ToString();
                GenderPicker.Title = storedMerit.Gender;
            }

        }

        /// <summary>
        /// Save handler. It shows a loading popup, normalises the form, posts it, and records the
        /// result locally whether or not the post succeeds.
        /// </summary>
        private async void SaveButton_OnClicked(object sender, System.EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            // Reads the profile row with primary key 1 to get the user id sent with the form. This
            // lookup sits before the try block, so an exception here is not handled by the
            // local-save fallback below.
            var signedInUser = _sqLiteConnection.Get<MeritProfileSql>(1);
            // SelectedIndex -1 means no choice was made. The text "select any" is then both sent
            // to the server and stored in the local row, in place of a real state. District, city
            // and gender follow the same rule.
            if (StatePicker.SelectedIndex == -1)
            {
                state = "select any";
            }
            else
            {
                state= StatePicker.Items[StatePicker.SelectedIndex];
            }
            if (DistrictPicker.SelectedIndex == -1)
            {
                dist = "select any";
            }
            else
            {
                dist= DistrictPicker.Items[DistrictPicker.SelectedIndex];

            }
            if (CityPicker.SelectedIndex == -1)
            {
                cityName = "select any";
            }
            else
            {
                cityName= CityPicker.Items[CityPicker.SelectedIndex];
            }
            // Empty or null bank fields are overwritten in the search boxes themselves with the
            // text "NULL". The values copied out on the next lines therefore never contain null.
            var bankNameText = BankSearch.Text; if (bankNameText == "" || bankNameText == null) { BankSearch.Text = "NULL"; }
            var bankCityText = BankCitySearch.Text; if (bankCityText == "" || bankCityText == null) { BankCitySearch.Text = "NULL"; }
            var branchNameText = BranchSearch.Text; if (branchNameText == "" || branchNameText == null) { BranchSearch.Text = "NULL"; }

            // These three fields are captured after the replacement above. Both the query string
            // and the local insert read the same non-null values from them.
            enteredBankName = BankSearch.Text;
            enteredBankCity = BankCitySearch.Text;
            enteredBranchName = BranchSearch.Text;

            if (GenderPicker.SelectedIndex == -1)
            {
                Gender = "select any";
            }
            else
            {
                Gender = GenderPicker.Items[GenderPicker.SelectedIndex];
            }

            // Every blank entry is replaced in the control, because Uri.EscapeDataString below
            // throws ArgumentNullException on null. Writing the placeholder back into the control
            // also keeps the posted values and the stored row identical.
            var lastNameText = LastNameEntry.Text; if (lastNameText == "" || lastNameText == null) { LastNameEntry.Text = "NULL"; }
            var firstNameText = FirstNameEntry.Text; if (firstNameText == "" || firstNameText == null) { FirstNameEntry.Text = "NULL"; }
            var middleNameText = MiddleNameEntry.Text; if (middleNameText == "" || middleNameText == null) { MiddleNameEntry.Text = "NULL"; }
            var motherNameText = MotherNameEntry.Text; if (motherNameText == "" || motherNameText == null) { MotherNameEntry.Text = "NULL"; }
            var emailText = EmailEntry.Text; if (emailText == "" || emailText == null) { EmailEntry.Text = "NULL"; }
            var mobileNoText = MobileNoEntry.Text; if (mobileNoText == "" || mobileNoText == null) { MobileNoEntry.Text = "NULL"; }
            var jamatText = JamatEntry.Text; if (jamatText == "" || jamatText == null) { JamatEntry.Text = "NULL"; }
            var pincodeText = PincodeEntry.Text; if (pincodeText == "" || pincodeText == null) { PincodeEntry.Text = "NULL"; }
            var aadhaarNoText = AadhaarNoEntry.Text; if (aadhaarNoText == "" || aadhaarNoText == null) { AadhaarNoEntry.Text = "NULL"; }
            var telephoneNoText = TelephoneNoEntry.Text; if (telephoneNoText == "" || telephoneNoText == null) { TelephoneNoEntry.Text = "NULL"; }
            var accountNoText = BankAccountNoEntry.Text; if (accountNoText == "" || accountNoText == null) { BankAccountNoEntry.Text = "NULL"; }
            var accountNameText = BankAccountNameEntry.Text; if (accountNameText == "" || accountNameText == null) { BankAccountNameEntry.Text = "NULL"; }
            var instituteNameText = InstituteNameEntry.Text; if (instituteNameText == "" || instituteNameText == null) { InstituteNameEntry.Text = "NULL"; }
            var instituteAddressText = InstituteAddressEntry.Text; if (instituteAddressText == "" || instituteAddressText == null) { InstituteAddressEntry.Text = "NULL"; }
            var standardText = StandardEntry.Text; if (standardText == "" || standardText == null) { StandardEntry.Text = "NULL"; }
            // Percentage alone defaults to "0" rather than "NULL". The later decimal.TryParse
            // therefore yields 0 for a blank field instead of taking its failure branch.
            var percentageText = PercentageEntry.Text; if (percentageText == "" || percentageText == null) { PercentageEntry.Text = 0.ToString(); }
            var addressText = AddressEntry.Text; if (addressText == "" || addressText == null) { AddressEntry.Text = "NULL"; }
            var ifscText = IFSCCODE.Text; if (ifscText == "" || ifscText == null) { IFSCCODE.Text = "NULL"; }
            // The custom format uses literal hyphens. For example, 5 March 2001 becomes
            // "03-05-2001" (month first), and this text is the only date value sent to the server.
            var birthDateText = BirthDatePicker.Date.ToString("MM-dd-yyyy");

            
                this.IsBusy = true;
            try
            {
                // The whole form travels in the query string, with each text value escaped. For
                // example, a space becomes %20 and an ampersand becomes %26, so values cannot
                // break the parameter list. UserID is appended without escaping.
                var uri = new Uri(
              "http://203.0.113.10/Merit_Api/api/Merit1?" +
                    "LastName=" + Uri.EscapeDataString(LastNameEntry.Text) +
                    "&FirstName=" + Uri.EscapeDataString(FirstNameEntry.Text) +
                    "&MiddleName=" + Uri.EscapeDataString(MiddleNameEntry.Text) +
                    "&MotherName=" + Uri.EscapeDataString(MotherNameEntry.Text) +
                    "&EmailId=" + Uri.EscapeDataString(EmailEntry.Text) +
                    "&MobileNo=" + Uri.EscapeDataString(MobileNoEntry.Text) +
                    "&DOB=" + Uri.EscapeDataString(birthDateText) +
                    "&Address=" + Uri.EscapeDataString(AddressEntry.Text) +
                    "&State=" + Uri.EscapeDataString(state) +
                    "&District=" + Uri.EscapeDataString(dist) +
                    "&City=" + Uri.EscapeDataString(cityName) +
                    "&Pincode=" + Uri.EscapeDataString(PincodeEntry.Text) +
                    "&JamatName=" + Uri.EscapeDataString(JamatEntry.Text) +
                    "&AdharCardNo=" + Uri.EscapeDataString(AadhaarNoEntry.Text) +
                    "&TelNo=" + Uri.EscapeDataString(TelephoneNoEntry.Text) +
                    "&BankName=" + Uri.EscapeDataString(enteredBankName) +
                    "&BankCity=" + Uri.EscapeDataString(enteredBankCity) +
                    "&BranchName=" + Uri.EscapeDataString(enteredBranchName) +
                    "&AccountNo=" + Uri.EscapeDataString(BankAccountNoEntry.Text) +
                    "&IFSC=" + Uri.EscapeDataString(IFSCCODE.Text) +
                    "&BankAccountName=" + Uri.EscapeDataString(BankAccountNameEntry.Text) +
                    "&SchoolName=" + Uri.EscapeDataString(InstituteNameEntry.Text) +
                    "&SchoolAddress=" + Uri.EscapeDataString(InstituteAddressEntry.Text) +
                    "&Percentage=" + Uri.EscapeDataString(PercentageEntry.Text) +
                    "&Standard=" + Uri.EscapeDataString(StandardEntry.Text) +
                    "&Gender=" + Uri.EscapeDataString(Gender) +
                    "&UserID=" + signedInUser.userid
                    

            );

                // The request body is an empty ExpandoObject. It serialises to "{}", so the POST
                // carries no form data in its body.
                dynamic obj = new ExpandoObject();

                var jsonText = "";

                jsonText = JsonConvert.SerializeObject(obj);

                // A new HttpClient is created for each save. The HTTP status code is not examined.
                // Only the response text decides the outcome, and network exceptions jump to the
                // catch block.
                var postReply = await new HttpClient().PostAsync(uri, new StringContent(jsonText, System.Text.Encoding.UTF8, "application/json"));
                var replyText = await postReply.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(loadingPage);
                // The comparison includes the surrounding double quotes, so it matches only when
                // the server returns this exact message as a JSON string. Any other body,
                // including an error page, takes the else branch.
                if (replyText == "\"Inserted Successfully\"")
                {
                    // flag 1 marks a row the server accepted. Percentage is parsed again here and
                    // falls back to 0 when the text does not parse, for example "abc" gives 0.
                    _sqLiteConnection.Insert(new MeritAddsql()
                    {
                        flag=1,
                        LastName = LastNameEntry.Text,
                        FirstName = FirstNameEntry.Text,
                        MiddleName = MiddleNameEntry.Text,
                        MotherName = MotherNameEntry.Text,
                        EmailId = EmailEntry.Text,
                        MobileNo = MobileNoEntry.Text,
                        DOB = BirthDatePicker.Date,
                        Address = AddressEntry.Text,
                        State =state,
                        District =dist,
                        City =cityName,
                        Pincode = PincodeEntry.Text,
                        JamatName = JamatEntry.Text,
                        AdharCardNo = AadhaarNoEntry.Text,
                        TelNo = TelephoneNoEntry.Text,
                        BankName =enteredBankName,
                        BankCity =enteredBankCity,
                        BranchName =enteredBranchName,
                        AccountNo = BankAccountNoEntry.Text,
                        IFSC = IFSCCODE.Text,
                        BankAccountName = BankAccountNameEntry.Text,
                        SchoolName = InstituteNameEntry.Text,
                        SchoolAddress = InstituteAddressEntry.Text,
                        Standard = StandardEntry.Text,
                        Percentage =decimal.TryParse(PercentageEntry.Text, out var percentage) ? percentage : 0,
                        Gender = Gender,
                        UserID = signedInUser.userid
                    });
                    // DisplayAlert with an accept and a cancel button returns true for OK. Only
                    // then is the page removed from the navigation stack.
                    var accepted = await DisplayAlert("Notification", "Merit Details Filled Successfully", "OK", "CANCEL");
                    if (accepted)
                    {
                        Navigation.RemovePage(this);
                    }
                    
                }
                else
                {
                    // For a reply other than the expected text, this branch stores nothing and
                    // leaves the form filled. The alert is not awaited, so the handler returns
                    // while it is still showing.
                    DisplayAlert("Notification", "Check The Internet Connection", "OK", "CANCEL");
                }



            }
            catch (Exception)
            {
                // Reached on any exception inside the try block. That covers a failed network
                // call, and also a failure after the popup was already removed on the success
                // path.
                await Navigation.RemovePopupPageAsync(loadingPage);
                // flag 0 marks a row saved only on the device, without a confirmed server insert.
                // The stored values are the same normalised ones built for the query string.
                _sqLiteConnection.Insert(new MeritAddsql()
                {
                    flag=0,
                    LastName = LastNameEntry.Text,
                    FirstName = FirstNameEntry.Text,
                    MiddleName = MiddleNameEntry.Text,
                    MotherName = MotherNameEntry.Text,
                    EmailId = EmailEntry.Text,
                    MobileNo = MobileNoEntry.Text,
                    DOB = BirthDatePicker.Date,
                    Address = AddressEntry.Text,
                    State = state,
                    District = dist,
                    City = cityName,
                    Pincode = PincodeEntry.Text,
                    JamatName = JamatEntry.Text,
                    AdharCardNo = AadhaarNoEntry.Text,
                    TelNo = TelephoneNoEntry.Text,
                    BankName = enteredBankName,
                    BankCity = enteredBankCity,
                    BranchName = enteredBranchName,
                    AccountNo = BankAccountNoEntry.Text,
                    IFSC = IFSCCODE.Text,
                    BankAccountName = BankAccountNameEntry.Text,
                    SchoolName = InstituteNameEntry.Text,
                    SchoolAddress = InstituteAddressEntry.Text,
                    Standard = StandardEntry.Text,
                    Percentage = decimal.TryParse(PercentageEntry.Text, out var percentage) ? percentage : 0,
                    Gender = Gender,
                    UserID = signedInUser.userid
                });

                // The user sees the same success message as on the server path. The flag value is
                // the only thing that tells the two outcomes apart.
                var accepted = await DisplayAlert("Notification", "Merit Details Filled Successfully", "OK", "CANCEL");
                if (accepted)
                {
                    Navigation.RemovePage(this);
                }




            }

        }

        /// <summary>
        /// Filters the bank-city list by a case-insensitive substring. For example, filter "UN"
        /// lowers to "un" and matches a city "Pune". It acts only when bankCities holds items; a
        /// null or empty list leaves the panels unchanged.
        /// </summary>
        void BankCityName(string filter)
        {
            try
            {
                if (bankCities != null && bankCities.Count != 0)
                {


                    if (isFirstBankCitySearch)
                    { }
                    else
                    {

                        CityScroll.IsVisible = true;
                        BankScroll.IsVisible = false;
                        BranchScroll.IsVisible = false;
                        // A blank filter restores the full list. Any other text stores its matches
                        // in matchingBankCities before binding them.
                        BankCityList.BeginRefresh();
                        if (string.IsNullOrWhiteSpace(filter))
                        {
                            CityScroll.IsVisible = true;
                            BankScroll.IsVisible = false;
                            BranchScroll.IsVisible = false;
                            BankCityList.ItemsSource = bankCities;
                        }
                        else
                        {
                            // ToLower is called on every City value, so an item with a null City
                            // throws here. That exception lands in the catch block and shows the
                            // bank prompt.
                            matchingBankCities = bankCities.Where(x => x.City.ToLower().Contains(filter.ToLower())).ToList();
                            BankCityList.ItemsSource = matchingBankCities;

                        }
                    }
                    // EndRefresh also runs on the skipped first call, without a matching
                    // BeginRefresh.
                    BankCityList.EndRefresh();

                }


                // The flag is cleared even when the list was null or empty, so that case also uses
                // up the one skipped call.
                isFirstBankCitySearch = false;
            }
            catch (Exception)
            {

                // Every exception in this method leads to the same prompt asking for a bank first.
                // The alert is not awaited.
                DisplayAlert("Notification", "Select The Bank First", "OK");


            }
        }

        /// <summary>
        /// Filters the bank-name list the same way, but with no null check and no try block. A
        /// failure here, such as a null bankNames with non-empty text, propagates to the caller.
        /// </summary>
        void BankName(string text)
        {

            if (isFirstBankSearch)
            {

            }
            else
            {
                BankScroll.IsVisible = true;
                CityScroll.IsVisible = false;
                BranchScroll.IsVisible = false;

                    BankList.BeginRefresh();


                // Unlike the city and branch filters, blank text hides all three panels while
                // still binding the full bank list.
                if (string.IsNullOrWhiteSpace(text))
                {
                    BankScroll.IsVisible = false;
                    CityScroll.IsVisible = false;
                    BranchScroll.IsVisible = false;
                    BankList.ItemsSource = bankNames;
                }
                else
                {
                    // Case-insensitive substring match on BankName. The result is kept in
                    // matchingBankNames and becomes the list's source.
                    matchingBankNames = bankNames.Where(x => x.BankName.ToLower().Contains(text.ToLower())).ToList();
                    BankList.ItemsSource = matchingBankNames;
                }



                BankList.EndRefresh();

            }

            // Cleared after every call, so only the first call after the flag is set is skipped.
            isFirstBankSearch = false;


        }

        /// <summary>
        /// Filters the branch list. It runs only when bankBranches has items, and any exception
        /// produces a prompt to choose the city first.
        /// </summary>
        void BranchName(string text)
        {
            try
            {
                if (bankBranches != null && bankBranches.Count != 0)
                {



                    if (isFirstBranchSearch)
                    {

                    }
                    else
                    {
                        CityScroll.IsVisible = false;
                        BranchScroll.IsVisible = true;
                        BankScroll.IsVisible = false;

                        BranchList.BeginRefresh();


                        // Blank text keeps the branch panel visible with the full list, whereas
                        // the bank filter hides its panel in this case.
                        if (string.IsNullOrWhiteSpace(text))
                        {
                            BankScroll.IsVisible = false;
                            CityScroll.IsVisible = false;
                            BranchScroll.IsVisible = true;
                            BranchList.ItemsSource = bankBranches;
                        }
                        else
                        {
                            // Matches on Branch with both sides lowered. For example, text "Main"
                            // matches "MAIN ROAD", and an item with a null Branch throws into the
                            // catch block.
                            matchingBankBranches = bankBranches.Where(x => x.Branch.ToLower().Contains(text.ToLower())).ToList();
                            BranchList.ItemsSource = matchingBankBranches;
                        }



                        BranchList.EndRefresh();

                    }

                }
                // Cleared regardless of whether the list had items, so the skipped first call is
                // used up even when nothing was shown.
                isFirstBranchSearch = false;
            }
            catch (Exception)
            {
                DisplayAlert("Notification", "Select The City First", "OK");
            }
        }

       
    }


}
