/*
 * Records a student's school details in a local SQLite table, school25, and keeps that table in
 * step with a remote service. The constructor reads the student id, makes sure the table exists
 * and hides saving once the confirmation row is set. Each time the page appears, it first posts
 * stored rows whose flag is 0. It then downloads the server's list, shows it and rebuilds the
 * local table from it; if the download fails, it shows the local rows instead. Saving posts the
 * form as URL path segments and stores the entry with flag 1 on confirmed success or flag 0 when
 * the request throws, so the next appearance retries it.
 */
using SQLite;
using System;
using System.Linq;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using XamarinForms.SQLite;
using System.Net.Http;
using System.Collections.ObjectModel;
using System.Text;
using Newtonsoft.Json;


namespace Velbeno
{
    public partial class school : ContentPage
    {
        /// <summary>
        /// These four fields hold the picker choices captured by SaveButton_OnClicked, or "select
        /// any" when a picker has no selection.
        /// </summary>
        public string academicYear;
        public string schoolType;
        public string feesPaymentType;
        public string standardName;
        /// <summary>
        /// The one connection that the constructor and every handler below share for all school25,
        /// TrustProfile and ISCONFIRM access.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        /// <summary>
        /// Holds the rows downloaded from the server; it is cleared and refilled on each successful
        /// load and then bound to SchoolList.
        /// </summary>
        public ObservableCollection<Std> ScStds { get; set; }
        public school ()
        {
            InitializeComponent ();

            ScStds = new ObservableCollection<Std>();
            // The connection must exist before the TrustProfile lookup, and sqlite-net Get fails
            // if no row has key 1; the student id shown here becomes the first path segment of
            // every request.
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
            TrustProfile trustProfile = _sqLiteConnection.Get<TrustProfile>(1);
            StudentIdLabel.Text = trustProfile.Stud_Id;



            // Starts enabled; selecting a list item disables it, so a save always comes from
            // freshly typed values.
            SaveButton.IsEnabled = true;
            // GetTableInfo returns no columns for a missing table, so the table is created only on
            // the first run and existing rows are kept.
            var schoolTableName = "school25";
            if (!_sqLiteConnection.GetTableInfo(schoolTableName).Any())
            {
                _sqLiteConnection.CreateTable<school25>();
            }
            // A value of 1 in the first ISCONFIRM row makes the page read-only; nothing in this
            // page shows the button again.
            if (_sqLiteConnection.Get<ISCONFIRM>(1).value == 1)
            {
                SaveButton.IsVisible = false;
            }

        }



        /// <summary>
        /// Runs on every appearance in three stages: upload pending local rows, check connectivity,
        /// then load the server list into the page and local table, falling back to local rows.
        /// </summary>
        private async void School_OnAppearing(object sender, EventArgs e)
        {
            // Each branch below removes this popup when its work ends or fails.
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await this.Navigation.PushPopupAsync(loadingPage);

            var trustProfile = _sqLiteConnection.Get<TrustProfile>(1);


            // Any exception here ends the whole upload loop silently; rows not yet marked keep
            // flag 0 and are tried again on the next appearance.
            try
            {

                var storedSchools = _sqLiteConnection.Table<school25>().ToList();
                for (int i = 0, j = storedSchools.Count(); i < j; i++)
                {

                    // Rows are fetched by primary key 1 through the row count, so this walk relies
                    // on keys running from 1 without gaps; with three rows it reads keys 1, 2 and
                    // 3.
                    int rowId = i + 1;

                    var storedSchool = _sqLiteConnection.Get<school25>(rowId);
                    // Only rows saved while a request failed carry flag 0; rows from the server or
                    // from a confirmed save are skipped.
                    if (storedSchool.flag == 0)
                    {
                        // Thirteen escaped segments in the same order as in SaveButton_OnClicked,
                        // with values taken from the stored row instead of the form.
                        var uri = new Uri(
                            "http://203.0.113.10/velbeno_testing1/InsSchool/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(storedSchool.Select_Academic_Year) + "/" + PathSegment(storedSchool.GRNO) + "/" + PathSegment(storedSchool.School_Name) + "/" + PathSegment(storedSchool.School_Address) + "/" + PathSegment(storedSchool.School_Email_ID) + "/" + PathSegment(storedSchool.School_Fees_Payment_Type) + "/" + PathSegment(storedSchool.School_Fees) + "/" + PathSegment(storedSchool.School_Tel) + "/" + PathSegment(storedSchool.School_Type) + "/" + PathSegment(storedSchool.Percentage) + "/" + PathSegment(storedSchool.Standard_Id)+"/"+PathSegment(storedSchool.Other_Standard));
                        // All data travels in the path; the body is just the serialized empty
                        // ExpandoObject, "{}".
                        dynamic emptyBody = new System.Dynamic.ExpandoObject();
                        string emptyJson = JsonConvert.SerializeObject(emptyBody);


                        var response = await new HttpClient().PostAsync(uri, new StringContent(emptyJson, Encoding.UTF8, "application/json"));
                        var result = await response.Content.ReadAsStringAsync();
                        // The row is marked as sent once any response arrives, so later
                        // appearances do not post it again.
                        storedSchool.flag = 1;
                        _sqLiteConnection.Update(storedSchool);

                    }
                }
            }
            catch (Exception)
            {

            }

            //------------------------------APi------END

            DependencyService.Get<INetworkConnection>().CheckNetworkConnection();

            {
                // The connection state is turned into a message string, and the branch compares
                // that string.
                var isInternet = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (isInternet == "You are Connected")
                {
                    // Set when the download, parsing or binding throws, which switches the page to
                    // showing the local table.
                    var loadFailed = 0;
                    try
                    {


                        var uri = new Uri("http://203.0.113.10/velbeno_testing1/GetSchool/" + PathSegment(StudentIdLabel.Text));

                        using (HttpClient client = new HttpClient())
                        {
                            string schoolJson = await client.GetStringAsync(uri);

                            // The reply must be a JSON array of Std; anything else throws and
                            // takes the local fallback.
                            var courses = JsonConvert.DeserializeObject<Std[]>(schoolJson);

                            // Clearing first keeps repeated appearances from adding the same rows
                            // twice.
                            ScStds.Clear();
                            foreach (Std course in courses)
                                ScStds.Add(course);

                            SchoolList.ItemsSource = ScStds;

                            var refillFailed = 0;
                            try
                            {

                                // Dropping and recreating makes the local table a copy of the
                                // server list, with every row at flag 1.
                                _sqLiteConnection.DropTable<school25>();
                                _sqLiteConnection.CreateTable<school25>();

                                for (int i = 0, j = ScStds.Count(); i < j; i++)
                                {

                                    var value = ScStds.ElementAt(i);

                                    // Field names differ between Std and school25, so each value
                                    // is mapped by hand; SchoolID is stored as text.
                                    _sqLiteConnection.Insert(new school25
                                    {
                                        flag = 1,
                                        Select_Academic_Year = value.Financial_Year,
                                        School_Name = value.School_Name,
                                        GRNO = value.GRNO,
                                        School_Tel = value.School_Telno,
                                        School_Email_ID = value.School_Email,
                                        School_Address = value.School_Add,
                                        School_Type = value.School_Type,
                                        School_Fees = value.School_Fees,
                                        School_Fees_Payment_Type = value.School_Fees_Pay_Type,
                                        Standard_Id = value.Standard_Id,
                                        Other_Standard = value.OtherStandard,
                                        Percentage = value.Percentage,
                                        SchoolID = value.SchoolID.ToString()
                                    });

                                }

                                // On success the popup is removed here; a failure while refilling
                                // leaves this to the refillFailed check below.
                                await this.Navigation.RemovePopupPageAsync(loadingPage);
                            }
                            catch (Exception)
                            {
                                refillFailed = 1;
                            }

                            if (refillFailed == 1)
                            {
                                await this.Navigation.RemovePopupPageAsync(loadingPage);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        loadFailed = 1;
                    }

                    if (loadFailed == 1)
                    {


                        try
                        {
                            await this.Navigation.RemovePopupPageAsync(loadingPage);
                            // SchoolList then holds school25 rows instead of Std, which is why
                            // SchoolList_OnItemSelected handles both types.
                            var school = _sqLiteConnection.Table<school25>();
                            SchoolList.ItemsSource = school;



                        }
                        catch (Exception)
                        {
                            // Shown only if removing the popup or querying the local table throws.
                            DisplayAlert("Error", "Something went wrong", "Ok");
                        }
                    }

                }
                else
                {

                    // With no connection, SchoolList is not given a new source by this handler.
                    await this.Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "No Internet", "OK");

                }



            }


        }



        /// <summary>
        /// Converts any value to text and escapes it so that it fits in one path segment; null
        /// gives an empty string, "A B/C" becomes "A%20B%2FC", and numbers use the current
        /// culture's format.
        /// </summary>
        private static string PathSegment(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }



        /// <summary>
        /// Copies a tapped row into the form. The Std cast is tried first; if the list holds
        /// school25 rows, that cast throws and the catch maps the school25 fields instead.
        /// </summary>
        private void SchoolList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            SaveButton.IsEnabled = false;
            if (e == null) return; // has been set to null, do not 'process' tapped event
            try
            {
                var row = (Std)e.SelectedItem;
                // Pickers receive the value only as their Title; their SelectedIndex is unchanged.
                AcademicYear.Title = row.Financial_Year;
                School_Name.Text = row.School_Name;
                GRNO.Text = row.GRNO;
                School_tell_No.Text = row.School_Telno;
                School_Email.Text = row.School_Email;
                School_Address.Text = row.School_Add;
                SchoolType.Title = row.School_Type;
                School_Fees.Text = Convert.ToString(row.School_Fees);
                FeesPay.Title = row.School_Fees_Pay_Type;
                Standard.Title = row.Standard_Id;

                If_Other_Standard.Text = row.OtherStandard;
                Percentage.Text = row.Percentage;

                // Only Std rows carry a SchoolID to show; the school25 path leaves this label as
                // it was.
                schoolID.Text = Convert.ToString(row.SchoolID);


            }
            catch (Exception)
            {
                var row = (school25)e.SelectedItem;
                AcademicYear.Title = row.Select_Academic_Year;
                School_Name.Text = row.School_Name;
                GRNO.Text = row.GRNO;
                School_tell_No.Text = row.School_Tel;
                School_Email.Text = row.School_Email_ID;
                School_Address.Text = row.School_Address;
                SchoolType.Title = row.School_Type;
                School_Fees.Text = Convert.ToString(row.School_Fees);
                FeesPay.Title = row.School_Fees_Payment_Type;
                Standard.Title = row.Standard_Id;
                If_Other_Standard.Text = row.Other_Standard;
                Percentage.Text = row.Percentage;

            }
        }



        /// <summary>
        /// Reads the pickers and entries, fills blanks, posts one record, then stores it locally
        /// with a flag that reflects whether the post reached the server.
        /// </summary>
        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await this.Navigation.PushPopupAsync(loadingPage);

            var trustProfile = _sqLiteConnection.Get<TrustProfile>(1);

            // A SelectedIndex of -1 means nothing was picked, and the text "select any" is sent
            // and stored in place of a value.
            if (AcademicYear.SelectedIndex == -1)
            {
                academicYear = "select any";
            }
            else
            {
                academicYear = AcademicYear.Items[AcademicYear.SelectedIndex];
            }

            if (FeesPay.SelectedIndex == -1)
            {
                feesPaymentType = "select any";
            }
            else
            {
                feesPaymentType = FeesPay.Items[FeesPay.SelectedIndex];
            }

            if (SchoolType.SelectedIndex == -1)
            {
                schoolType = "select any";
            }
            else
            {
                schoolType = SchoolType.Items[SchoolType.SelectedIndex];
            }

            if (Standard.SelectedIndex == -1)
            {
                standardName = "select any";
            }
            else
            {
                standardName = Standard.Items[Standard.SelectedIndex];
            }





            //----------------blank

            var typedSchoolName = School_Name.Text;
            // Blank text entries become "NULL" and blank number entries become "0", written back
            // into the controls so every path segment is non-empty and the URL and the local row
            // get the same value.
            if (typedSchoolName == "" || typedSchoolName == null)
            {
                School_Name.Text = "NULL";
            }

            var typedGrNo = GRNO.Text;
            if (typedGrNo == "" || typedGrNo == null)
            {
                GRNO.Text = Convert.ToString(0);
            }

            var typedSchoolTelephone = School_tell_No.Text;
            if (typedSchoolTelephone == "" || typedSchoolTelephone == null)
            {
                School_tell_No.Text = "NULL";
            }

            var typedSchoolEmail = School_Email.Text;
            if (typedSchoolEmail == "" || typedSchoolEmail == null)
            {
                School_Email.Text = "NULL";
            }

            var typedSchoolAddress = School_Address.Text;
            if (typedSchoolAddress == "" || typedSchoolAddress == null)
            {
                School_Address.Text = "NULL";
            }

            var typedSchoolFees = School_Fees.Text;
            if (typedSchoolFees == "" || typedSchoolFees == null)
            {
                School_Fees.Text = Convert.ToString(0);
            }

            var typedOtherStandard = If_Other_Standard.Text;
            if (typedOtherStandard == "" || typedOtherStandard == null)
            {
                If_Other_Standard.Text = "NULL";
            }

            var typedPercentage = Percentage.Text;
            if (typedPercentage == "" || typedPercentage == null)
            {
                Percentage.Text = Convert.ToString(0);
            }



            try
            {
                
                // Same segment order as the upload in School_OnAppearing, filled from the form and
                // the picker fields.
                var uri = new Uri(
                    "http://203.0.113.10/velbeno_testing1/InsSchool/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(academicYear) + "/" + PathSegment(GRNO.Text) + "/" + PathSegment(School_Name.Text) + "/" + PathSegment(School_Address.Text) + "/" + PathSegment(School_Email.Text) + "/" + PathSegment(feesPaymentType) + "/" + PathSegment(School_Fees.Text) + "/" + PathSegment(School_tell_No.Text) + "/" + PathSegment(schoolType) + "/" + PathSegment(Percentage.Text) + "/" + PathSegment(standardName)+"/"+PathSegment(If_Other_Standard.Text));
                dynamic emptyBody = new System.Dynamic.ExpandoObject();
                string emptyJson = JsonConvert.SerializeObject(emptyBody);
                var response = await new HttpClient().PostAsync(uri, new StringContent(emptyJson, Encoding.UTF8, "application/json"));
                var result = await response.Content.ReadAsStringAsync();

                // Success is recognised only by this exact JSON-quoted string; any other reply
                // counts as failure, and nothing is stored locally.
                if (result == "\"School Details Filled Successfully\"")
                {
                    await this.Navigation.RemovePopupPageAsync(loadingPage);
                    // Stored with flag 1 because the server already holds the record; fees that do
                    // not parse, such as "abc", are stored as 0.
                    _sqLiteConnection.Insert(new school25
                    {

                        flag = 1,
                        Select_Academic_Year = academicYear,
                        School_Name = School_Name.Text,
                        GRNO = GRNO.Text,
                        School_Tel = School_tell_No.Text,
                        School_Email_ID = School_Email.Text,
                        School_Address = School_Address.Text,
                        School_Type = schoolType,
                        School_Fees = double.TryParse(School_Fees.Text, out var fees) ? fees : 0,
                        School_Fees_Payment_Type = feesPaymentType,
                        Standard_Id = standardName,
                        Other_Standard = If_Other_Standard.Text,
                        Percentage = Percentage.Text
                    });

                    // DisplayAlert returns true for OK, and only then is the page removed from the
                    // navigation stack.
                    var accepted = await DisplayAlert("Notification", "School Details Filled Successfully", "OK", "CANCEL");
                    if (accepted)
                    {
                        this.Navigation.RemovePage(this);

                    }
                }
                else
                {
                    await this.Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "Check The Internet Connection", "OK", "CANCEL");
                }
            }
            catch (Exception)
            {
                // Any exception stores the record with flag 0 so that the next School_OnAppearing
                // posts it; the user sees the same message as on success.
                _sqLiteConnection.Insert(new school25
                {
                    flag = 0,
                    Select_Academic_Year = academicYear,
                    School_Name = School_Name.Text,
                    GRNO = GRNO.Text,
                    School_Tel = School_tell_No.Text,
                    School_Email_ID = School_Email.Text,
                    School_Address = School_Address.Text,
                    School_Type = schoolType,
                    School_Fees = double.TryParse(School_Fees.Text, out var fees) ? fees : 0,
                    School_Fees_Payment_Type = feesPaymentType,
                    Standard_Id = standardName,
                    Other_Standard = If_Other_Standard.Text,
                    Percentage = Percentage.Text
                });
                await this.Navigation.RemovePopupPageAsync(loadingPage);
                var accepted = await DisplayAlert("Notification", "School Details Filled Successfully", "OK", "CANCEL");
                if (accepted)
                {
                    this.Navigation.RemovePage(this);
                }
            }




        }
    }
}
