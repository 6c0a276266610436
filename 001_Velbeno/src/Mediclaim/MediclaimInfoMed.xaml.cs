/*
 * Lets a signed-in user file mediclaim requests through a tabbed form and view earlier ones,
 * keeping a local SQLite copy that also works offline. Saving puts every field into the path of a
 * POST request. If the request throws, the row is stored locally with flag 0; if the server
 * confirms, it is stored with flag 1. Each time the page appears, flag-0 rows are re-sent, then
 * the server's list replaces the local table while rows still at flag 0 are kept. Selecting a
 * listed claim fills the form read-only, and the next appearance makes it editable again.
 */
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
        /// <summary>
        /// Shared by all handlers. The MEDmediclaim table is both the queue of unsent claims (flag
        /// 0) and the cache of server rows (flag 1).
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        /// <summary>
        /// Picker answers set by the save handler. They go into both the request path and the
        /// stored row, so they must be set before either is built.
        /// </summary>
        public string orgHelpAnswer, helpReceivedAnswer;

        /// <summary>
        /// Claims from the server's list. It is cleared and refilled on each successful fetch and
        /// bound to the list view.
        /// </summary>
        public ObservableCollection<medcliam> ScStds { get; set; }

        public MediclaimInfoMed()
        {
            InitializeComponent();

            // The connection comes from the platform's ISQLite implementation, resolved through
            // DependencyService.
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            ScStds = new ObservableCollection<medcliam>();
            var info = "MEDmediclaim";

            // GetTableInfo returns the table's columns, so an empty result means the table does
            // not exist yet and is created here.
            if (!_sqLiteConnection.GetTableInfo(info).Any())
            {
                _sqLiteConnection.CreateTable<MEDmediclaim>();

            }
        }

        private static string PathSegment(string value)
        {
            // Escapes one value so it fits in a single path segment, and turns null into an empty
            // string. For example, "A/B C" becomes "A%2FB%20C", so the slash cannot split the
            // value into two segments.
            return Uri.EscapeDataString(value ?? "");
        }

        /// <summary>
        /// Sends the form to the server, or keeps it locally when the request throws. Either way
        /// one MEDmediclaim row is stored for the user read from key 1 of SqlMediclaim.
        /// </summary>
        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            // The signed-in user is the row with key 1. Its ID_Increment is sent as the user
            // segment and stored as StudID.
            var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);

            var patientName = Name_Of_Patient.Text;
            // Each empty or null entry is replaced on screen by the text "NULL". The request below
            // reads the Text properties again, so a blank fax field is sent as the segment "NULL"
            // rather than an empty segment, and Trim is never called on null.
            if (patientName == "" || patientName == null)
            {
                Name_Of_Patient.Text = "NULL";
            }

            var patientAge = Age_of_patient.Text;
            if (patientAge == "" || patientAge == null)
            {
                Age_of_patient.Text = "NULL";
            }

            var doctorName = Doctor_Name.Text;
            if (doctorName == "" || doctorName == null)
            {
                Doctor_Name.Text = "NULL";
            }

            var hospitalName = Hospital_Name.Text;
            if (hospitalName == "" || hospitalName == null)
            {
                Hospital_Name.Text = "NULL";
            }

            var telephoneNo = Telephone_No.Text;
            if (telephoneNo == "" || telephoneNo == null)
            {
                Telephone_No.Text = "NULL";
            }

            var mobileNo = Mobile_No.Text;
            if (mobileNo == "" || mobileNo == null)
            {
                Mobile_No.Text = "NULL";
            }

            var faxNo = Fax_No.Text;
            if (faxNo == "" || faxNo == null)
            {
                Fax_No.Text = "NULL";
            }

            var emailAddress = Email_ID.Text;
            if (emailAddress == "" || emailAddress == null)
            {
                Email_ID.Text = "NULL";
            }

            var postalAddress = Address.Text;
            if (postalAddress == "" || postalAddress == null)
            {
                Address.Text = "NULL";
            }

            var disease = Disease.Text;
            if (disease == "" || disease == null)
            {
                Disease.Text = "NULL";
            }
            var orgHelpText = OrgHelpEntry.Text;
            if (orgHelpText == "" || orgHelpText == null)
            {
                OrgHelpEntry.Text = "NULL";
            }


            var helpReceivedText = HelpReceivedEntry.Text;
            if (helpReceivedText == "" || helpReceivedText == null)
            {
                HelpReceivedEntry.Text = "NULL";
            }

            // With no picker choice, SelectedIndex is -1 and the answer becomes "select any";
            // otherwise it is the text of the chosen item.
            if (OrgHelpPicker.SelectedIndex == -1)
            {
                orgHelpAnswer = "select any";
            }
            else
            {
                orgHelpAnswer = OrgHelpPicker.Items[OrgHelpPicker.SelectedIndex];

            }
            if (HelpReceivedPicker.SelectedIndex == -1)
            {
                helpReceivedAnswer = "select any";
            }
            else
            {
                helpReceivedAnswer = HelpReceivedPicker.Items[HelpReceivedPicker.SelectedIndex];

            }

            try
            {
                // The server reads values by position, in 15 segments: doctor, hospital,
                // telephone, mobile, fax, email, address, disease, user id, patient name, age,
                // org-help text, help-received text, org-help answer, help-received answer. The
                // resend in the appearing handler builds the same order, so both must change
                // together.
                var uri =
                    new Uri("http://203.0.113.10/Mediclaim_Api/Mediclaim/" +
                            PathSegment(Doctor_Name.Text.Trim()) + "/" + PathSegment(Hospital_Name.Text.Trim()) + "/" + PathSegment(Telephone_No.Text.Trim())
                            + "/" + PathSegment(Mobile_No.Text.Trim())
                            + "/" + PathSegment(Fax_No.Text.Trim()) + "/" + PathSegment(Email_ID.Text.Trim()) + "/" + PathSegment(Address.Text.Trim()) + "/" +
                            PathSegment(Disease.Text.Trim()) + "/" + signedInUser.ID_Increment + "/" + PathSegment(Name_Of_Patient.Text.Trim()) + "/" +
                            PathSegment(Age_of_patient.Text.Trim()) + "/" + PathSegment(OrgHelpEntry.Text.Trim()) + "/" + PathSegment(HelpReceivedEntry.Text.Trim()) +
                            "/" + PathSegment(orgHelpAnswer) + "/" + PathSegment(helpReceivedAnswer));
                // All the data travels in the path. The body is an empty ExpandoObject, which
                // serializes to "{}".
                dynamic emptyBody = new ExpandoObject();

                string json = JsonConvert.SerializeObject(emptyBody);

                var client = new System.Net.Http.HttpClient();
                var response = await client.PostAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));


                var replyText = await response.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(loadingPage);

                // The reply body is a JSON-encoded string, so the comparison includes the
                // surrounding quote characters. Any other reply counts as not saved, and nothing
                // is stored.
                if (replyText == "\"Updated Successfully\"")
                {
                    // Flag 1 marks the row as already on the server, so the appearing handler does
                    // not send it again.
                    _sqLiteConnection.Insert(new MEDmediclaim
                    {
                        DoctorName = Doctor_Name.Text,
                        Disease_Name = Disease.Text,
                        Address = Address.Text,
                        EmailID = Email_ID.Text,
                        flag = 1,
                        FaxNo = Fax_No.Text,
                        helpORG = orgHelpAnswer,
                        helpRECV = helpReceivedAnswer,
                        HelpYes = HelpReceivedEntry.Text,
                        IsHelp = OrgHelpEntry.Text,
                        HospitalName = Hospital_Name.Text,
                        PatientAge = Age_of_patient.Text,
                        PatientName = Name_Of_Patient.Text,
                        TelephoneNo = Telephone_No.Text,
                        MobileNo = Mobile_No.Text,
                        StudID = signedInUser.ID_Increment,
                    });

                    // OK closes this page; CANCEL leaves the filled form on screen.
                    var accepted = await DisplayAlert("Notification", replyText, "OK", "CANCEL");

                    if (accepted)
                    {
                        Navigation.RemovePage(this);
                        return;
                    }

                }
                else
                {
                    // The loading popup was already removed above, so this path only informs the
                    // user and keeps the page open.
                    await DisplayAlert("Notification", "please fill all the fields AND check your Internet", "ok");
                }
            }
            catch (Exception)
            {
                // Any exception, such as having no connection, lands here. The row is stored with
                // flag 0 so that the next appearance re-sends it, and the user sees the same
                // success text as for a confirmed save.
                await Navigation.RemovePopupPageAsync(loadingPage);
                _sqLiteConnection.Insert(new MEDmediclaim
                {
                    DoctorName = Doctor_Name.Text,
                    Disease_Name = Disease.Text,
                    Address = Address.Text,
                    EmailID = Email_ID.Text,
                    flag = 0,
                    FaxNo = Fax_No.Text,
                    helpORG = orgHelpAnswer,
                    helpRECV = helpReceivedAnswer,
                    HelpYes = HelpReceivedEntry.Text,
                    IsHelp = OrgHelpEntry.Text,
                    HospitalName = Hospital_Name.Text,
                    PatientAge = Age_of_patient.Text,
                    PatientName = Name_Of_Patient.Text,
                    TelephoneNo = Telephone_No.Text,
                    MobileNo = Mobile_No.Text,
                    StudID = signedInUser.ID_Increment,

                });

                var accepted = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                if (accepted)
                {
                    Navigation.RemovePage(this);
                }
            }

        }

        /// <summary>
        /// Runs in two stages on every appearance. First it re-sends queued rows, then it rebuilds
        /// the local table from the server's list. If the fetch fails, it shows the local rows
        /// instead.
        /// </summary>
        private async void MediclaimInfoMed_OnAppearing(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);


            // Re-enables the inputs that a list selection disabled, so the form can be edited
            // again.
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
            var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);
            try
            {
                var storedClaims = _sqLiteConnection.Table<MEDmediclaim>().ToList();
                var count = storedClaims.Count();
                // Rows are looked up by primary key i + 1, starting at 1. Any exception from a
                // lookup or a request leaves this stage through the empty catch below, and the
                // fetch stage still runs.
                for (var i = 0; i <= count; i++)
                {
                    var id = i;
                    id = id + 1;
                    var storedClaim = _sqLiteConnection.Get<MEDmediclaim>(id);
                    // Only queued rows are sent. A row moves to flag 1 only when the server
                    // replies with the quoted success string; otherwise it stays queued for the
                    // next appearance.
                    if (storedClaim.flag == 0)
                    {

                        var uri = new Uri(
                            "http://203.0.113.10/Mediclaim_Api/Mediclaim/" + PathSegment(storedClaim.DoctorName) +
                            "/" + PathSegment(storedClaim.HospitalName) + "/" +
                            PathSegment(storedClaim.TelephoneNo) + "/" + PathSegment(storedClaim.MobileNo) + "/" + PathSegment(storedClaim.FaxNo) + "/" + PathSegment(storedClaim.EmailID) +
                            "/" + PathSegment(storedClaim.Address) + "/" + PathSegment(storedClaim.Disease_Name) + "/" + signedInUser.ID_Increment + "/" +
                            PathSegment(storedClaim.PatientName) + "/" + PathSegment(storedClaim.PatientAge) + "/" + PathSegment(storedClaim.IsHelp) + "/" +
                            PathSegment(storedClaim.HelpYes) + "/" + PathSegment(storedClaim.helpORG) + "/" + PathSegment(storedClaim.helpRECV));
                        dynamic emptyBody = new ExpandoObject();

                        string json = JsonConvert.SerializeObject(emptyBody);

                        var client = new System.Net.Http.HttpClient();
                        var response = await client.PostAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));


                        var replyText = await response.Content.ReadAsStringAsync();

                        if (replyText == "\"Updated Successfully\"")
                        {
                            storedClaim.flag = 1;
                            _sqLiteConnection.Update(storedClaim);
                        }


                    }
                }
            }
            catch (Exception)
            {
            }
            // Second stage: download the user's claims and mirror them locally.
            try
            {



                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GETmediclaim/" + signedInUser.ID_Increment);
                using (var client = new System.Net.Http.HttpClient())
                {
                    var replyText = await client.GetStringAsync(uri);
                    // The reply is read as a JSON array of medcliam.
                    var response = JsonConvert.DeserializeObject<medcliam[]>(replyText);

                    ScStds.Clear();
                    foreach (var listedClaim in response)
                    {
                        ScStds.Add(listedClaim);
                    }

                    // Binding the collection itself lets the later Clear and Add calls update the
                    // list view.
                    ClaimList.ItemsSource = ScStds;

                    var count = 0;
                    try
                    {
                        // Queued rows are read before the table is dropped. Without this copy,
                        // claims the server never accepted would be lost in the rebuild.
                        var unsynced = _sqLiteConnection.Table<MEDmediclaim>().Where(x => x.flag == 0).ToList();
                        // Dropping and recreating empties the table, so server rows do not pile up
                        // as duplicates across appearances.
                        _sqLiteConnection.DropTable<MEDmediclaim>();
                        _sqLiteConnection.CreateTable<MEDmediclaim>();
                        var claimCount = ScStds.Count();
                        for (var i = 0; i < claimCount; i++)
                        {

                            var serverClaim = ScStds.ElementAt(i);


                            _sqLiteConnection.Insert(new MEDmediclaim
                            {
                                flag = 1, //Check Where Data load from internet then 1 for flag
                                DoctorName = serverClaim.DoctorName,
                                Disease_Name = serverClaim.Disease_Name,
                                Address = serverClaim.Address,
                                EmailID = serverClaim.EmailID,
                                FaxNo = serverClaim.FaxNo,
                                helpORG = serverClaim.helpORG,
                                helpRECV = serverClaim.helpRECV,
                                HelpYes = serverClaim.HelpYes,
                                IsHelp = serverClaim.IsHelp,
                                HospitalName = serverClaim.HospitalName,
                                PatientAge = serverClaim.PatientAge,
                                PatientName = serverClaim.PatientName,
                                TelephoneNo = serverClaim.TelephoneNo,
                                MobileNo = serverClaim.MobileNo,
                                StudID = signedInUser.ID_Increment,
                                MediclaimID = serverClaim.MediclaimID,

                            });


                        }
                        // Queued rows go back in with flag 0 kept, so they still show locally and
                        // are retried on the next appearance.
                        _sqLiteConnection.InsertAll(unsynced);

                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                    catch (Exception)
                    {
                        // A failure while rebuilding the table sets count to 1, so the popup is
                        // still removed below.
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
                // A failed download or parse ends here. Count is set to 1, so the popup is removed
                // and the list shows local rows instead.
                var count = 1;


                if (count == 1)
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);

                    try
                    {
                        var storedClaims = _sqLiteConnection.Table<MEDmediclaim>();

                        // These items are MEDmediclaim rows rather than medcliam, which is why the
                        // selection handler reads both types.
                        ClaimList.ItemsSource = storedClaims;


                    }
                    catch (Exception)
                    {
                        DisplayAlert("Error", "Something went wrong", "Ok");
                    }
                }
            }
        }
        /// <summary>
        /// Shows a tapped claim in the form as read-only.
        /// </summary>
        private void ClaimList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The inputs are disabled before any check, so even a null argument leaves the form
            // locked until the page appears again.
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
                // If the item is not a medcliam, this cast throws, and the catch below reads it as
                // a MEDmediclaim instead, which is the type bound when the fetch fails.
                var tappedClaim = (medcliam)e.SelectedItem;

                Doctor_Name.Text = tappedClaim.DoctorName;
                Disease.Text = tappedClaim.Disease_Name;
                Address.Text = tappedClaim.Address;
                Email_ID.Text = tappedClaim.EmailID;
                Fax_No.Text = tappedClaim.FaxNo;
                // The pickers get the stored answers as their Title rather than as a selection, so
                // SelectedIndex is left as it was.
                OrgHelpPicker.Title = tappedClaim.helpORG;
                HelpReceivedPicker.Title = tappedClaim.helpRECV;
                HelpReceivedEntry.Text = tappedClaim.HelpYes;
                OrgHelpEntry.Text = tappedClaim.IsHelp;
                Hospital_Name.Text = tappedClaim.HospitalName;
                Age_of_patient.Text = tappedClaim.PatientAge;
                Name_Of_Patient.Text = tappedClaim.PatientName;
                Mobile_No.Text = tappedClaim.MobileNo;
                Telephone_No.Text = tappedClaim.TelephoneNo;
                return;
            }
            catch (Exception)
            {
                var tappedClaim = (MEDmediclaim)e.SelectedItem;

                Doctor_Name.Text = tappedClaim.DoctorName;
                Disease.Text = tappedClaim.Disease_Name;
                Address.Text = tappedClaim.Address;
                Email_ID.Text = tappedClaim.EmailID;
                Fax_No.Text = tappedClaim.FaxNo;
                OrgHelpPicker.Title = tappedClaim.helpORG;
                HelpReceivedPicker.Title = tappedClaim.helpRECV;
                HelpReceivedEntry.Text = tappedClaim.HelpYes;
                OrgHelpEntry.Text = tappedClaim.IsHelp;
                Hospital_Name.Text = tappedClaim.HospitalName;
                Age_of_patient.Text = tappedClaim.PatientAge;
                Name_Of_Patient.Text = tappedClaim.PatientName;
                Mobile_No.Text = tappedClaim.MobileNo;
                Telephone_No.Text = tappedClaim.TelephoneNo;
            }

        }
    }

}
