using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;

namespace  Velbeno.Mediclaim
{
    public partial class PersonalMed : TabbedPage
    {
        private async void PersonalMed_OnAppearing(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            SqlMediclaim dataON = _sqLiteConnection.Get<SqlMediclaim>(1);
            MEDpersonal details = _sqLiteConnection.Get<MEDpersonal>(1);
            // The first visit's placeholder row holds no data to re-sync.
            if (details.Fname != "hello") {
            try
            {
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/Personal/" + PathSegment(details.Fname) + "/" + PathSegment(details.Mname) + "/" + PathSegment(details.Lname) + "/" + PathSegment(details.Mother_Name) + "/" + PathSegment(details.MobNo) + "/" + PathSegment(details.Jamat) + "/" + PathSegment(details.DocumentName) + "/" + PathSegment(details.DocumentNo) + "/" + PathSegment(details.Gender) + "/" + PathSegment(details.telno) + "/" + PathSegment(details.Address) + "/" + PathSegment(details.State) + "/" + PathSegment(details.City) + "/" + PathSegment(details.Pincode) + "/" + PathSegment(details.DistrictName) + "/" + PathSegment(details.Occptn_Head_Family) + "/" + details.No_of_Eaerning_Person + "/" + details.Total_Family_Member + "/" + details.Total_Family_Income + "/" + dataON.ID_Increment);
                var data = new object();
                var json = "";
                json = JsonConvert.SerializeObject(data);
                HttpResponseMessage response = await new HttpClient().PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                string responJsonText = await response.Content.ReadAsStringAsync();
            }
            catch (Exception Q) { }
            try
            {
                var uri2 = new Uri("http://203.0.113.10/Mediclaim_Api/Bank/" + PathSegment(details.Bank_Name) + "/" + PathSegment(details.BankCity) + "/" + PathSegment(details.Branch_Name) + "/" + PathSegment(details.Bank_IFSC_Code) + "/" + PathSegment(details.BankAccountName) +"/" + PathSegment(details.BankAccNo) + "/" + dataON.ID_Increment);
                var data = new object();
                var json = "";
                json = JsonConvert.SerializeObject(data);
                HttpResponseMessage response = await new HttpClient().PutAsync(uri2, new StringContent(json, Encoding.UTF8, "application/json"));
                string responJsonText = await response.Content.ReadAsStringAsync();

            }
            catch { }
            }
            try
            {
                SqlMediclaim increment = _sqLiteConnection.Get<SqlMediclaim>(1);
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GETpersonal/" + increment.ID_Increment);
                using (var client = new HttpClient())
                {
                    var response1 = await client.GetStringAsync(uri);
                    var responJsonText = response1;
                    var data = JsonConvert.DeserializeObject<GETpersonal[]>(responJsonText);
                    foreach (var det in data)
                    {
                       
                        GetPersonals.Add(det);
                        Entry1.Text = det.Lname;
                        Entry2.Text = det.Fname;
                        Entry3.Text = det.Mname;
                        Entry4.Text = det.Mother_Name;
                        Entry5.Text = det.MobNo;
                        Entry6.Text = det.telno;
                        Picker1.Title = det.Gender;
                        if (Picker1.Title == null)
                        {
                            Picker1.Title = "Select Any";
                        }
                        Editor1.Text = det.Address;
                        Picker2.Title = det.State;
                        if (Picker2.Title == null)
                        {
                            Picker2.Title = "Select Any";
                        }

                        Picker3.Title = det.DistrictName;
                        if (Picker3.Title == null)
                        {
                            Picker3.Title = "Select Any";
                        }

                        Picker4.Title = det.City;
                        if (Picker4.Title == null)
                        {
                            Picker4.Title = "Select Any";
                        }

                        Entry7.Text = det.Pincode;
                        Entry8.Text = det.Jamat;
                        Entry9.Text = det.Total_Family_Member.ToString();
                        Entry10.Text = det.Occptn_Head_Family;
                        Entry11.Text = det.No_of_Eaerning_Person.ToString();
                        Entry12.Text = det.Total_Family_Income.ToString();
                        Picker5.Title = det.DocumentName;
                        if (Picker5.Title == null)
                        {
                            Picker5.Title = "Select Any";
                        }
                        Entry14.Text = det.DocumentNo;
                        BankSearch.Text = det.Bank_Name;
                        BankCitySearch.Text = det.BankCity;
                        BranchSearch.Text = det.Branch_Name;
                        IFSCCODE.Text = det.Bank_IFSC_Code;
                        BankAccountNO.Text = det.BankAccNo;
                        BankAccountName.Text = det.BankAccountName;
                    }
                }

                _sqLiteConnection.Update(new MEDpersonal
                {
                    ID = 1,
                    Lname = Entry1.Text,
                    Fname = Entry2.Text,
                    Mname = Entry3.Text,
                    Mother_Name = Entry4.Text,
                    MobNo = Entry5.Text,
                    telno = Entry6.Text,
                    Gender = Picker1.Title,
                    Address = Editor1.Text,
                    State = Picker2.Title,
                    DistrictName = Picker3.Title,
                    City = Picker4.Title,
                    Pincode = Entry7.Text,
                    Jamat = Entry8.Text,
                    Total_Family_Member = Convert.ToInt32(Entry9.Text),
                    Occptn_Head_Family = Entry10.Text,
                    No_of_Eaerning_Person = Convert.ToInt32(Entry11.Text),
                    Total_Family_Income = Convert.ToDecimal(Entry12.Text),
                    DocumentName = Picker5.Title,
                    DocumentNo = Entry14.Text,
                    Bank_Name = BankSearch.Text,
                    BankCity = BankCitySearch.Text,
                    Branch_Name = BranchSearch.Text,
                    Bank_IFSC_Code = IFSCCODE.Text,
                    BankAccNo = BankAccountNO.Text,
                    BankAccountName = BankAccountName.Text

                });
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch(Exception ex)
            {
                int k = 0;
                try
                {
                    MEDpersonal medPersonal = _sqLiteConnection.Get<MEDpersonal>(1);
                    Entry1.Text = medPersonal.Lname;
                    Entry2.Text = medPersonal.Fname;
                    Entry3.Text = medPersonal.Mname;
                    Entry4.Text = medPersonal.Mother_Name;
                    Entry5.Text = medPersonal.MobNo;
                    Entry6.Text = medPersonal.telno;
                    Picker1.Title = medPersonal.Gender;
                    if (Picker1.Title == null)
                    {
                        Picker1.Title = "Select Any";
                    }
                    Editor1.Text = medPersonal.Address;
                    Picker2.Title = medPersonal.State;
                    if (Picker2.Title == null)
                    {
                        Picker2.Title = "Select Any";
                    }

                    Picker3.Title = medPersonal.DistrictName;
                    if (Picker3.Title == null)
                    {
                        Picker3.Title = "Select Any";
                    }

                    Picker4.Title = medPersonal.City;
                    if (Picker4.Title == null)
                    {
                        Picker4.Title = "Select Any";
                    }

                    Entry7.Text = medPersonal.Pincode;
                    Entry8.Text = medPersonal.Jamat;
                    Entry9.Text = medPersonal.Total_Family_Member.ToString();
                    Entry10.Text = medPersonal.Occptn_Head_Family;
                    Entry11.Text = medPersonal.No_of_Eaerning_Person.ToString();
                    Entry12.Text = medPersonal.Total_Family_Income.ToString();
                    Picker5.Title = medPersonal.DocumentName;
                    if (Picker5.Title == null)
                    {
                        Picker5.Title = "Select Any";
                    }
                    Entry14.Text = medPersonal.DocumentNo;
                    BankSearch.Text = medPersonal.Bank_Name;
                    BankCitySearch.Text = medPersonal.BankCity;
                    BranchSearch.Text = medPersonal.Branch_Name;
                    IFSCCODE.Text = medPersonal.Bank_IFSC_Code;
                    BankAccountNO.Text = medPersonal.BankAccNo;
                    BankAccountName.Text = medPersonal.BankAccountName;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
                catch (Exception P)
                {
                    k = 1;
                }
                if (k == 1)
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    DisplayAlert("Error", "Something went wrong", "Ok");
                }
            }
        }
        private async void Button_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            if (Entry4.Text == "" || Entry4.Text == null)
            {
                Entry4.Text = "NULL";
            }
            if (Entry5.Text == "" || Entry5.Text == null)
            {
                Entry5.Text = "NULL";
            }
            if (Entry6.Text == "" || Entry6.Text == null)
            {
                Entry6.Text = "NULL";
            }
            if (Entry7.Text == "" || Entry7.Text == null)
            {
                Entry7.Text = "NULL";
            }
            if (Entry8.Text == "" || Entry8.Text == null)
            {
                Entry8.Text = "NULL";
            }
            if (Entry9.Text == "" || Entry9.Text == null)
            {
                Entry9.Text = 0.ToString();
            }
            if (Entry10.Text == "" || Entry10.Text == null)
            {
                Entry10.Text = "NULL";
            }
            if (Entry11.Text == "" || Entry11.Text == null)
            {
                Entry11.Text = 0.ToString();
            }
            if (Entry12.Text == "" || Entry12.Text == null)
            {
                Entry12.Text = 0.ToString();
            }
            if (Entry14.Text == "" || Entry14.Text == null)
            {
                Entry14.Text = "NULL";
            }
            if (Editor1.Text == "" || Editor1.Text == null)
            {
                Editor1.Text = "NULL";
            }
            if (BankSearch.Text == "" || BankSearch.Text == null)
            {
                BankSearch.Text = "NULL";
            }
            if (BankCitySearch.Text == "" || BankCitySearch.Text == null)
            {
                BankCitySearch.Text = "NULL";
            }
            if (BranchSearch.Text == "" || BranchSearch.Text == null)
            {
                BranchSearch.Text = "NULL";
            }
            if (IFSCCODE.Text == "" || IFSCCODE.Text == null)
            {
                IFSCCODE.Text = "NULL";
            }
            if (BankAccountNO.Text == "" || BankAccountNO.Text == null)
            {
                BankAccountNO.Text = "NULL";
            }
            if (BankAccountName.Text == "" || BankAccountName.Text == null)
            {
                BankAccountName.Text = "NULL";
            }
            gender = Picker1.SelectedIndex == -1 ? Picker1.Title : Picker1.Items[Picker1.SelectedIndex];
            state = Picker2.SelectedIndex == -1 ? Picker2.Title : Picker2.Items[Picker2.SelectedIndex];
            dist = Picker3.SelectedIndex == -1 ? Picker3.Title : Picker3.Items[Picker3.SelectedIndex];
            city = Picker4.SelectedIndex == -1 ? Picker4.Title : Picker4.Items[Picker4.SelectedIndex];
            doc = Picker5.SelectedIndex == -1 ? Picker5.Title : Picker5.Items[Picker5.SelectedIndex];

            SqlMediclaim dataON = _sqLiteConnection.Get<SqlMediclaim>(1);
            try
            {
                _sqLiteConnection.Update(new MEDpersonal
                {
                    ID = 1,
                    Lname = Entry1.Text?.Trim(),
                    Fname = Entry2.Text?.Trim(),
                    Mname = Entry3.Text?.Trim(),
                    Mother_Name = Entry4.Text.Trim(),
                    MobNo = Entry5.Text.Trim(),
                    telno = Entry6.Text.Trim(),
                    Gender = gender,
                    Address = Editor1.Text.Trim(),
                    State = state,
                    DistrictName = dist,
                    City = city,
                    Pincode = Entry7.Text.Trim(),
                    Jamat = Entry8.Text.Trim(),
                    Total_Family_Member = Convert.ToInt32(Entry9.Text.Trim()),
                    Occptn_Head_Family = Entry10.Text.Trim(),
                    No_of_Eaerning_Person = Convert.ToInt32(Entry11.Text.Trim()),
                    Total_Family_Income = Convert.ToDecimal(Entry12.Text.Trim()),
                    DocumentName = doc,
                    DocumentNo = Entry14.Text.Trim(),
                    Bank_Name = BankSearch.Text,
                    BankCity = BankCitySearch.Text,
                    Branch_Name = BranchSearch.Text,
                    Bank_IFSC_Code = IFSCCODE.Text.Trim(),
                    BankAccNo = BankAccountNO.Text.Trim(),
                    BankAccountName = BankAccountName.Text.Trim()

                });
            }
            catch (Exception Q)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                return;
            }
            try
            {
               
               
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/Personal/" + PathSegment(Entry2.Text) + "/" + PathSegment(Entry3.Text) + "/" + PathSegment(Entry1.Text) + "/" + PathSegment(Entry4.Text) + "/" + PathSegment(Entry5.Text) + "/" + PathSegment(Entry8.Text) + "/" + PathSegment(doc) + "/" + PathSegment(Entry14.Text) + "/" + PathSegment(gender) + "/" + PathSegment(Entry6.Text) + "/" + PathSegment(Editor1.Text) + "/" + PathSegment(state) +  "/" + PathSegment(city) + "/" + PathSegment(Entry7.Text) + "/" + PathSegment(dist) + "/" + PathSegment(Entry10.Text) + "/" + PathSegment(Entry11.Text) + "/" + PathSegment(Entry9.Text) + "/" + PathSegment(Entry12.Text) + "/" + dataON.ID_Increment);
                var data = new object();
                var json = "";
                json = JsonConvert.SerializeObject(data);
                HttpResponseMessage response = await new HttpClient().PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                string responJsonText = await response.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(loadingPage);


                if (responJsonText == "\"Updated Successfully\"")
                {
                    var displayAlert = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                    if (displayAlert.ToString() == "True")
                    {
                        Navigation.RemovePage(this);
                    }
                }
                else
                {
                    DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                }
            }
            catch (Exception ex)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                var displayAlert = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                if (displayAlert.ToString() == "True")
                {
                    Navigation.RemovePage(this);
                }

            }
            
        }
        private static string PathSegment(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }
    }
}
