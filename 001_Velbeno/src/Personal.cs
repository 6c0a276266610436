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
            StudentIdLabel.Text = s.Stud_Id;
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
                    StatePicker.Items.Add(per.StateName);
                    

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
                if (AddressEntry.Text != null && AddressEntry.Text.Contains("/"))
                {
                    DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                    return;
                }

                LoadingPopupPage loadingPage = new LoadingPopupPage();
                await Navigation.PushPopupAsync(loadingPage);

                //validation
                var validentry4 = MotherNameEntry.Text;

                if (validentry4 == "" || validentry4 == null)
                {
                    MotherNameEntry.Text = "NULL";
                }
                var validentry10 = AadharCardEntry.Text;

                if (validentry10 == "" || validentry10 == null)
                {
                    AadharCardEntry.Text = "NULL";
                }
                var validentry6 = MobileNoEntry.Text;

                if (validentry6 == "" || validentry6 == null)
                {
                    MobileNoEntry.Text = "NULL";
                }
                var validentry5 = EmailEntry.Text;

                if (validentry5 == "" || validentry5 == null)
                {
                    EmailEntry.Text = "NULL";
                }

                gender = GenderPicker.SelectedIndex == -1 ? GenderPicker.Title : GenderPicker.Items[GenderPicker.SelectedIndex];
                var validentry11 = TelephoneEntry.Text;

                if (validentry11 == "" || validentry11 == null)
                {
                    TelephoneEntry.Text = "NULL";
                }
                var validentry1 = AddressEntry.Text;

                if (validentry1 == "" || validentry1 == null)
                {
                    AddressEntry.Text = "NULL";
                }
                state = StatePicker.SelectedIndex == -1 ? StatePicker.Title : StatePicker.Items[StatePicker.SelectedIndex];
                city = CityPicker.SelectedIndex == -1 ? CityPicker.Title : CityPicker.Items[CityPicker.SelectedIndex];

                var validentry8 = AreaEntry.Text;

                if (validentry8 == "" || validentry8 == null)
                {
                    AreaEntry.Text = "NULL";
                }
                var validentry9 = PincodeEntry.Text;

                if (validentry9 == "" || validentry9 == null)
                {
                    PincodeEntry.Text = "0";
                }

                singleparent = SingleParentPicker.SelectedIndex == -1 ? SingleParentPicker.Title : SingleParentPicker.Items[SingleParentPicker.SelectedIndex];
                singleparentYes =
                    SingleParentReasonPicker.SelectedIndex == -1 ? SingleParentReasonPicker.Title : SingleParentReasonPicker.Items[SingleParentReasonPicker.SelectedIndex];

                handi = HandicappedPicker.SelectedIndex == -1 ? HandicappedPicker.Title : HandicappedPicker.Items[HandicappedPicker.SelectedIndex];
                var validentry12 = HandicapDetailEntry.Text;

                if (validentry12 == "" || validentry12 == null)
                {
                    HandicapDetailEntry.Text = "NULL";
                }
                rent = RentedResidencePicker.SelectedIndex == -1 ? RentedResidencePicker.Title : RentedResidencePicker.Items[RentedResidencePicker.SelectedIndex];
                var validentry7 = LandmarkEntry.Text;

                if (validentry7 == "" || validentry7 == null)
                {
                    LandmarkEntry.Text = "NULL";
                }
                var date = BirthDatePicker.Date;
                var dateTime = date.ToString("MM-dd-yyyy");


                dist = DistrictPicker.SelectedIndex == -1 ? DistrictPicker.Title : DistrictPicker.Items[DistrictPicker.SelectedIndex];


                _sqLiteConnection.Update(new personal25
                {
                    ID = 1,
                    Last_Name = LastNameEntry.Text,
                    First_Name = FirstNameEntry.Text,
                    Middle_Name = MiddleNameEntry.Text,
                    Mother_Name = MotherNameEntry.Text,
                    Email_ID = EmailEntry.Text,
                    Mobile_No = MobileNoEntry.Text,
                    D_O_B = BirthDatePicker.Date.ToString(),
                    Gender = gender,
                    Address = AddressEntry.Text,
                    Landmark = LandmarkEntry.Text,
                    Area = AreaEntry.Text,
                    State = state,
                    District = dist,
                    City = city,
                    Pincode = PincodeEntry.Text,
                    Rented = rent,
                    Jamat = Jamat.Text,
                    If_Single_Parent = singleparent,
                    If_Single_Parent_Yes = singleparentYes,
                    Handicapped = handi,
                    Handicapped_Yes = HandicapDetailEntry.Text,
                    Aadhar_Card = AadharCardEntry.Text,
                    Telephone = TelephoneEntry.Text
                });


                try
                {
                    var uri = new Uri("http://203.0.113.10/velbeno_testing1/test/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(MotherNameEntry.Text) + "/" + PathSegment(AadharCardEntry.Text) + "/" + PathSegment(MobileNoEntry.Text) + "/" + PathSegment(EmailEntry.Text) + "/" + PathSegment(gender) + "/" + PathSegment(TelephoneEntry.Text) + "/" + PathSegment(AddressEntry.Text) + "/" + PathSegment(state) + "/" + PathSegment(city) + "/" + PathSegment(AreaEntry.Text) + "/" + PathSegment(PincodeEntry.Text) + "/" + PathSegment(singleparent) + "/" + PathSegment(singleparentYes) + "/" + PathSegment(handi) + "/" + PathSegment(HandicapDetailEntry.Text) + "/" + PathSegment(rent) + "/" + PathSegment(LandmarkEntry.Text) + "/" + PathSegment(dateTime) + "/" + PathSegment(dist));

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

                var uri = new Uri("http://203.0.113.10/velbeno_testing1/test/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(studIdUpdate.Mother_Name) + "/" + PathSegment(studIdUpdate.Aadhar_Card) + "/" + PathSegment(studIdUpdate.Mobile_No) + "/" + PathSegment(studIdUpdate.Email_ID) + "/" + PathSegment(studIdUpdate.Gender) + "/" + PathSegment(studIdUpdate.Telephone) + "/" + PathSegment(studIdUpdate.Address) + "/" + PathSegment(studIdUpdate.State) + "/" + PathSegment(studIdUpdate.City) + "/" + PathSegment(studIdUpdate.Area) + "/" + PathSegment(studIdUpdate.Pincode) + "/" + PathSegment(studIdUpdate.If_Single_Parent) + "/" + PathSegment(studIdUpdate.If_Single_Parent_Yes) + "/" + PathSegment(studIdUpdate.Handicapped) + "/" + PathSegment(studIdUpdate.Handicapped_Yes) + "/" + PathSegment(studIdUpdate.Rented) + "/" + PathSegment(studIdUpdate.Landmark) + "/" + PathSegment(dateTimeStringss) + "/" + PathSegment(studIdUpdate.District));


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
                var uris = new Uri("http://203.0.113.10/velbeno_testing1/GetPersonal/" + StudentIdLabel.Text);

                using (var client = new HttpClient())
                {
                    var response = await client.GetStringAsync(uris);
                    var users = JsonConvert.DeserializeObject<GetPersonal[]>(response);


                    foreach (var _user in users)
                    {
                        GetPersonals.Add(_user);

                        LastNameEntry.Text = _user.Lname;
                        FirstNameEntry.Text = _user.Fname;
                        MiddleNameEntry.Text = _user.Mname;
                        MotherNameEntry.Text = _user.Mother_Name;
                        EmailEntry.Text = _user.emailId;
                        MobileNoEntry.Text = _user.MobNo;
                        BirthDatePicker.Date = Convert.ToDateTime(_user.DOB);
                        GenderPicker.Title = _user.gender;
                        if (GenderPicker.Title == null)
                        {
                            GenderPicker.Title = "Select Any";

                        }
                        AddressEntry.Text = _user.address;
                        LandmarkEntry.Text = _user.Landmark;
                        AreaEntry.Text = _user.area;
                        StatePicker.Title = _user.state;
                        if (StatePicker.Title == null)
                        {
                            StatePicker.Title = "Select Any";
                        }
                        DistrictPicker.Title = _user.DistrictName;
                        if (DistrictPicker.Title == null)
                        {
                            DistrictPicker.Title = "Select Any";
                        }

                        CityPicker.Title = _user.city;
                        if (CityPicker.Title == null)
                        {
                            CityPicker.Title = "Select Any";
                        }



                        PincodeEntry.Text = _user.pincode;
                        RentedResidencePicker.Title = _user.RentedResidence;
                        if (RentedResidencePicker.Title == null)
                        {
                            RentedResidencePicker.Title = "Select Any";
                        }
                        Jamat.Text = _user.Jamat;
                        SingleParentPicker.Title = _user.singleparent;
                        if (SingleParentPicker.Title == null)
                        {
                            SingleParentPicker.Title = "Select Any";
                        }
                        SingleParentReasonPicker.Title = _user.singleparent_yes;
                        if (SingleParentReasonPicker.Title == null)
                        {
                            SingleParentReasonPicker.Title = "Select Any";
                        }
                        HandicappedPicker.Title = _user.is_handi;
                        if (HandicappedPicker.Title == null)
                        {
                            HandicappedPicker.Title = "Select Any";
                        }
                        HandicapDetailEntry.Text = _user.is_handi_yes;
                        AadharCardEntry.Text = _user.AadharNo;
                        TelephoneEntry.Text = _user.telno;
                    }
                }

                _sqLiteConnection.Insert(new personal25
                {
                    
                    Last_Name = LastNameEntry.Text,
                    First_Name = FirstNameEntry.Text,
                    Middle_Name = MiddleNameEntry.Text,
                    Mother_Name = MotherNameEntry.Text,
                    Email_ID = EmailEntry.Text,
                    Mobile_No = MobileNoEntry.Text,
                    D_O_B = BirthDatePicker.Date.ToString(),
                    Gender = GenderPicker.Title,
                    Address = AddressEntry.Text,
                    Landmark = LandmarkEntry.Text,
                    Area = AreaEntry.Text,
                    State = StatePicker.Title,
                    District = DistrictPicker.Title,
                    City = CityPicker.Title,
                    Pincode = PincodeEntry.Text,
                    Rented = RentedResidencePicker.Title,
                    Jamat = Jamat.Text,
                    If_Single_Parent = SingleParentPicker.Title,
                    If_Single_Parent_Yes = SingleParentReasonPicker.Title,
                    Handicapped = HandicappedPicker.Title,
                    Handicapped_Yes = HandicapDetailEntry.Text,
                    Aadhar_Card = AadharCardEntry.Text,
                    Telephone = TelephoneEntry.Text
                });

                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception ex)
            {
                int a = 0;

                try
                {
                    var getdata = _sqLiteConnection.Get<personal25>(1);

                    LastNameEntry.Text = getdata.Last_Name;
                    FirstNameEntry.Text = getdata.First_Name;
                    MiddleNameEntry.Text = getdata.Middle_Name;
                    MotherNameEntry.Text = getdata.Mother_Name;
                    EmailEntry.Text = getdata.Email_ID;
                    MobileNoEntry.Text = getdata.Mobile_No;
                    BirthDatePicker.Date = Convert.ToDateTime(getdata.D_O_B);
                    GenderPicker.Title = getdata.Gender;
                    AddressEntry.Text = getdata.Address;
                    LandmarkEntry.Text = getdata.Landmark;
                    AreaEntry.Text = getdata.Area;
                    StatePicker.Title = getdata.State;
                    DistrictPicker.Title = getdata.District;
                    CityPicker.Title = getdata.City;
                    PincodeEntry.Text = getdata.Pincode;
                    RentedResidencePicker.Title = getdata.Rented;
                    Jamat.Text = getdata.Jamat;
                    SingleParentPicker.Title = getdata.If_Single_Parent;
                    SingleParentReasonPicker.Title = getdata.If_Single_Parent_Yes;
                    HandicappedPicker.Title = getdata.Handicapped;
                    HandicapDetailEntry.Text = getdata.Handicapped_Yes;
                    AadharCardEntry.Text = getdata.Aadhar_Card;
                    TelephoneEntry.Text = getdata.Telephone;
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
            if (AddressEntry.Text != null && AddressEntry.Text.Contains("/"))
            {
                if (DisplayAlert("Error", "(/)is not allowed please enter(-)", "OK").ToString() == "True")
                {
                    AddressEntry.Focus();
                }

                AddressEntry.TextColor = Color.Red;
                return false;
            }
            else
            {
                AddressEntry.TextColor = Color.Default;
                return true;
            }
        }
        private void AddressEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();

        }
    }
}
