using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using XamarinForms.SQLite;

namespace Velbeno.Mediclaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediclaimInfoMed : TabbedPage
    {
        private readonly SQLiteConnection _sqLiteConnection;
        public string p1, p2;

        public ObservableCollection<medcliam> ScStds { get; set; }

        public MediclaimInfoMed()
        {
            InitializeComponent();

            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            ScStds = new ObservableCollection<medcliam>();
            var info = "MEDmediclaim";

            if (!_sqLiteConnection.GetTableInfo(info).Any())
            {
                _sqLiteConnection.CreateTable<MEDmediclaim>();

            }
        }

        private static string PathSegment(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            var dataON = _sqLiteConnection.Get<SqlMediclaim>(1);

            var mediclaim8 = Name_Of_Patient.Text;
            if (mediclaim8 == "" || mediclaim8 == null)
            {
                Name_Of_Patient.Text = "NULL";
            }

            var mediclaim9 = Age_of_patient.Text;
            if (mediclaim9 == "" || mediclaim9 == null)
            {
                Age_of_patient.Text = "NULL";
            }

            var mediclaim6 = Doctor_Name.Text;
            if (mediclaim6 == "" || mediclaim6 == null)
            {
                Doctor_Name.Text = "NULL";
            }

            var mediclaim7 = Hospital_Name.Text;
            if (mediclaim7 == "" || mediclaim7 == null)
            {
                Hospital_Name.Text = "NULL";
            }

            var mediclaim5 = Telephone_No.Text;
            if (mediclaim5 == "" || mediclaim5 == null)
            {
                Telephone_No.Text = "NULL";
            }

            var mediclaim4 = Mobile_No.Text;
            if (mediclaim4 == "" || mediclaim4 == null)
            {
                Mobile_No.Text = "NULL";
            }

            var mediclaim3 = Fax_No.Text;
            if (mediclaim3 == "" || mediclaim3 == null)
            {
                Fax_No.Text = "NULL";
            }

            var mediclaim2 = Email_ID.Text;
            if (mediclaim2 == "" || mediclaim2 == null)
            {
                Email_ID.Text = "NULL";
            }

            var mediclaim1 = Address.Text;
            if (mediclaim1 == "" || mediclaim1 == null)
            {
                Address.Text = "NULL";
            }

            var mediclaim = Disease.Text;
            if (mediclaim == "" || mediclaim == null)
            {
                Disease.Text = "NULL";
            }
            var mediclaim21 = OrgHelpEntry.Text;
            if (mediclaim21 == "" || mediclaim21 == null)
            {
                OrgHelpEntry.Text = "NULL";
            }


            var mediclaim20 = HelpReceivedEntry.Text;
            if (mediclaim20 == "" || mediclaim20 == null)
            {
                HelpReceivedEntry.Text = "NULL";
            }

            if (OrgHelpPicker.SelectedIndex == -1)
            {
                p1 = "select any";
            }
            else
            {
                p1 = OrgHelpPicker.Items[OrgHelpPicker.SelectedIndex];

            }
            if (HelpReceivedPicker.SelectedIndex == -1)
            {
                p2 = "select any";
            }
            else
            {
                p2 = HelpReceivedPicker.Items[HelpReceivedPicker.SelectedIndex];

            }

            try
            {
                var uri =
                    new Uri("http://203.0.113.10/Mediclaim_Api/Mediclaim/" +
                            PathSegment(Doctor_Name.Text.Trim()) + "/" + PathSegment(Hospital_Name.Text.Trim()) + "/" + PathSegment(Telephone_No.Text.Trim())
                            + "/" + PathSegment(Mobile_No.Text.Trim())
                            + "/" + PathSegment(Fax_No.Text.Trim()) + "/" + PathSegment(Email_ID.Text.Trim()) + "/" + PathSegment(Address.Text.Trim()) + "/" +
                            PathSegment(Disease.Text.Trim()) + "/" + dataON.ID_Increment + "/" + PathSegment(Name_Of_Patient.Text.Trim()) + "/" +
                            PathSegment(Age_of_patient.Text.Trim()) + "/" + PathSegment(OrgHelpEntry.Text.Trim()) + "/" + PathSegment(HelpReceivedEntry.Text.Trim()) +
                            "/" + PathSegment(p1) + "/" + PathSegment(p2));
                dynamic placeObject = new ExpandoObject();

                string json = JsonConvert.SerializeObject(placeObject);

                var client = new System.Net.Http.HttpClient();
                var response = await client.PostAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));


                var responJsonText = await response.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(loadingPage);

                if (responJsonText == "\"Updated Successfully\"")
                {
                    _sqLiteConnection.Insert(new MEDmediclaim
                    {
                        DoctorName = Doctor_Name.Text,
                        Disease_Name = Disease.Text,
                        Address = Address.Text,
                        EmailID = Email_ID.Text,
                        flag = 1,
                        FaxNo = Fax_No.Text,
                        helpORG = p1,
                        helpRECV = p2,
                        HelpYes = HelpReceivedEntry.Text,
                        IsHelp = OrgHelpEntry.Text,
                        HospitalName = Hospital_Name.Text,
                        PatientAge = Age_of_patient.Text,
                        PatientName = Name_Of_Patient.Text,
                        TelephoneNo = Telephone_No.Text,
                        MobileNo = Mobile_No.Text,
                        StudID = dataON.ID_Increment,
                    });

                    var result = await DisplayAlert("Notification", responJsonText, "OK", "CANCEL");

                    if (result.ToString() == "True")
                    {
                        Navigation.RemovePage(this);
                        return;
                    }

                }
                else
                {
                    await DisplayAlert("Notification", "please fill all the fields AND check your Internet", "ok");
                }
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                _sqLiteConnection.Insert(new MEDmediclaim
                {
                    DoctorName = Doctor_Name.Text,
                    Disease_Name = Disease.Text,
                    Address = Address.Text,
                    EmailID = Email_ID.Text,
                    flag = 0,
                    FaxNo = Fax_No.Text,
                    helpORG = p1,
                    helpRECV = p2,
                    HelpYes = HelpReceivedEntry.Text,
                    IsHelp = OrgHelpEntry.Text,
                    HospitalName = Hospital_Name.Text,
                    PatientAge = Age_of_patient.Text,
                    PatientName = Name_Of_Patient.Text,
                    TelephoneNo = Telephone_No.Text,
                    MobileNo = Mobile_No.Text,
                    StudID = dataON.ID_Increment,

                });

                var result = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                if (result.ToString() == "True")
                {
                    Navigation.RemovePage(this);
                }
            }

        }

        private async void MediclaimInfoMed_OnAppearing(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);


            SaveButton.IsEnabled = true;
            Doctor_Name.IsEnabled = true;
            Disease.IsEnabled = true;
            Address.IsEnabled = true;
            Email_ID.IsEnabled = true;
            Fax_No.IsEnabled = true;
            OrgHelpPicker.IsEnabled = true;
            HelpReceivedPicker.IsEnabled = true;
            HelpReceivedEntry.IsEnabled = true;
            OrgHelpEntry.IsEnabled = true;
            Hospital_Name.IsEnabled = true;
            Age_of_patient.IsEnabled = true;
            Name_Of_Patient.IsEnabled = true;
            Telephone_No.IsEnabled = true;
            Mobile_No.IsEnabled = true;
            var dataON = _sqLiteConnection.Get<SqlMediclaim>(1);
            try
            {
                var listOff = _sqLiteConnection.Table<MEDmediclaim>().ToList();
                var count = listOff.Count();
                for (var i = 0; i <= count; i++)
                {
                    var id = i;
                    id = id + 1;
                    var dataOFF = _sqLiteConnection.Get<MEDmediclaim>(id);
                    if (dataOFF.flag == 0)
                    {

                        var uri = new Uri(
                            "http://203.0.113.10/Mediclaim_Api/Mediclaim/" + PathSegment(dataOFF.DoctorName) +
                            "/" + PathSegment(dataOFF.HospitalName) + "/" +
                            PathSegment(dataOFF.TelephoneNo) + "/" + PathSegment(dataOFF.MobileNo) + "/" + PathSegment(dataOFF.FaxNo) + "/" + PathSegment(dataOFF.EmailID) +
                            "/" + PathSegment(dataOFF.Address) + "/" + PathSegment(dataOFF.Disease_Name) + "/" + dataON.ID_Increment + "/" +
                            PathSegment(dataOFF.PatientName) + "/" + PathSegment(dataOFF.PatientAge) + "/" + PathSegment(dataOFF.IsHelp) + "/" +
                            PathSegment(dataOFF.HelpYes) + "/" + PathSegment(dataOFF.helpORG) + "/" + PathSegment(dataOFF.helpRECV));
                        dynamic placeObject = new ExpandoObject();

                        string json = JsonConvert.SerializeObject(placeObject);

                        var client = new System.Net.Http.HttpClient();
                        var response = await client.PostAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));


                        var responJsonText = await response.Content.ReadAsStringAsync();

                        if (responJsonText == "\"Updated Successfully\"")
                        {
                            dataOFF.flag = 1;
                            _sqLiteConnection.Update(dataOFF);
                        }


                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {



                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GETmediclaim/" + dataON.ID_Increment);
                using (var client = new System.Net.Http.HttpClient())
                {
                    var responJsonText = await client.GetStringAsync(uri);
                    var response = JsonConvert.DeserializeObject<medcliam[]>(responJsonText);

                    ScStds.Clear();
                    foreach (var std in response)
                    {
                        ScStds.Add(std);
                    }

                    ClaimList.ItemsSource = ScStds;

                    var count = 0;
                    try
                    {
                        var unsynced = _sqLiteConnection.Table<MEDmediclaim>().Where(x => x.flag == 0).ToList();
                        _sqLiteConnection.DropTable<MEDmediclaim>();
                        _sqLiteConnection.CreateTable<MEDmediclaim>();
                        var count1 = ScStds.Count();
                        for (var i = 0; i < count1; i++)
                        {

                            var sc = ScStds.ElementAt(i);


                            _sqLiteConnection.Insert(new MEDmediclaim
                            {
                                flag = 1, //Check Where Data load from internet then 1 for flag
                                DoctorName = sc.DoctorName,
                                Disease_Name = sc.Disease_Name,
                                Address = sc.Address,
                                EmailID = sc.EmailID,
                                FaxNo = sc.FaxNo,
                                helpORG = sc.helpORG,
                                helpRECV = sc.helpRECV,
                                HelpYes = sc.HelpYes,
                                IsHelp = sc.IsHelp,
                                HospitalName = sc.HospitalName,
                                PatientAge = sc.PatientAge,
                                PatientName = sc.PatientName,
                                TelephoneNo = sc.TelephoneNo,
                                MobileNo = sc.MobileNo,
                                StudID = dataON.ID_Increment,
                                MediclaimID = sc.MediclaimID,

                            });


                        }
                        _sqLiteConnection.InsertAll(unsynced);

                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                    catch (Exception)
                    {
                        count = 1;

                    }
                    if (count == 1)
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                }
            }
            catch (Exception)
            {
                var count = 1;


                if (count == 1)
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);

                    try
                    {
                        var dataadd = _sqLiteConnection.Table<MEDmediclaim>();

                        ClaimList.ItemsSource = dataadd;


                    }
                    catch (Exception)
                    {
                        DisplayAlert("Error", "Something went wrong", "Ok");
                    }
                }
            }
        }
        private void ClaimList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            SaveButton.IsEnabled = false;
            Doctor_Name.IsEnabled = false;
            Disease.IsEnabled = false;
            Address.IsEnabled = false;
            Email_ID.IsEnabled = false;
            Fax_No.IsEnabled = false;
            OrgHelpPicker.IsEnabled = false;
            HelpReceivedPicker.IsEnabled = false;
            HelpReceivedEntry.IsEnabled = false;
            OrgHelpEntry.IsEnabled = false;
            Hospital_Name.IsEnabled = false;
            Age_of_patient.IsEnabled = false;
            Name_Of_Patient.IsEnabled = false;
            Telephone_No.IsEnabled = false;
            Mobile_No.IsEnabled = false;
            if (e == null)
            {
                return;
            }

            try
            {
                var getSc = (medcliam)e.SelectedItem;

                Doctor_Name.Text = getSc.DoctorName;
                Disease.Text = getSc.Disease_Name;
                Address.Text = getSc.Address;
                Email_ID.Text = getSc.EmailID;
                Fax_No.Text = getSc.FaxNo;
                OrgHelpPicker.Title = getSc.helpORG;
                HelpReceivedPicker.Title = getSc.helpRECV;
                HelpReceivedEntry.Text = getSc.HelpYes;
                OrgHelpEntry.Text = getSc.IsHelp;
                Hospital_Name.Text = getSc.HospitalName;
                Age_of_patient.Text = getSc.PatientAge;
                Name_Of_Patient.Text = getSc.PatientName;
                Mobile_No.Text = getSc.MobileNo;
                Telephone_No.Text = getSc.TelephoneNo;
                return;
            }
            catch (Exception)
            {
                var getSc = (MEDmediclaim)e.SelectedItem;

                Doctor_Name.Text = getSc.DoctorName;
                Disease.Text = getSc.Disease_Name;
                Address.Text = getSc.Address;
                Email_ID.Text = getSc.EmailID;
                Fax_No.Text = getSc.FaxNo;
                OrgHelpPicker.Title = getSc.helpORG;
                HelpReceivedPicker.Title = getSc.helpRECV;
                HelpReceivedEntry.Text = getSc.HelpYes;
                OrgHelpEntry.Text = getSc.IsHelp;
                Hospital_Name.Text = getSc.HospitalName;
                Age_of_patient.Text = getSc.PatientAge;
                Name_Of_Patient.Text = getSc.PatientName;
                Mobile_No.Text = getSc.MobileNo;
                Telephone_No.Text = getSc.TelephoneNo;
            }

        }
    }

}
