using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Personal : TabbedPage
    {
        public ObservableCollection<People> Peoples { get; set; } = new ObservableCollection<People>();
        private List<jamat> Jamats;
        private List<states> sts;
        private List<District> Dist1;
        private List<City> Cty;
        private string id;
        private readonly SQLiteConnection _sqLiteConnection;
        public ObservableCollection<GetPersonal> GetPersonals { get; set; }
        public string gender;
        public string state;
        public string city;
        public string singleparent;
        public string singleparentYes;
        public string handi;
        public string rent;
        public string dist;

        public Personal()
        {
            InitializeComponent();
            LoadState();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
            var s = _sqLiteConnection.Get<TrustProfile>(1);
            Label11.Text = s.Stud_Id;
            _sqLiteConnection.CreateTable<personal25>();


            GetPersonals = new ObservableCollection<GetPersonal>();

            var list=_sqLiteConnection.Get<ISCONFIRM>(1);
            if (list.value== 1)
            {
                btn.IsVisible = false;
            }



        }
        private async void LoadState()
        {
            string responseString=null;
            try
            {
                

                var httpClient = new HttpClient { BaseAddress = new Uri("http://203.0.113.10") };

                string uri = $"/velbeno_testing1/states";

              var response = await httpClient.GetAsync(uri);
              
              responseString = response.Content.ReadAsStringAsync().Result;

               sts = JsonConvert.DeserializeObject<List<states>>(responseString);
                foreach (var per in sts)
                {
                    Picker1.Items.Add(per.StateName);
                    

                }

            }
            catch (Exception ex)
            {
                DisplayAlert("Notification", "Error while Fatching", "OK");
            }
        }
        private async void ButtonUpdate_OnClicked(object sender, EventArgs e)
        {
                // A "/" in the address is not allowed (Validate); the escaped path would carry it, so refuse it here.
                if (Editor1.Text != null && Editor1.Text.Contains("/"))
                {
                    DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                    return;
                }

                LoadingPopupPage loadingPage = new LoadingPopupPage();
                await Navigation.PushPopupAsync(loadingPage);

                //validation
                var validentry4 = Entry4.Text;

                if (validentry4 == "" || validentry4 == null)
                {
                    Entry4.Text = "NULL";
                }
                var validentry10 = Entry10.Text;

                if (validentry10 == "" || validentry10 == null)
                {
                    Entry10.Text = "NULL";
                }
                var validentry6 = Entry6.Text;

                if (validentry6 == "" || validentry6 == null)
                {
                    Entry6.Text = "NULL";
                }
                var validentry5 = Entry5.Text;

                if (validentry5 == "" || validentry5 == null)
                {
                    Entry5.Text = "NULL";
                }

                gender = Picker4.SelectedIndex == -1 ? Picker4.Title : Picker4.Items[Picker4.SelectedIndex];
                var validentry11 = Entry11.Text;

                if (validentry11 == "" || validentry11 == null)
                {
                    Entry11.Text = "NULL";
                }
                var validentry1 = Editor1.Text;

                if (validentry1 == "" || validentry1 == null)
                {
                    Editor1.Text = "NULL";
                }
                state = Picker1.SelectedIndex == -1 ? Picker1.Title : Picker1.Items[Picker1.SelectedIndex];
                city = Picker3.SelectedIndex == -1 ? Picker3.Title : Picker3.Items[Picker3.SelectedIndex];

                var validentry8 = Entry8.Text;

                if (validentry8 == "" || validentry8 == null)
                {
                    Entry8.Text = "NULL";
                }
                var validentry9 = Entry9.Text;

                if (validentry9 == "" || validentry9 == null)
                {
                    Entry9.Text = "0";
                }

                singleparent = Picker7.SelectedIndex == -1 ? Picker7.Title : Picker7.Items[Picker7.SelectedIndex];
                singleparentYes =
                    Picker8.SelectedIndex == -1 ? Picker8.Title : Picker8.Items[Picker8.SelectedIndex];

                handi = Picker9.SelectedIndex == -1 ? Picker9.Title : Picker9.Items[Picker9.SelectedIndex];
                var validentry12 = Entry12.Text;

                if (validentry12 == "" || validentry12 == null)
                {
                    Entry12.Text = "NULL";
                }
                rent = Picker5.SelectedIndex == -1 ? Picker5.Title : Picker5.Items[Picker5.SelectedIndex];
                var validentry7 = Entry7.Text;

                if (validentry7 == "" || validentry7 == null)
                {
                    Entry7.Text = "NULL";
                }
                var date = DatePicker1.Date;
                var dateTime = date.ToString("MM-dd-yyyy");


                dist = Picker2.SelectedIndex == -1 ? Picker2.Title : Picker2.Items[Picker2.SelectedIndex];


                _sqLiteConnection.Update(new personal25
                {
                    ID = 1,
                    Last_Name = Entry1.Text,
                    First_Name = Entry2.Text,
                    Middle_Name = Entry3.Text,
                    Mother_Name = Entry4.Text,
                    Email_ID = Entry5.Text,
                    Mobile_No = Entry6.Text,
                    D_O_B = DatePicker1.Date.ToString(),
                    Gender = gender,
                    Address = Editor1.Text,
                    Landmark = Entry7.Text,
                    Area = Entry8.Text,
                    State = state,
                    District = dist,
                    City = city,
                    Pincode = Entry9.Text,
                    Rented = rent,
                    Jamat = Jamat.Text,
                    If_Single_Parent = singleparent,
                    If_Single_Parent_Yes = singleparentYes,
                    Handicapped = handi,
                    Handicapped_Yes = Entry12.Text,
                    Aadhar_Card = Entry10.Text,
                    Telephone = Entry11.Text
                });


                try
                {
                    var uri = new Uri("http://203.0.113.10/velbeno_testing1/test/" + PathSegment(Label11.Text) + "/" + PathSegment(Entry4.Text) + "/" + PathSegment(Entry10.Text) + "/" + PathSegment(Entry6.Text) + "/" + PathSegment(Entry5.Text) + "/" + PathSegment(gender) + "/" + PathSegment(Entry11.Text) + "/" + PathSegment(Editor1.Text) + "/" + PathSegment(state) + "/" + PathSegment(city) + "/" + PathSegment(Entry8.Text) + "/" + PathSegment(Entry9.Text) + "/" + PathSegment(singleparent) + "/" + PathSegment(singleparentYes) + "/" + PathSegment(handi) + "/" + PathSegment(Entry12.Text) + "/" + PathSegment(rent) + "/" + PathSegment(Entry7.Text) + "/" + PathSegment(dateTime) + "/" + PathSegment(dist));

                    dynamic PostData = new ExpandoObject();

                    var json = "";
                    json= JsonConvert.SerializeObject(PostData);

                    var content = new HttpClient();
                    var response = await content.PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                    var responJsonText = await response.Content.ReadAsStringAsync();

                    await Navigation.RemovePopupPageAsync(loadingPage);
                    if (responJsonText == "\"Updated Successfully\"")
                    {
                        var okcanc = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                        if (okcanc.ToString() == "True")
                        {
                            this.Navigation.RemovePage(this);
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

                    var okcanc = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                    if (okcanc.ToString() == "True")
                    {
                        this.Navigation.RemovePage(this);
                    }
                }
        }



        private async void Personal_OnAppearing(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            try
            {
                var studIdUpdate = _sqLiteConnection.Get<personal25>(1);

                var datetime = Convert.ToDateTime(studIdUpdate.D_O_B);
                var dateTimeStringss = datetime.ToString("MM-dd-yyyy");

                var uri = new Uri("http://203.0.113.10/velbeno_testing1/test/" + PathSegment(Label11.Text) + "/" + PathSegment(studIdUpdate.Mother_Name) + "/" + PathSegment(studIdUpdate.Aadhar_Card) + "/" + PathSegment(studIdUpdate.Mobile_No) + "/" + PathSegment(studIdUpdate.Email_ID) + "/" + PathSegment(studIdUpdate.Gender) + "/" + PathSegment(studIdUpdate.Telephone) + "/" + PathSegment(studIdUpdate.Address) + "/" + PathSegment(studIdUpdate.State) + "/" + PathSegment(studIdUpdate.City) + "/" + PathSegment(studIdUpdate.Area) + "/" + PathSegment(studIdUpdate.Pincode) + "/" + PathSegment(studIdUpdate.If_Single_Parent) + "/" + PathSegment(studIdUpdate.If_Single_Parent_Yes) + "/" + PathSegment(studIdUpdate.Handicapped) + "/" + PathSegment(studIdUpdate.Handicapped_Yes) + "/" + PathSegment(studIdUpdate.Rented) + "/" + PathSegment(studIdUpdate.Landmark) + "/" + PathSegment(dateTimeStringss) + "/" + PathSegment(studIdUpdate.District));


                dynamic PostData = new ExpandoObject();

                var json = "";
                json = JsonConvert.SerializeObject(PostData);

                var content = new HttpClient();
                var response = await content.PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                var responJsonText = await response.Content.ReadAsStringAsync();
              

            }

            catch (Exception ex)
            {
            }

            try
            {
                var uris = new Uri("http://203.0.113.10/velbeno_testing1/GetPersonal/" + Label11.Text);

                using (var client = new HttpClient())
                {
                    var response = await client.GetStringAsync(uris);
                    var users = JsonConvert.DeserializeObject<GetPersonal[]>(response);


                    foreach (var _user in users)
                    {
                        GetPersonals.Add(_user);

                        Entry1.Text = _user.Lname;
                        Entry2.Text = _user.Fname;
                        Entry3.Text = _user.Mname;
                        Entry4.Text = _user.Mother_Name;
                        Entry5.Text = _user.emailId;
                        Entry6.Text = _user.MobNo;
                        DatePicker1.Date = Convert.ToDateTime(_user.DOB);
                        Picker4.Title = _user.gender;
                        if (Picker4.Title == null)
                        {
                            Picker4.Title = "Select Any";

                        }
                        Editor1.Text = _user.address;
                        Entry7.Text = _user.Landmark;
                        Entry8.Text = _user.area;
                        Picker1.Title = _user.state;
                        if (Picker1.Title == null)
                        {
                            Picker1.Title = "Select Any";
                        }
                        Picker2.Title = _user.DistrictName;
                        if (Picker2.Title == null)
                        {
                            Picker2.Title = "Select Any";
                        }

                        Picker3.Title = _user.city;
                        if (Picker3.Title == null)
                        {
                            Picker3.Title = "Select Any";
                        }



                        Entry9.Text = _user.pincode;
                        Picker5.Title = _user.RentedResidence;
                        if (Picker5.Title == null)
                        {
                            Picker5.Title = "Select Any";
                        }
                        Jamat.Text = _user.Jamat;
                        Picker7.Title = _user.singleparent;
                        if (Picker7.Title == null)
                        {
                            Picker7.Title = "Select Any";
                        }
                        Picker8.Title = _user.singleparent_yes;
                        if (Picker8.Title == null)
                        {
                            Picker8.Title = "Select Any";
                        }
                        Picker9.Title = _user.is_handi;
                        if (Picker9.Title == null)
                        {
                            Picker9.Title = "Select Any";
                        }
                        Entry12.Text = _user.is_handi_yes;
                        Entry10.Text = _user.AadharNo;
                        Entry11.Text = _user.telno;
                    }
                }

                _sqLiteConnection.Insert(new personal25
                {
                    
                    Last_Name = Entry1.Text,
                    First_Name = Entry2.Text,
                    Middle_Name = Entry3.Text,
                    Mother_Name = Entry4.Text,
                    Email_ID = Entry5.Text,
                    Mobile_No = Entry6.Text,
                    D_O_B = DatePicker1.Date.ToString(),
                    Gender = Picker4.Title,
                    Address = Editor1.Text,
                    Landmark = Entry7.Text,
                    Area = Entry8.Text,
                    State = Picker1.Title,
                    District = Picker2.Title,
                    City = Picker3.Title,
                    Pincode = Entry9.Text,
                    Rented = Picker5.Title,
                    Jamat = Jamat.Text,
                    If_Single_Parent = Picker7.Title,
                    If_Single_Parent_Yes = Picker8.Title,
                    Handicapped = Picker9.Title,
                    Handicapped_Yes = Entry12.Text,
                    Aadhar_Card = Entry10.Text,
                    Telephone = Entry11.Text
                });

                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception ex)
            {
                int a = 0;

                try
                {
                    var getdata = _sqLiteConnection.Get<personal25>(1);

                    Entry1.Text = getdata.Last_Name;
                    Entry2.Text = getdata.First_Name;
                    Entry3.Text = getdata.Middle_Name;
                    Entry4.Text = getdata.Mother_Name;
                    Entry5.Text = getdata.Email_ID;
                    Entry6.Text = getdata.Mobile_No;
                    DatePicker1.Date = Convert.ToDateTime(getdata.D_O_B);
                    Picker4.Title = getdata.Gender;
                    Editor1.Text = getdata.Address;
                    Entry7.Text = getdata.Landmark;
                    Entry8.Text = getdata.Area;
                    Picker1.Title = getdata.State;
                    Picker2.Title = getdata.District;
                    Picker3.Title = getdata.City;
                    Entry9.Text = getdata.Pincode;
                    Picker5.Title = getdata.Rented;
                    Jamat.Text = getdata.Jamat;
                    Picker7.Title = getdata.If_Single_Parent;
                    Picker8.Title = getdata.If_Single_Parent_Yes;
                    Picker9.Title = getdata.Handicapped;
                    Entry12.Text = getdata.Handicapped_Yes;
                    Entry10.Text = getdata.Aadhar_Card;
                    Entry11.Text = getdata.Telephone;
                    await Navigation.RemovePopupPageAsync(loadingPage);



                }
                catch (Exception iee)
                {
                    a = 1;
                }
                if (a == 1)
                {



                    await Navigation.RemovePopupPageAsync(loadingPage);
                    DisplayAlert("Error", "Something went wrong", "Ok");
                }
            }
        }


        private static string PathSegment(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }

        private bool Validate()
        {
            if (Editor1.Text != null && Editor1.Text.Contains("/"))
            {
                if (DisplayAlert("Error", "(/)is not allowed please enter(-)", "OK").ToString() == "True")
                {
                    Editor1.Focus();
                }

                Editor1.TextColor = Color.Red;
                return false;
            }
            else
            {
                Editor1.TextColor = Color.Default;
                return true;
            }
        }
        private void Editor1_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();

        }
    }
}
