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
        void MeritEntryList_OnItemSelected(object sender, System.EventArgs e)
        {
            SaveButton.IsVisible = false;
            if ((e as SelectedItemChangedEventArgs)?.SelectedItem == null) return; // has been set to null, do not 'process' tapped event
            try
            {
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
                PercentageEntry.Text = s.Percentage.ToString();
                GenderPicker.Title = s.Gender;
            }
            catch (Exception)
            {

                var s1 = (MeritAddsql)(e as SelectedItemChangedEventArgs).SelectedItem;
                LastNameEntry.Text = s1.LastName;
                FirstNameEntry.Text = s1.FirstName;
                MiddleNameEntry.Text = s1.MiddleName;
                MotherNameEntry.Text = s1.MotherName;
                EmailEntry.Text = s1.EmailId;
                MobileNoEntry.Text = s1.MobileNo;
                BirthDatePicker.Date = s1.DOB;
                AddressEntry.Text = s1.Address;
                StatePicker.Title = s1.State;
                DistrictPicker.Title = s1.District;
                CityPicker.Title = s1.City;
                PincodeEntry.Text = s1.Pincode;
                JamatEntry.Text = s1.JamatName;
                AadhaarNoEntry.Text = s1.AdharCardNo;
                TelephoneNoEntry.Text = s1.TelNo;
                BankSearch.Text = s1.BankName;
                BankCitySearch.Text = s1.BankCity;
                BranchSearch.Text = s1.BranchName;
                BankAccountNoEntry.Text = s1.AccountNo;
                IFSCCODE.Text = s1.IFSC;
                BankAccountNameEntry.Text = s1.BankAccountName;
                InstituteNameEntry.Text = s1.SchoolName;
                InstituteAddressEntry.Text = s1.SchoolAddress;
                StandardEntry.Text = s1.Standard;
                PercentageEntry.Text = s1.Percentage.ToString();
                GenderPicker.Title = s1.Gender;
            }

        }

        private async void SaveButton_OnClicked(object sender, System.EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var dataON = _sqLiteConnection.Get<MeritProfileSql>(1);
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
                city786 = "select any";
            }
            else
            {
                city786= CityPicker.Items[CityPicker.SelectedIndex];
            }
            var bank = BankSearch.Text; if (bank == "" || bank == null) { BankSearch.Text = "NULL"; }
            var bankc = BankCitySearch.Text; if (bankc == "" || bankc == null) { BankCitySearch.Text = "NULL"; }
            var bankb = BranchSearch.Text; if (bankb == "" || bankb == null) { BranchSearch.Text = "NULL"; }

            Bankname = BankSearch.Text;
            BankCity1 = BankCitySearch.Text;
            BankBranch1 = BranchSearch.Text;

            if (GenderPicker.SelectedIndex == -1)
            {
                Gender = "select any";
            }
            else
            {
                Gender = GenderPicker.Items[GenderPicker.SelectedIndex];
            }

            var ln = LastNameEntry.Text; if (ln == "" || ln == null) { LastNameEntry.Text = "NULL"; }
            var fn = FirstNameEntry.Text; if (fn == "" || fn == null) { FirstNameEntry.Text = "NULL"; }
            var mn = MiddleNameEntry.Text; if (mn == "" || mn == null) { MiddleNameEntry.Text = "NULL"; }
            var manm = MotherNameEntry.Text; if (manm == "" || manm == null) { MotherNameEntry.Text = "NULL"; }
            var ema = EmailEntry.Text; if (ema == "" || ema == null) { EmailEntry.Text = "NULL"; }
            var mob = MobileNoEntry.Text; if (mob == "" || mob == null) { MobileNoEntry.Text = "NULL"; }
            var jmn = JamatEntry.Text; if (jmn == "" || jmn == null) { JamatEntry.Text = "NULL"; }
            var pn = PincodeEntry.Text; if (pn == "" || pn == null) { PincodeEntry.Text = "NULL"; }
            var ad = AadhaarNoEntry.Text; if (ad == "" || ad == null) { AadhaarNoEntry.Text = "NULL"; }
            var tn = TelephoneNoEntry.Text; if (tn == "" || tn == null) { TelephoneNoEntry.Text = "NULL"; }
            var acc = BankAccountNoEntry.Text; if (acc == "" || acc == null) { BankAccountNoEntry.Text = "NULL"; }
            var bnk = BankAccountNameEntry.Text; if (bnk == "" || bnk == null) { BankAccountNameEntry.Text = "NULL"; }
            var scn = InstituteNameEntry.Text; if (scn == "" || scn == null) { InstituteNameEntry.Text = "NULL"; }
            var sca = InstituteAddressEntry.Text; if (sca == "" || sca == null) { InstituteAddressEntry.Text = "NULL"; }
            var std = StandardEntry.Text; if (std == "" || std == null) { StandardEntry.Text = "NULL"; }
            var per = PercentageEntry.Text; if (per == "" || per == null) { PercentageEntry.Text = 0.ToString(); }
            var add = AddressEntry.Text; if (add == "" || add == null) { AddressEntry.Text = "NULL"; }
            var nm = IFSCCODE.Text; if (nm == "" || nm == null) { IFSCCODE.Text = "NULL"; }
            var recBCs = BirthDatePicker.Date.ToString("MM-dd-yyyy");

            
                this.IsBusy = true;
            try
            {
                var uri = new Uri(
              "http://203.0.113.10/Merit_Api/api/Merit1?" +
                    "LastName=" + Uri.EscapeDataString(LastNameEntry.Text) +
                    "&FirstName=" + Uri.EscapeDataString(FirstNameEntry.Text) +
                    "&MiddleName=" + Uri.EscapeDataString(MiddleNameEntry.Text) +
                    "&MotherName=" + Uri.EscapeDataString(MotherNameEntry.Text) +
                    "&EmailId=" + Uri.EscapeDataString(EmailEntry.Text) +
                    "&MobileNo=" + Uri.EscapeDataString(MobileNoEntry.Text) +
                    "&DOB=" + Uri.EscapeDataString(recBCs) +
                    "&Address=" + Uri.EscapeDataString(AddressEntry.Text) +
                    "&State=" + Uri.EscapeDataString(state) +
                    "&District=" + Uri.EscapeDataString(dist) +
                    "&City=" + Uri.EscapeDataString(city786) +
                    "&Pincode=" + Uri.EscapeDataString(PincodeEntry.Text) +
                    "&JamatName=" + Uri.EscapeDataString(JamatEntry.Text) +
                    "&AdharCardNo=" + Uri.EscapeDataString(AadhaarNoEntry.Text) +
                    "&TelNo=" + Uri.EscapeDataString(TelephoneNoEntry.Text) +
                    "&BankName=" + Uri.EscapeDataString(Bankname) +
                    "&BankCity=" + Uri.EscapeDataString(BankCity1) +
                    "&BranchName=" + Uri.EscapeDataString(BankBranch1) +
                    "&AccountNo=" + Uri.EscapeDataString(BankAccountNoEntry.Text) +
                    "&IFSC=" + Uri.EscapeDataString(IFSCCODE.Text) +
                    "&BankAccountName=" + Uri.EscapeDataString(BankAccountNameEntry.Text) +
                    "&SchoolName=" + Uri.EscapeDataString(InstituteNameEntry.Text) +
                    "&SchoolAddress=" + Uri.EscapeDataString(InstituteAddressEntry.Text) +
                    "&Percentage=" + Uri.EscapeDataString(PercentageEntry.Text) +
                    "&Standard=" + Uri.EscapeDataString(StandardEntry.Text) +
                    "&Gender=" + Uri.EscapeDataString(Gender) +
                    "&UserID=" + dataON.userid
                    

            );

                dynamic obj = new ExpandoObject();

                var jsonText = "";

                jsonText = JsonConvert.SerializeObject(obj);

                var responseun = await new HttpClient().PostAsync(uri, new StringContent(jsonText, System.Text.Encoding.UTF8, "application/json"));
                var resultun = await responseun.Content.ReadAsStringAsync();
                var responJsonText = resultun;
                await Navigation.RemovePopupPageAsync(loadingPage);
                if (responJsonText == "\"Inserted Successfully\"")
                {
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
                        City =city786,
                        Pincode = PincodeEntry.Text,
                        JamatName = JamatEntry.Text,
                        AdharCardNo = AadhaarNoEntry.Text,
                        TelNo = TelephoneNoEntry.Text,
                        BankName =Bankname,
                        BankCity =BankCity1,
                        BranchName =BankBranch1,
                        AccountNo = BankAccountNoEntry.Text,
                        IFSC = IFSCCODE.Text,
                        BankAccountName = BankAccountNameEntry.Text,
                        SchoolName = InstituteNameEntry.Text,
                        SchoolAddress = InstituteAddressEntry.Text,
                        Standard = StandardEntry.Text,
                        Percentage =decimal.TryParse(PercentageEntry.Text, out var percentage) ? percentage : 0,
                        Gender = Gender,
                        UserID = dataON.userid
                    });
                    var ans = await DisplayAlert("Notification", "Merit Details Filled Successfully", "OK", "CANCEL");
                    var abc = ans.ToString();
                    if (abc == "True")
                    {
                        Navigation.RemovePage(this);
                    }
                    
                }
                else
                {
                    DisplayAlert("Notification", "Check The Internet Connection", "OK", "CANCEL");
                }



            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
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
                    City = city786,
                    Pincode = PincodeEntry.Text,
                    JamatName = JamatEntry.Text,
                    AdharCardNo = AadhaarNoEntry.Text,
                    TelNo = TelephoneNoEntry.Text,
                    BankName = Bankname,
                    BankCity = BankCity1,
                    BranchName = BankBranch1,
                    AccountNo = BankAccountNoEntry.Text,
                    IFSC = IFSCCODE.Text,
                    BankAccountName = BankAccountNameEntry.Text,
                    SchoolName = InstituteNameEntry.Text,
                    SchoolAddress = InstituteAddressEntry.Text,
                    Standard = StandardEntry.Text,
                    Percentage = decimal.TryParse(PercentageEntry.Text, out var percentage) ? percentage : 0,
                    Gender = Gender,
                    UserID = dataON.userid
                });

                var ans = await DisplayAlert("Notification", "Merit Details Filled Successfully", "OK", "CANCEL");
                var abc = ans.ToString();
                if (abc == "True")
                {
                    Navigation.RemovePage(this);
                }




            }

        }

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
                            matchingBankCities = bankCities.Where(x => x.City.ToLower().Contains(filter.ToLower())).ToList();
                            BankCityList.ItemsSource = matchingBankCities;

                        }
                    }
                    BankCityList.EndRefresh();

                }


                isFirstBankCitySearch = false;
            }
            catch (Exception)
            {

                DisplayAlert("Notification", "Select The Bank First", "OK");


            }
        }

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


                if (string.IsNullOrWhiteSpace(text))
                {
                    BankScroll.IsVisible = false;
                    CityScroll.IsVisible = false;
                    BranchScroll.IsVisible = false;
                    BankList.ItemsSource = bankNames;
                }
                else
                {
                    matchingBankNames = bankNames.Where(x => x.BankName.ToLower().Contains(text.ToLower())).ToList();
                    BankList.ItemsSource = matchingBankNames;
                }



                BankList.EndRefresh();

            }

            isFirstBankSearch = false;


        }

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


                        if (string.IsNullOrWhiteSpace(text))
                        {
                            BankScroll.IsVisible = false;
                            CityScroll.IsVisible = false;
                            BranchScroll.IsVisible = true;
                            BranchList.ItemsSource = bankBranches;
                        }
                        else
                        {
                            matchingBankBranches = bankBranches.Where(x => x.Branch.ToLower().Contains(text.ToLower())).ToList();
                            BranchList.ItemsSource = matchingBankBranches;
                        }



                        BranchList.EndRefresh();

                    }

                }
                isFirstBranchSearch = false;
            }
            catch (Exception)
            {
                DisplayAlert("Notification", "Select The City First", "OK");
            }
        }

       
    }


}
