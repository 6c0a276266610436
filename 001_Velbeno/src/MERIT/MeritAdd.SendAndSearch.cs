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
        void ListView1_OnItemSelected(object sender, System.EventArgs e)
        {
            btn.IsVisible = false;
            if ((e as SelectedItemChangedEventArgs)?.SelectedItem == null) return; // has been set to null, do not 'process' tapped event
            try
            {
                var s = (GetMerit)(e as SelectedItemChangedEventArgs).SelectedItem;
                Entry1.Text = s.LastName;
                Entry2.Text = s.FirstName;
                Entry3.Text = s.MiddleName;
                Entry4.Text = s.MotherName;
                Entry5.Text = s.EmailId;
                Entry6.Text = s.MobileNo;
                DatePicker1.Date = s.DOB;
                Editor1.Text = s.Address;
                Picker2.Title = s.State;
                Picker3.Title = s.District;
                Picker4.Title = s.City;
                Entry8.Text = s.Pincode;
                Entry7.Text = s.JamatName;
                Entry9.Text = s.AdharCardNo;
                Entry10.Text = s.TelNo;
                BankSearch.Text = s.BankName;
                BankCitySearch.Text = s.BankCity;
                BranchSearch.Text = s.BranchName;
                Entry11.Text = s.AccountNo;
                IFSCCODE.Text = s.IFSC;
                Entry12.Text = s.BankAccountName;
                Entry13.Text = s.SchoolName;
                Entry14.Text = s.SchoolAddress;
                Entry15.Text = s.Standard;
                Entry16.Text = s.Percentage.ToString();
                Picker1.Title = s.Gender;
            }
            catch (Exception)
            {

                var s1 = (MeritAddsql)(e as SelectedItemChangedEventArgs).SelectedItem;
                Entry1.Text = s1.LastName;
                Entry2.Text = s1.FirstName;
                Entry3.Text = s1.MiddleName;
                Entry4.Text = s1.MotherName;
                Entry5.Text = s1.EmailId;
                Entry6.Text = s1.MobileNo;
                DatePicker1.Date = s1.DOB;
                Editor1.Text = s1.Address;
                Picker2.Title = s1.State;
                Picker3.Title = s1.District;
                Picker4.Title = s1.City;
                Entry8.Text = s1.Pincode;
                Entry7.Text = s1.JamatName;
                Entry9.Text = s1.AdharCardNo;
                Entry10.Text = s1.TelNo;
                BankSearch.Text = s1.BankName;
                BankCitySearch.Text = s1.BankCity;
                BranchSearch.Text = s1.BranchName;
                Entry11.Text = s1.AccountNo;
                IFSCCODE.Text = s1.IFSC;
                Entry12.Text = s1.BankAccountName;
                Entry13.Text = s1.SchoolName;
                Entry14.Text = s1.SchoolAddress;
                Entry15.Text = s1.Standard;
                Entry16.Text = s1.Percentage.ToString();
                Picker1.Title = s1.Gender;
            }

        }

        private async void OnClicked(object sender, System.EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var dataON = _sqLiteConnection.Get<MeritProfileSql>(1);
            if (Picker2.SelectedIndex == -1)
            {
                state = "select any";
            }
            else
            {
                state= Picker2.Items[Picker2.SelectedIndex];
            }
            if (Picker3.SelectedIndex == -1)
            {
                dist = "select any";
            }
            else
            {
                dist= Picker3.Items[Picker3.SelectedIndex];

            }
            if (Picker4.SelectedIndex == -1)
            {
                city786 = "select any";
            }
            else
            {
                city786= Picker4.Items[Picker4.SelectedIndex];
            }
            var bank = BankSearch.Text; if (bank == "" || bank == null) { BankSearch.Text = "NULL"; }
            var bankc = BankCitySearch.Text; if (bankc == "" || bankc == null) { BankCitySearch.Text = "NULL"; }
            var bankb = BranchSearch.Text; if (bankb == "" || bankb == null) { BranchSearch.Text = "NULL"; }

            Bankname = BankSearch.Text;
            BankCity1 = BankCitySearch.Text;
            BankBranch1 = BranchSearch.Text;

            if (Picker1.SelectedIndex == -1)
            {
                Gender = "select any";
            }
            else
            {
                Gender = Picker1.Items[Picker1.SelectedIndex];
            }

            var ln = Entry1.Text; if (ln == "" || ln == null) { Entry1.Text = "NULL"; }
            var fn = Entry2.Text; if (fn == "" || fn == null) { Entry2.Text = "NULL"; }
            var mn = Entry3.Text; if (mn == "" || mn == null) { Entry3.Text = "NULL"; }
            var manm = Entry4.Text; if (manm == "" || manm == null) { Entry4.Text = "NULL"; }
            var ema = Entry5.Text; if (ema == "" || ema == null) { Entry5.Text = "NULL"; }
            var mob = Entry6.Text; if (mob == "" || mob == null) { Entry6.Text = "NULL"; }
            var jmn = Entry7.Text; if (jmn == "" || jmn == null) { Entry7.Text = "NULL"; }
            var pn = Entry8.Text; if (pn == "" || pn == null) { Entry8.Text = "NULL"; }
            var ad = Entry9.Text; if (ad == "" || ad == null) { Entry9.Text = "NULL"; }
            var tn = Entry10.Text; if (tn == "" || tn == null) { Entry10.Text = "NULL"; }
            var acc = Entry11.Text; if (acc == "" || acc == null) { Entry11.Text = "NULL"; }
            var bnk = Entry12.Text; if (bnk == "" || bnk == null) { Entry12.Text = "NULL"; }
            var scn = Entry13.Text; if (scn == "" || scn == null) { Entry13.Text = "NULL"; }
            var sca = Entry14.Text; if (sca == "" || sca == null) { Entry14.Text = "NULL"; }
            var std = Entry15.Text; if (std == "" || std == null) { Entry15.Text = "NULL"; }
            var per = Entry16.Text; if (per == "" || per == null) { Entry16.Text = 0.ToString(); }
            var add = Editor1.Text; if (add == "" || add == null) { Editor1.Text = "NULL"; }
            var nm = IFSCCODE.Text; if (nm == "" || nm == null) { IFSCCODE.Text = "NULL"; }
            var recBCs = DatePicker1.Date.ToString("MM-dd-yyyy");

            
                this.IsBusy = true;
            try
            {
                var uri = new Uri(
              "http://203.0.113.10/Merit_Api/api/Merit1?" +
                    "LastName=" + Uri.EscapeDataString(Entry1.Text) +
                    "&FirstName=" + Uri.EscapeDataString(Entry2.Text) +
                    "&MiddleName=" + Uri.EscapeDataString(Entry3.Text) +
                    "&MotherName=" + Uri.EscapeDataString(Entry4.Text) +
                    "&EmailId=" + Uri.EscapeDataString(Entry5.Text) +
                    "&MobileNo=" + Uri.EscapeDataString(Entry6.Text) +
                    "&DOB=" + Uri.EscapeDataString(recBCs) +
                    "&Address=" + Uri.EscapeDataString(Editor1.Text) +
                    "&State=" + Uri.EscapeDataString(state) +
                    "&District=" + Uri.EscapeDataString(dist) +
                    "&City=" + Uri.EscapeDataString(city786) +
                    "&Pincode=" + Uri.EscapeDataString(Entry8.Text) +
                    "&JamatName=" + Uri.EscapeDataString(Entry7.Text) +
                    "&AdharCardNo=" + Uri.EscapeDataString(Entry9.Text) +
                    "&TelNo=" + Uri.EscapeDataString(Entry10.Text) +
                    "&BankName=" + Uri.EscapeDataString(Bankname) +
                    "&BankCity=" + Uri.EscapeDataString(BankCity1) +
                    "&BranchName=" + Uri.EscapeDataString(BankBranch1) +
                    "&AccountNo=" + Uri.EscapeDataString(Entry11.Text) +
                    "&IFSC=" + Uri.EscapeDataString(IFSCCODE.Text) +
                    "&BankAccountName=" + Uri.EscapeDataString(Entry12.Text) +
                    "&SchoolName=" + Uri.EscapeDataString(Entry13.Text) +
                    "&SchoolAddress=" + Uri.EscapeDataString(Entry14.Text) +
                    "&Percentage=" + Uri.EscapeDataString(Entry16.Text) +
                    "&Standard=" + Uri.EscapeDataString(Entry15.Text) +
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
                        LastName = Entry1.Text,
                        FirstName = Entry2.Text,
                        MiddleName = Entry3.Text,
                        MotherName = Entry4.Text,
                        EmailId = Entry5.Text,
                        MobileNo = Entry6.Text,
                        DOB = DatePicker1.Date,
                        Address = Editor1.Text,
                        State =state,
                        District =dist,
                        City =city786,
                        Pincode = Entry8.Text,
                        JamatName = Entry7.Text,
                        AdharCardNo = Entry9.Text,
                        TelNo = Entry10.Text,
                        BankName =Bankname,
                        BankCity =BankCity1,
                        BranchName =BankBranch1,
                        AccountNo = Entry11.Text,
                        IFSC = IFSCCODE.Text,
                        BankAccountName = Entry12.Text,
                        SchoolName = Entry13.Text,
                        SchoolAddress = Entry14.Text,
                        Standard = Entry15.Text,
                        Percentage =decimal.TryParse(Entry16.Text, out var percentage) ? percentage : 0,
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
                    LastName = Entry1.Text,
                    FirstName = Entry2.Text,
                    MiddleName = Entry3.Text,
                    MotherName = Entry4.Text,
                    EmailId = Entry5.Text,
                    MobileNo = Entry6.Text,
                    DOB = DatePicker1.Date,
                    Address = Editor1.Text,
                    State = state,
                    District = dist,
                    City = city786,
                    Pincode = Entry8.Text,
                    JamatName = Entry7.Text,
                    AdharCardNo = Entry9.Text,
                    TelNo = Entry10.Text,
                    BankName = Bankname,
                    BankCity = BankCity1,
                    BranchName = BankBranch1,
                    AccountNo = Entry11.Text,
                    IFSC = IFSCCODE.Text,
                    BankAccountName = Entry12.Text,
                    SchoolName = Entry13.Text,
                    SchoolAddress = Entry14.Text,
                    Standard = Entry15.Text,
                    Percentage = decimal.TryParse(Entry16.Text, out var percentage) ? percentage : 0,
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
