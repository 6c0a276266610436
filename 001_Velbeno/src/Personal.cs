/*
 * Loads, edits and uploads a student's personal details, keeping a copy in a local SQLite table.
 * The constructor reads the student id from the local profile row and fills the state picker from
 * the server. On appearing, the page re-sends the locally stored copy to the server, then fetches
 * the server's record into the form and stores it locally. If that fetch fails, the form is filled
 * from the local copy. The save button writes the form to the local row with key 1 and sends the
 * same values as positional URL path segments in a PUT request.
 */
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
        private List<states> stateList;
        private List<District> districtList;
        private List<City> cityList;
        private string id;
        /// <summary>
        /// Opened in the constructor and shared by every handler; the code relies on rows with
        /// primary key 1 in the TrustProfile, ISCONFIRM and personal25 tables.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        public ObservableCollection<GetPersonal> GetPersonals { get; set; }
        /// <summary>
        /// These picker results are set only by ButtonUpdate_OnClicked, each as the chosen item or,
        /// if nothing was picked, the picker's Title.
        /// </summary>
        public string gender;
        public string state;
        public string city;
        public string singleparent;
        public string singleparentYes;
        public string handicapped;
        public string rent;
        public string dist;

        /// <summary>
        /// Builds the form, shows the stored student id, ensures the personal25 table exists and
        /// hides saving when the confirmation flag is set.
        /// </summary>
        public Personal()
        {
            InitializeComponent();
            // LoadState is async void, so it runs only until its first await and then the
            // constructor continues; state names arrive in the picker later.
            LoadState();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
            var trustProfile = _sqLiteConnection.Get<TrustProfile>(1);
            // The student id shown here is read back by the save and load handlers as the first
            // URL segment, so this must run before either handler.
            StudentIdLabel.Text = trustProfile.Stud_Id;
            _sqLiteConnection.CreateTable<personal25>();


            GetPersonals = new ObservableCollection<GetPersonal>();

            // A value of 1 in the ISCONFIRM row hides the save button, which leaves the form
            // viewable but not submittable from this page.
            var list=_sqLiteConnection.Get<ISCONFIRM>(1);
            if (list.value== 1)
            {
                SaveButton.IsVisible = false;
            }



        }
        /// <summary>
        /// Fetches the state list with a GET request, deserializes it as JSON and appends each
        /// StateName to the state picker. Any failure only shows an alert.
        /// </summary>
        private async void LoadState()
        {
            string responseString=null;
            try
            {
                

                var httpClient = new HttpClient { BaseAddress = new Uri("http://203.0.113.10") };

                string uri = $"/velbeno_testing1/states";

              var response = await httpClient.GetAsync(uri);
              
              responseString = response.Content.ReadAsStringAsync().Result;

               stateList = JsonConvert.DeserializeObject<List<states>>(responseString);
                foreach (var per in stateList)
                {
                    // The picker holds plain names only, so a chosen state is later sent by its
                    // name, not by any id.
                    StatePicker.Items.Add(per.StateName);
                    

                }

            }
            catch (Exception ex)
            {
                DisplayAlert("Notification", "Error while Fatching", "OK");
            }
        }
        /// <summary>
        /// Saves the form. It first writes it to local row 1, then PUTs the values to the server,
        /// with a loading popup shown while it runs.
        /// </summary>
        private async void ButtonUpdate_OnClicked(object sender, EventArgs e)
        {
                // A "/" in the address is not allowed (Validate); the escaped path would carry it, so refuse it here.
                if (AddressEntry.Text != null && AddressEntry.Text.Contains("/"))
                {
                    DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                    return;
                }

                // Shown only after the address check, so the early return above leaves no popup to
                // remove.
                LoadingPopupPage loadingPage = new LoadingPopupPage();
                await Navigation.PushPopupAsync(loadingPage);

                //validation
                var typedMotherName = MotherNameEntry.Text;

                // Blank fields are written back into the entries as the text "NULL" (the pincode
                // as "0"). The upload and the local row both read the entries, and no URL segment
                // is left empty, which would put two slashes side by side in the path.
                if (typedMotherName == "" || typedMotherName == null)
                {
                    MotherNameEntry.Text = "NULL";
                }
                var typedAadharCard = AadharCardEntry.Text;

                if (typedAadharCard == "" || typedAadharCard == null)
                {
                    AadharCardEntry.Text = "NULL";
                }
                var typedMobileNo = MobileNoEntry.Text;

                if (typedMobileNo == "" || typedMobileNo == null)
                {
                    MobileNoEntry.Text = "NULL";
                }
                var typedEmail = EmailEntry.Text;

                if (typedEmail == "" || typedEmail == null)
                {
                    EmailEntry.Text = "NULL";
                }

                // SelectedIndex is -1 when the user made no choice; the Title then holds the value
                // loaded on appearing. Example: server gender "Female" sets Title to "Female", and
                // with no pick that is sent again.
                gender = GenderPicker.SelectedIndex == -1 ? GenderPicker.Title : GenderPicker.Items[GenderPicker.SelectedIndex];
                var typedTelephone = TelephoneEntry.Text;

                if (typedTelephone == "" || typedTelephone == null)
                {
                    TelephoneEntry.Text = "NULL";
                }
                var typedAddress = AddressEntry.Text;

                if (typedAddress == "" || typedAddress == null)
                {
                    AddressEntry.Text = "NULL";
                }
                state = StatePicker.SelectedIndex == -1 ? StatePicker.Title : StatePicker.Items[StatePicker.SelectedIndex];
                city = CityPicker.SelectedIndex == -1 ? CityPicker.Title : CityPicker.Items[CityPicker.SelectedIndex];

                var typedArea = AreaEntry.Text;

                if (typedArea == "" || typedArea == null)
                {
                    AreaEntry.Text = "NULL";
                }
                var typedPincode = PincodeEntry.Text;

                if (typedPincode == "" || typedPincode == null)
                {
                    PincodeEntry.Text = "0";
                }

                singleparent = SingleParentPicker.SelectedIndex == -1 ? SingleParentPicker.Title : SingleParentPicker.Items[SingleParentPicker.SelectedIndex];
                singleparentYes =
                    SingleParentReasonPicker.SelectedIndex == -1 ? SingleParentReasonPicker.Title : SingleParentReasonPicker.Items[SingleParentReasonPicker.SelectedIndex];

                handicapped = HandicappedPicker.SelectedIndex == -1 ? HandicappedPicker.Title : HandicappedPicker.Items[HandicappedPicker.SelectedIndex];
                var typedHandicapDetail = HandicapDetailEntry.Text;

                if (typedHandicapDetail == "" || typedHandicapDetail == null)
                {
                    HandicapDetailEntry.Text = "NULL";
                }
                rent = RentedResidencePicker.SelectedIndex == -1 ? RentedResidencePicker.Title : RentedResidencePicker.Items[RentedResidencePicker.SelectedIndex];
                var typedLandmark = LandmarkEntry.Text;

                if (typedLandmark == "" || typedLandmark == null)
                {
                    LandmarkEntry.Text = "NULL";
                }
                // The server receives the date as MM-dd-yyyy, e.g. 5 March 2004 gives
                // "03-05-2004". The local row below stores Date.ToString() in the default format
                // instead.
                var date = BirthDatePicker.Date;
                var birthDateText = date.ToString("MM-dd-yyyy");


                dist = DistrictPicker.SelectedIndex == -1 ? DistrictPicker.Title : DistrictPicker.Items[DistrictPicker.SelectedIndex];


                // Overwrites local row 1, which Personal_OnAppearing re-sends and uses as its
                // offline fallback. Last, first and middle names and Jamat are kept only here, not
                // in the upload.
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
                    Handicapped = handicapped,
                    Handicapped_Yes = HandicapDetailEntry.Text,
                    Aadhar_Card = AadharCardEntry.Text,
                    Telephone = TelephoneEntry.Text
                });


                try
                {
                    // Twenty values after "test/" are matched by position, so this order must stay
                    // the same as in Personal_OnAppearing. Each value is percent-escaped by
                    // PathSegment.
                    var uri = new Uri("http://203.0.113.10/velbeno_testing1/test/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(MotherNameEntry.Text) + "/" + PathSegment(AadharCardEntry.Text) + "/" + PathSegment(MobileNoEntry.Text) + "/" + PathSegment(EmailEntry.Text) + "/" + PathSegment(gender) + "/" + PathSegment(TelephoneEntry.Text) + "/" + PathSegment(AddressEntry.Text) + "/" + PathSegment(state) + "/" + PathSegment(city) + "/" + PathSegment(AreaEntry.Text) + "/" + PathSegment(PincodeEntry.Text) + "/" + PathSegment(singleparent) + "/" + PathSegment(singleparentYes) + "/" + PathSegment(handicapped) + "/" + PathSegment(HandicapDetailEntry.Text) + "/" + PathSegment(rent) + "/" + PathSegment(LandmarkEntry.Text) + "/" + PathSegment(birthDateText) + "/" + PathSegment(dist));

                    // An empty ExpandoObject serializes to "{}", so the request body carries
                    // nothing; all data travels in the path.
                    dynamic PostData = new ExpandoObject();

                    var json = "";
                    json= JsonConvert.SerializeObject(PostData);

                    var content = new HttpClient();
                    var response = await content.PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                    var replyText = await response.Content.ReadAsStringAsync();

                    await Navigation.RemovePopupPageAsync(loadingPage);
                    // The reply body is a JSON-encoded string, so the surrounding quote marks are
                    // part of the text compared.
                    if (replyText == "\"Updated Successfully\"")
                    {
                        var accepted = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                        if (accepted)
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
                    // The popup is removed here as well, since the exception may come before the
                    // removal inside the try block.
                    await Navigation.RemovePopupPageAsync(loadingPage);

                    var accepted = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                    if (accepted)
                    {
                        this.Navigation.RemovePage(this);
                    }
                }
        }



        /// <summary>
        /// Runs on every appearance. It first re-sends local row 1 to the server, then loads the
        /// server record into the form and stores it locally. If the load fails, it falls back to
        /// local row 1, and shows an error only if that fails too.
        /// </summary>
        private async void Personal_OnAppearing(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            try
            {
                var storedPersonal = _sqLiteConnection.Get<personal25>(1);

                // The stored date string is parsed back and reformatted to MM-dd-yyyy, so the
                // upload uses the same format as ButtonUpdate_OnClicked.
                var storedBirthDate = Convert.ToDateTime(storedPersonal.D_O_B);
                var storedBirthDateText = storedBirthDate.ToString("MM-dd-yyyy");

                // Same twenty-segment layout as the save handler, but filled from the local row,
                // so values saved earlier are sent again.
                var uri = new Uri("http://203.0.113.10/velbeno_testing1/test/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(storedPersonal.Mother_Name) + "/" + PathSegment(storedPersonal.Aadhar_Card) + "/" + PathSegment(storedPersonal.Mobile_No) + "/" + PathSegment(storedPersonal.Email_ID) + "/" + PathSegment(storedPersonal.Gender) + "/" + PathSegment(storedPersonal.Telephone) + "/" + PathSegment(storedPersonal.Address) + "/" + PathSegment(storedPersonal.State) + "/" + PathSegment(storedPersonal.City) + "/" + PathSegment(storedPersonal.Area) + "/" + PathSegment(storedPersonal.Pincode) + "/" + PathSegment(storedPersonal.If_Single_Parent) + "/" + PathSegment(storedPersonal.If_Single_Parent_Yes) + "/" + PathSegment(storedPersonal.Handicapped) + "/" + PathSegment(storedPersonal.Handicapped_Yes) + "/" + PathSegment(storedPersonal.Rented) + "/" + PathSegment(storedPersonal.Landmark) + "/" + PathSegment(storedBirthDateText) + "/" + PathSegment(storedPersonal.District));


                dynamic PostData = new ExpandoObject();

                var json = "";
                json = JsonConvert.SerializeObject(PostData);

                var content = new HttpClient();
                // The reply is not checked, and any exception is swallowed, so the server fetch
                // below runs whatever happens here.
                var response = await content.PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                var replyText = await response.Content.ReadAsStringAsync();
              

            }

            catch (Exception ex)
            {
            }

            try
            {
                // The student id is appended without PathSegment escaping, unlike the PUT
                // requests.
                var personalUri = new Uri("http://203.0.113.10/velbeno_testing1/GetPersonal/" + StudentIdLabel.Text);

                using (var client = new HttpClient())
                {
                    var response = await client.GetStringAsync(personalUri);
                    var users = JsonConvert.DeserializeObject<GetPersonal[]>(response);


                    // The response is an array. Each record is added to GetPersonals and
                    // overwrites the form fields, so with several records the last one's values
                    // remain.
                    foreach (var personalRecord in users)
                    {
                        GetPersonals.Add(personalRecord);

                        LastNameEntry.Text = personalRecord.Lname;
                        FirstNameEntry.Text = personalRecord.Fname;
                        MiddleNameEntry.Text = personalRecord.Mname;
                        MotherNameEntry.Text = personalRecord.Mother_Name;
                        EmailEntry.Text = personalRecord.emailId;
                        MobileNoEntry.Text = personalRecord.MobNo;
                        BirthDatePicker.Date = Convert.ToDateTime(personalRecord.DOB);
                        // Server values go into picker Titles, not selections, so an unchanged
                        // picker sends them back on save. A null value becomes "Select Any", which
                        // would then be sent as-is.
                        GenderPicker.Title = personalRecord.gender;
                        if (GenderPicker.Title == null)
                        {
                            GenderPicker.Title = "Select Any";

                        }
                        AddressEntry.Text = personalRecord.address;
                        LandmarkEntry.Text = personalRecord.Landmark;
                        AreaEntry.Text = personalRecord.area;
                        StatePicker.Title = personalRecord.state;
                        if (StatePicker.Title == null)
                        {
                            StatePicker.Title = "Select Any";
                        }
                        DistrictPicker.Title = personalRecord.DistrictName;
                        if (DistrictPicker.Title == null)
                        {
                            DistrictPicker.Title = "Select Any";
                        }

                        CityPicker.Title = personalRecord.city;
                        if (CityPicker.Title == null)
                        {
                            CityPicker.Title = "Select Any";
                        }



                        PincodeEntry.Text = personalRecord.pincode;
                        RentedResidencePicker.Title = personalRecord.RentedResidence;
                        if (RentedResidencePicker.Title == null)
                        {
                            RentedResidencePicker.Title = "Select Any";
                        }
                        Jamat.Text = personalRecord.Jamat;
                        SingleParentPicker.Title = personalRecord.singleparent;
                        if (SingleParentPicker.Title == null)
                        {
                            SingleParentPicker.Title = "Select Any";
                        }
                        SingleParentReasonPicker.Title = personalRecord.singleparent_yes;
                        if (SingleParentReasonPicker.Title == null)
                        {
                            SingleParentReasonPicker.Title = "Select Any";
                        }
                        HandicappedPicker.Title = personalRecord.is_handi;
                        if (HandicappedPicker.Title == null)
                        {
                            HandicappedPicker.Title = "Select Any";
                        }
                        HandicapDetailEntry.Text = personalRecord.is_handi_yes;
                        AadharCardEntry.Text = personalRecord.AadharNo;
                        TelephoneEntry.Text = personalRecord.telno;
                    }
                }

                // No ID is set, so this inserts a row from the form as just loaded; save and
                // fallback both read and write the row with key 1.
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

                // The popup is removed only on success here; every failure path below removes it
                // on its own.
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception ex)
            {
                // Set to 1 when the local fallback also fails, so the error alert appears only
                // when neither source filled the form.
                int storedCopyFailed = 0;

                try
                {
                    // Fallback when the server fetch or local insert failed: the form is filled
                    // from local row 1, with pickers again taking stored values as Titles.
                    var storedPersonal = _sqLiteConnection.Get<personal25>(1);

                    LastNameEntry.Text = storedPersonal.Last_Name;
                    FirstNameEntry.Text = storedPersonal.First_Name;
                    MiddleNameEntry.Text = storedPersonal.Middle_Name;
                    MotherNameEntry.Text = storedPersonal.Mother_Name;
                    EmailEntry.Text = storedPersonal.Email_ID;
                    MobileNoEntry.Text = storedPersonal.Mobile_No;
                    BirthDatePicker.Date = Convert.ToDateTime(storedPersonal.D_O_B);
                    GenderPicker.Title = storedPersonal.Gender;
                    AddressEntry.Text = storedPersonal.Address;
                    LandmarkEntry.Text = storedPersonal.Landmark;
                    AreaEntry.Text = storedPersonal.Area;
                    StatePicker.Title = storedPersonal.State;
                    DistrictPicker.Title = storedPersonal.District;
                    CityPicker.Title = storedPersonal.City;
                    PincodeEntry.Text = storedPersonal.Pincode;
                    RentedResidencePicker.Title = storedPersonal.Rented;
                    Jamat.Text = storedPersonal.Jamat;
                    SingleParentPicker.Title = storedPersonal.If_Single_Parent;
                    SingleParentReasonPicker.Title = storedPersonal.If_Single_Parent_Yes;
                    HandicappedPicker.Title = storedPersonal.Handicapped;
                    HandicapDetailEntry.Text = storedPersonal.Handicapped_Yes;
                    AadharCardEntry.Text = storedPersonal.Aadhar_Card;
                    TelephoneEntry.Text = storedPersonal.Telephone;
                    await Navigation.RemovePopupPageAsync(loadingPage);



                }
                catch (Exception iee)
                {
                    storedCopyFailed = 1;
                }
                // The popup is removed here because the inner try threw before reaching its own
                // removal.
                if (storedCopyFailed == 1)
                {



                    await Navigation.RemovePopupPageAsync(loadingPage);
                    DisplayAlert("Error", "Something went wrong", "Ok");
                }
            }
        }


        /// <summary>
        /// Turns any value into an escaped URL path segment, with null becoming empty.
        /// EscapeDataString escapes reserved characters, e.g. "12 Main St" becomes "12%20Main%20St"
        /// and "a/b" becomes "a%2Fb".
        /// </summary>
        private static string PathSegment(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }

        /// <summary>
        /// Returns false and colours the address red when it contains "/", or restores the default
        /// colour and returns true otherwise.
        /// </summary>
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
        /// <summary>
        /// Runs the check on every keystroke only to update the colour and alert; the result is
        /// ignored, and saving repeats the "/" test on its own.
        /// </summary>
        private void AddressEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();

        }
    }
}
