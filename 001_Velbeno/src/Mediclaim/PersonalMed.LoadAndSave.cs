/*
 * Keeps a member's personal and bank details in step between the page's form, a local SQLite row
 * with ID 1 and a remote Mediclaim HTTP API keyed by the signed-in user's ID_Increment. When the
 * page appears, it first pushes the stored row to the server unless that row is still the
 * placeholder. It then pulls the server copy into the form and writes the form back to the local
 * row, and it falls back to the local row alone if any step of the pull fails. Saving fills in
 * empty fields, writes the local row, then sends the personal fields to the server. Every request
 * carries its values as escaped URL path segments, with an empty JSON object as the body.
 */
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
        /// <summary>
        /// Runs each time the page appears. The loading popup pushed first is removed at the end of
        /// the pull on success, after refilling from SQLite on the fallback path, and before the
        /// alert on the final error path.
        /// </summary>
        private async void PersonalMed_OnAppearing(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            // Both rows are read by primary key 1 outside any try, so they must already exist when
            // the page appears; SqlMediclaim supplies the ID_Increment that ends every server URL.
            SqlMediclaim signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);
            MEDpersonal details = _sqLiteConnection.Get<MEDpersonal>(1);
            // The first visit's placeholder row holds no data to re-sync.
            if (details.Fname != "hello") {
            try
            {
                // Sends nineteen detail fields in the route path in a fixed order, followed by the
                // user ID. The save handler builds the same route in the same order, so a change
                // to one must be matched in the other and on the server. The three numeric fields
                // are appended directly rather than through PathSegment.
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/Personal/" + PathSegment(details.Fname) + "/" + PathSegment(details.Mname) + "/" + PathSegment(details.Lname) + "/" + PathSegment(details.Mother_Name) + "/" + PathSegment(details.MobNo) + "/" + PathSegment(details.Jamat) + "/" + PathSegment(details.DocumentName) + "/" + PathSegment(details.DocumentNo) + "/" + PathSegment(details.Gender) + "/" + PathSegment(details.telno) + "/" + PathSegment(details.Address) + "/" + PathSegment(details.State) + "/" + PathSegment(details.City) + "/" + PathSegment(details.Pincode) + "/" + PathSegment(details.DistrictName) + "/" + PathSegment(details.Occptn_Head_Family) + "/" + details.No_of_Eaerning_Person + "/" + details.Total_Family_Member + "/" + details.Total_Family_Income + "/" + signedInUser.ID_Increment);
                var data = new object();
                var json = "";
                // Serialising a bare object yields the text {}, so the PUT body is an empty JSON
                // object and all data travel in the URL.
                json = JsonConvert.SerializeObject(data);
                // The reply is read but not inspected. The empty catch below drops any failure, so
                // a failed personal upload does not stop the bank upload or the pull that follows.
                HttpResponseMessage response = await new HttpClient().PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                string replyText = await response.Content.ReadAsStringAsync();
            }
            catch (Exception Q) { }
            try
            {
                // Bank details go to a separate route as six escaped fields in this order, then
                // the user ID; as with the personal upload, the outcome is ignored.
                var storedBankUri = new Uri("http://203.0.113.10/Mediclaim_Api/Bank/" + PathSegment(details.Bank_Name) + "/" + PathSegment(details.BankCity) + "/" + PathSegment(details.Branch_Name) + "/" + PathSegment(details.Bank_IFSC_Code) + "/" + PathSegment(details.BankAccountName) +"/" + PathSegment(details.BankAccNo) + "/" + signedInUser.ID_Increment);
                var data = new object();
                var json = "";
                json = JsonConvert.SerializeObject(data);
                HttpResponseMessage response = await new HttpClient().PutAsync(storedBankUri, new StringContent(json, Encoding.UTF8, "application/json"));
                string replyText = await response.Content.ReadAsStringAsync();

            }
            catch { }
            }
            // Pulls the server's copy of the details. Any exception in this block, whether from
            // the network, the JSON or the local update, sends control to the fallback that
            // refills the form from SQLite.
            try
            {
                SqlMediclaim increment = _sqLiteConnection.Get<SqlMediclaim>(1);
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GETpersonal/" + increment.ID_Increment);
                using (var client = new HttpClient())
                {
                    var replyText = await client.GetStringAsync(uri);
                    // The reply is expected to be a JSON array of GETpersonal records. Each record
                    // overwrites the same controls, so with several records the last one wins.
                    // With an empty array the form keeps what it already held, and that is then
                    // written back to SQLite below.
                    var data = JsonConvert.DeserializeObject<GETpersonal[]>(replyText);
                    foreach (var det in data)
                    {
                       
                        // Every record is also appended to GetPersonals, which this method never
                        // clears, so repeated appearances keep adding to it.
                        GetPersonals.Add(det);
                        LastNameEntry.Text = det.Lname;
                        FirstNameEntry.Text = det.Fname;
                        MiddleNameEntry.Text = det.Mname;
                        MotherNameEntry.Text = det.Mother_Name;
                        MobileNoEntry.Text = det.MobNo;
                        AlternativeNoEntry.Text = det.telno;
                        // Pickers show stored values through Title rather than through a
                        // selection, and a null value falls back to the prompt text "Select Any".
                        // The save handler reads Title back when the user has selected nothing.
                        GenderPicker.Title = det.Gender;
                        if (GenderPicker.Title == null)
                        {
                            GenderPicker.Title = "Select Any";
                        }
                        AddressEntry.Text = det.Address;
                        StatePicker.Title = det.State;
                        if (StatePicker.Title == null)
                        {
                            StatePicker.Title = "Select Any";
                        }

                        DistrictPicker.Title = det.DistrictName;
                        if (DistrictPicker.Title == null)
                        {
                            DistrictPicker.Title = "Select Any";
                        }

                        CityPicker.Title = det.City;
                        if (CityPicker.Title == null)
                        {
                            CityPicker.Title = "Select Any";
                        }

                        PincodeEntry.Text = det.Pincode;
                        JamatEntry.Text = det.Jamat;
                        // Numeric fields are shown as text; for example a Total_Family_Member of 4
                        // becomes "4" and is parsed back with Convert.ToInt32 when the local row
                        // is updated.
                        FamilyMembersEntry.Text = det.Total_Family_Member.ToString();
                        OccupationEntry.Text = det.Occptn_Head_Family;
                        EarningMembersEntry.Text = det.No_of_Eaerning_Person.ToString();
                        FamilyIncomeEntry.Text = det.Total_Family_Income.ToString();
                        DocumentPicker.Title = det.DocumentName;
                        if (DocumentPicker.Title == null)
                        {
                            DocumentPicker.Title = "Select Any";
                        }
                        DocumentNoEntry.Text = det.DocumentNo;
                        BankSearch.Text = det.Bank_Name;
                        BankCitySearch.Text = det.BankCity;
                        BranchSearch.Text = det.Branch_Name;
                        IFSCCODE.Text = det.Bank_IFSC_Code;
                        BankAccountNoEntry.Text = det.BankAccNo;
                        BankAccountName.Text = det.BankAccountName;
                    }
                }

                // Writes the form, now filled from the server, over local row 1 so that the
                // fallback path has fresh data next time. Convert.ToInt32 returns 0 for null text
                // but throws on text that is not a number, and that throw lands in the fallback
                // catch.
                _sqLiteConnection.Update(new MEDpersonal
                {
                    ID = 1,
                    Lname = LastNameEntry.Text,
                    Fname = FirstNameEntry.Text,
                    Mname = MiddleNameEntry.Text,
                    Mother_Name = MotherNameEntry.Text,
                    MobNo = MobileNoEntry.Text,
                    telno = AlternativeNoEntry.Text,
                    Gender = GenderPicker.Title,
                    Address = AddressEntry.Text,
                    State = StatePicker.Title,
                    DistrictName = DistrictPicker.Title,
                    City = CityPicker.Title,
                    Pincode = PincodeEntry.Text,
                    Jamat = JamatEntry.Text,
                    Total_Family_Member = Convert.ToInt32(FamilyMembersEntry.Text),
                    Occptn_Head_Family = OccupationEntry.Text,
                    No_of_Eaerning_Person = Convert.ToInt32(EarningMembersEntry.Text),
                    Total_Family_Income = Convert.ToDecimal(FamilyIncomeEntry.Text),
                    DocumentName = DocumentPicker.Title,
                    DocumentNo = DocumentNoEntry.Text,
                    Bank_Name = BankSearch.Text,
                    BankCity = BankCitySearch.Text,
                    Branch_Name = BranchSearch.Text,
                    Bank_IFSC_Code = IFSCCODE.Text,
                    BankAccNo = BankAccountNoEntry.Text,
                    BankAccountName = BankAccountName.Text

                });
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch(Exception ex)
            {
                // Records whether the fallback itself failed, so that the popup is removed and an
                // error shown only in that case.
                int k = 0;
                try
                {
                    // The fallback fills the form from local row 1 and applies the same "Select
                    // Any" rule to the pickers as the server path does.
                    MEDpersonal medPersonal = _sqLiteConnection.Get<MEDpersonal>(1);
                    LastNameEntry.Text = medPersonal.Lname;
                    FirstNameEntry.Text = medPersonal.Fname;
                    MiddleNameEntry.Text = medPersonal.Mname;
                    MotherNameEntry.Text = medPersonal.Mother_Name;
                    MobileNoEntry.Text = medPersonal.MobNo;
                    AlternativeNoEntry.Text = medPersonal.telno;
                    GenderPicker.Title = medPersonal.Gender;
                    if (GenderPicker.Title == null)
                    {
                        GenderPicker.Title = "Select Any";
                    }
                    AddressEntry.Text = medPersonal.Address;
                    StatePicker.Title = medPersonal.State;
                    if (StatePicker.Title == null)
                    {
                        StatePicker.Title = "Select Any";
                    }

                    DistrictPicker.Title = medPersonal.DistrictName;
                    if (DistrictPicker.Title == null)
                    {
                        DistrictPicker.Title = "Select Any";
                    }

                    CityPicker.Title = medPersonal.City;
                    if (CityPicker.Title == null)
                    {
                        CityPicker.Title = "Select Any";
                    }

                    PincodeEntry.Text = medPersonal.Pincode;
                    JamatEntry.Text = medPersonal.Jamat;
                    FamilyMembersEntry.Text = medPersonal.Total_Family_Member.ToString();
                    OccupationEntry.Text = medPersonal.Occptn_Head_Family;
                    EarningMembersEntry.Text = medPersonal.No_of_Eaerning_Person.ToString();
                    FamilyIncomeEntry.Text = medPersonal.Total_Family_Income.ToString();
                    DocumentPicker.Title = medPersonal.DocumentName;
                    if (DocumentPicker.Title == null)
                    {
                        DocumentPicker.Title = "Select Any";
                    }
                    DocumentNoEntry.Text = medPersonal.DocumentNo;
                    BankSearch.Text = medPersonal.Bank_Name;
                    BankCitySearch.Text = medPersonal.BankCity;
                    BranchSearch.Text = medPersonal.Branch_Name;
                    IFSCCODE.Text = medPersonal.Bank_IFSC_Code;
                    BankAccountNoEntry.Text = medPersonal.BankAccNo;
                    BankAccountName.Text = medPersonal.BankAccountName;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
                catch (Exception P)
                {
                    // Reached if reading the local row, filling a control or removing the popup
                    // fails.
                    k = 1;
                }
                if (k == 1)
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    // The alert is not awaited, so the handler ends while the message is still
                    // showing.
                    DisplayAlert("Error", "Something went wrong", "Ok");
                }
            }
        }
        /// <summary>
        /// Saving runs in this order: placeholders first, then the local write, then the server
        /// PUT. A failed local write returns early, so values that could not be stored are never
        /// sent.
        /// </summary>
        private async void PersonalSaveButton_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            // Empty optional text fields get the literal "NULL" so that every path segment has
            // text; an empty segment would leave "//" in the route. The first, middle and last
            // names get no placeholder.
            if (MotherNameEntry.Text == "" || MotherNameEntry.Text == null)
            {
                MotherNameEntry.Text = "NULL";
            }
            if (MobileNoEntry.Text == "" || MobileNoEntry.Text == null)
            {
                MobileNoEntry.Text = "NULL";
            }
            if (AlternativeNoEntry.Text == "" || AlternativeNoEntry.Text == null)
            {
                AlternativeNoEntry.Text = "NULL";
            }
            if (PincodeEntry.Text == "" || PincodeEntry.Text == null)
            {
                PincodeEntry.Text = "NULL";
            }
            if (JamatEntry.Text == "" || JamatEntry.Text == null)
            {
                JamatEntry.Text = "NULL";
            }
            // Numeric fields default to "0" rather than "NULL" because they are parsed with
            // Convert.ToInt32 and Convert.ToDecimal below, and "NULL" would throw there.
            if (FamilyMembersEntry.Text == "" || FamilyMembersEntry.Text == null)
            {
                FamilyMembersEntry.Text = 0.ToString();
            }
            if (OccupationEntry.Text == "" || OccupationEntry.Text == null)
            {
                OccupationEntry.Text = "NULL";
            }
            if (EarningMembersEntry.Text == "" || EarningMembersEntry.Text == null)
            {
                EarningMembersEntry.Text = 0.ToString();
            }
            if (FamilyIncomeEntry.Text == "" || FamilyIncomeEntry.Text == null)
            {
                FamilyIncomeEntry.Text = 0.ToString();
            }
            if (DocumentNoEntry.Text == "" || DocumentNoEntry.Text == null)
            {
                DocumentNoEntry.Text = "NULL";
            }
            if (AddressEntry.Text == "" || AddressEntry.Text == null)
            {
                AddressEntry.Text = "NULL";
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
            if (BankAccountNoEntry.Text == "" || BankAccountNoEntry.Text == null)
            {
                BankAccountNoEntry.Text = "NULL";
            }
            if (BankAccountName.Text == "" || BankAccountName.Text == null)
            {
                BankAccountName.Text = "NULL";
            }
            // SelectedIndex stays -1 while the user has chosen nothing, so the Title is kept,
            // holding either the loaded value or "Select Any". For example, an untouched picker on
            // a fresh record sends "Select Any", while choosing index 0 sends Items[0].
            gender = GenderPicker.SelectedIndex == -1 ? GenderPicker.Title : GenderPicker.Items[GenderPicker.SelectedIndex];
            state = StatePicker.SelectedIndex == -1 ? StatePicker.Title : StatePicker.Items[StatePicker.SelectedIndex];
            dist = DistrictPicker.SelectedIndex == -1 ? DistrictPicker.Title : DistrictPicker.Items[DistrictPicker.SelectedIndex];
            city = CityPicker.SelectedIndex == -1 ? CityPicker.Title : CityPicker.Items[CityPicker.SelectedIndex];
            doc = DocumentPicker.SelectedIndex == -1 ? DocumentPicker.Title : DocumentPicker.Items[DocumentPicker.SelectedIndex];

            // Read before the try, so a missing row 1 is not handled by the catch below.
            SqlMediclaim signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);
            try
            {
                // Stores trimmed values in local row 1, except the three bank name fields, which
                // are stored as typed. A non-numeric family, earning or income entry makes Convert
                // throw, and the catch turns that into a "Please Fill Proper Details" alert.
                _sqLiteConnection.Update(new MEDpersonal
                {
                    ID = 1,
                    Lname = LastNameEntry.Text?.Trim(),
                    Fname = FirstNameEntry.Text?.Trim(),
                    Mname = MiddleNameEntry.Text?.Trim(),
                    Mother_Name = MotherNameEntry.Text.Trim(),
                    MobNo = MobileNoEntry.Text.Trim(),
                    telno = AlternativeNoEntry.Text.Trim(),
                    Gender = gender,
                    Address = AddressEntry.Text.Trim(),
                    State = state,
                    DistrictName = dist,
                    City = city,
                    Pincode = PincodeEntry.Text.Trim(),
                    Jamat = JamatEntry.Text.Trim(),
                    Total_Family_Member = Convert.ToInt32(FamilyMembersEntry.Text.Trim()),
                    Occptn_Head_Family = OccupationEntry.Text.Trim(),
                    No_of_Eaerning_Person = Convert.ToInt32(EarningMembersEntry.Text.Trim()),
                    Total_Family_Income = Convert.ToDecimal(FamilyIncomeEntry.Text.Trim()),
                    DocumentName = doc,
                    DocumentNo = DocumentNoEntry.Text.Trim(),
                    Bank_Name = BankSearch.Text,
                    BankCity = BankCitySearch.Text,
                    Branch_Name = BranchSearch.Text,
                    Bank_IFSC_Code = IFSCCODE.Text.Trim(),
                    BankAccNo = BankAccountNoEntry.Text.Trim(),
                    BankAccountName = BankAccountName.Text.Trim()

                });
            }
            catch (Exception Q)
            {
                // Returns before any server request, leaving the user on the page with their
                // entries intact.
                await Navigation.RemovePopupPageAsync(loadingPage);
                DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                return;
            }
            try
            {
               
               
                // Uses the same route and field order as the re-sync in PersonalMed_OnAppearing,
                // but takes values straight from the controls and picker results. These texts are
                // untrimmed, unlike the stored copy, and here the numeric fields are escaped as
                // text.
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/Personal/" + PathSegment(FirstNameEntry.Text) + "/" + PathSegment(MiddleNameEntry.Text) + "/" + PathSegment(LastNameEntry.Text) + "/" + PathSegment(MotherNameEntry.Text) + "/" + PathSegment(MobileNoEntry.Text) + "/" + PathSegment(JamatEntry.Text) + "/" + PathSegment(doc) + "/" + PathSegment(DocumentNoEntry.Text) + "/" + PathSegment(gender) + "/" + PathSegment(AlternativeNoEntry.Text) + "/" + PathSegment(AddressEntry.Text) + "/" + PathSegment(state) +  "/" + PathSegment(city) + "/" + PathSegment(PincodeEntry.Text) + "/" + PathSegment(dist) + "/" + PathSegment(OccupationEntry.Text) + "/" + PathSegment(EarningMembersEntry.Text) + "/" + PathSegment(FamilyMembersEntry.Text) + "/" + PathSegment(FamilyIncomeEntry.Text) + "/" + signedInUser.ID_Increment);
                var data = new object();
                var json = "";
                json = JsonConvert.SerializeObject(data);
                HttpResponseMessage response = await new HttpClient().PutAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
                string replyText = await response.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(loadingPage);


                // The server answers with a JSON-encoded string, so the comparison includes the
                // surrounding quote characters. Any other reply, including an error body, is
                // treated as invalid details.
                if (replyText == "\"Updated Successfully\"")
                {
                    var accepted = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                    if (accepted)
                    {
                        // Removes this page from the navigation stack only when the user presses
                        // OK; CANCEL leaves the form open.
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
                // A failed request shows the same prompt as a real success. By this point the
                // local row has already been updated, and pressing OK closes the page.
                await Navigation.RemovePopupPageAsync(loadingPage);
                var accepted = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");

                if (accepted)
                {
                    Navigation.RemovePage(this);
                }

            }
            
        }
        /// <summary>
        /// Percent-escapes a value so that it fits in one path segment, turning null into an empty
        /// string. For example "A/B Road" becomes "A%2FB%20Road", so a slash in user text cannot
        /// split into extra segments.
        /// </summary>
        private static string PathSegment(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }
    }
}
