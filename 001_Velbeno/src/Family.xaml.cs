/*
 * Lets the user edit a student's family details across four tabs (father, mother, members,
 * income), keeping a local SQLite copy and sending the values to a web service as URL path
 * segments. When the page appears, it first re-sends the locally stored row 1. It then fetches the
 * server's records, fills the form and inserts a local row. If that fetch or fill throws, it fills
 * the form from local row 1 instead. Saving replaces blanks with placeholders, overwrites local
 * row 1, then PUTs all twenty values, while text-changed handlers keep the member total equal to
 * dependents plus non-dependents.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using XamarinForms.SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Family : TabbedPage
    {
        /// <summary>
        /// Obtained once from the platform's ISQLite dependency and used by the constructor, the
        /// save handler and the appearing handler.
        /// </summary>
        readonly global::SQLite.SQLiteConnection _sqLiteConnection;

        /// <summary>
        /// Receives each record deserialized from the GetFamily request in Family_OnAppearing.
        /// </summary>
        public ObservableCollection<GetFamily> GetFamilies { get; set; }

        /// <summary>
        /// Picker values as sent on save: the selected index as text, or the picker's Title when
        /// nothing is selected.
        /// </summary>
        public string fatherOccupation, motherOccupation, houseOwn;

        /// <summary>
        /// The first three are shared by the two text-changed handlers. f_occ, M_occ and House hold
        /// picker indexes, or -1 for unset, taken from the server record and written into the local
        /// insert.
        /// </summary>
        public int nonDependentCount, dependentCount, memberCount, f_occ, M_occ, House;

        public Family ()
		{
			InitializeComponent ();
		    // sqlite-net's Get throws when no row has that key, so constructing the page requires
		    // a TrustProfile row 1 to exist.
		    _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
		    var userDetails = _sqLiteConnection.Get<TrustProfile>(1);
		    StudentIdLabel.Text = userDetails.Stud_Id;
		    // Makes sure the famly11 table exists before the appearing handler reads and inserts
		    // rows.
		    _sqLiteConnection.CreateTable<famly11>();
		    GetFamilies = new ObservableCollection<GetFamily>();
		    // When ISCONFIRM row 1 holds 1, the Save button is hidden and the form can still be
		    // edited but not submitted. Any other value leaves saving available.
		    var confirmation = _sqLiteConnection.Get<ISCONFIRM>(1);
		    if (confirmation.value == 1)
		    {
		        SaveButton.IsVisible = false;
		    }
        }

        /// <summary>
        /// The Next buttons move through the tabs in a fixed order (father, mother, members,
        /// income) without checking any input.
        /// </summary>
        private void FatherNextButton_OnClicked(object sender, EventArgs e)
        {
            CurrentPage = MotherTab;
        }

        private void MotherNextButton_OnClicked(object sender, EventArgs e)
        {
            CurrentPage = MembersTab;
        }

        private void MembersNextButton_OnClicked(object sender, EventArgs e)
        {
            CurrentPage = IncomeTab;
        }

        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {
            // The loading popup is removed in each branch of the try and catch below before an
            // alert is shown.
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var typedFatherName = FatherNameEntry.Text;
            // A string cannot be both empty and null, so this XOR acts as "either". Blank text
            // fields get the "NULL" placeholder written back into the entry, so the local row and
            // the URL both use it and the user sees it.
            if (typedFatherName == "" ^ typedFatherName == null)
            {
                FatherNameEntry.Text = "NULL";
            }
            var typedFatherAddress = FatherAddressEntry.Text;
            if (typedFatherAddress == "" ^ typedFatherAddress == null)
            {
                FatherAddressEntry.Text = "NULL";
            }
            var typedFatherMobile = FatherMobileEntry.Text;
            if (typedFatherMobile == "" ^ typedFatherMobile == null)
            {
                FatherMobileEntry.Text = "NULL";
            }
            var typedFatherEmail = FatherEmailEntry.Text;
            if (typedFatherEmail == "" ^ typedFatherEmail == null)
            {
                FatherEmailEntry.Text = "NULL";
            }
            var typedMotherName = MotherNameEntry.Text;
            if (typedMotherName == "" ^ typedMotherName == null)
            {
                MotherNameEntry.Text = "NULL";
            }
            var typedMotherAddress = MotherAddressEntry.Text;
            if (typedMotherAddress == "" ^ typedMotherAddress == null)
            {
                MotherAddressEntry.Text = "NULL";
            }
            var typedMotherMobile = MotherMobileEntry.Text;
            if (typedMotherMobile == "" ^ typedMotherMobile == null)
            {
                MotherMobileEntry.Text = "NULL";
            }
            var typedMotherEmail = MotherEmailEntry.Text;
            if (typedMotherEmail == "" ^ typedMotherEmail == null)
            {
                MotherEmailEntry.Text = "NULL";
            }
            // Numeric fields use "0" instead of "NULL" as their placeholder.
            var typedDependents = DependentsEntry.Text;
            if (typedDependents == "" ^ typedDependents == null)
            {
                DependentsEntry.Text = 0.ToString();
            }
            var typedNonDependents = NonDependentsEntry.Text;
            if (typedNonDependents == "" ^ typedNonDependents == null)
            {
                NonDependentsEntry.Text = 0.ToString();
            }
            var typedTotalMembers = TotalMembersEntry.Text;
            if (typedTotalMembers == "" ^ typedTotalMembers == null)
            {
                TotalMembersEntry.Text = 0.ToString();
            }
            var typedEducatedTill10th = EducatedTill10thEntry.Text;
            if (typedEducatedTill10th == "" ^ typedEducatedTill10th == null)
            {
                EducatedTill10thEntry.Text = 0.ToString();
            }
            var typedStudyingMembers = StudyingMembersEntry.Text;
            if (typedStudyingMembers == "" ^ typedStudyingMembers == null)
            {
                StudyingMembersEntry.Text = 0.ToString();
            }
            var typedAnnualIncome = AnnualIncomeEntry.Text;
            if (typedAnnualIncome == "" ^ typedAnnualIncome == null)
            {
                AnnualIncomeEntry.Text = 0.ToString();
            }
            var typedMonthlyRent = MonthlyRentEntry.Text;
            if (typedMonthlyRent == "" ^ typedMonthlyRent == null)
            {
                MonthlyRentEntry.Text = 0.ToString();
            }
            var typedElectricityBill = ElectricityBillEntry.Text;
            if (typedElectricityBill == "" ^ typedElectricityBill == null)
            {
                ElectricityBillEntry.Text = 0.ToString();
            }
            // For example, SelectedIndex 2 gives "2", and -1 gives the Title text, such as the
            // "Select Any" title set while loading.
            fatherOccupation = FatherOccupationPicker.SelectedIndex == -1 ? FatherOccupationPicker.Title : FatherOccupationPicker.SelectedIndex.ToString();
            motherOccupation = MotherOccupationPicker.SelectedIndex == -1 ? MotherOccupationPicker.Title : MotherOccupationPicker.SelectedIndex.ToString();
            houseOwn = HouseOwnPicker.SelectedIndex == -1 ? HouseOwnPicker.Title : HouseOwnPicker.SelectedIndex.ToString();
            // The local row is overwritten before the network call, so edits survive a failed PUT.
            // The appearing handler re-sends row 1 the next time the page shows.
            _sqLiteConnection.Update(new famly11
            {
                ID = 1,
                Father_Name = FatherNameEntry.Text,
                F_Address = FatherAddressEntry.Text,
                F_Mobile = FatherMobileEntry.Text,
                F_EmailId = FatherEmailEntry.Text,
                F_Occupation = fatherOccupation,
                Mother_Name = MotherNameEntry.Text,
                M_Address = MotherAddressEntry.Text,
                M_Mobile = MotherMobileEntry.Text,
                M_EmailId = MotherEmailEntry.Text,
                M_Occupation = motherOccupation,
                No_Of_Dependencies = DependentsEntry.Text,
                No_of_Non_Dependencies = NonDependentsEntry.Text,
                Total = TotalMembersEntry.Text,
                Members_Educated_till_10th = EducatedTill10thEntry.Text,
                Member_Currently_Persuing_Education = StudyingMembersEntry.Text,
                Annual_Family_Income = AnnualIncomeEntry.Text,
                House_Own = houseOwn,
                If_House_Rented_per_Month = MonthlyRentEntry.Text,
                Electricity_Bill_Amt_Month = ElectricityBillEntry.Text,
            });
            try
            {
                // Twenty segments in a fixed order: student id, the father's five values, the
                // mother's five, then the counts, the income, the house value, the rent and the
                // bill. The server can tell the values apart only by their position, and the
                // placeholders above keep text fields from producing empty segments.
                var uri =
                    new Uri("http://203.0.113.10/velbeno_testing1/family/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(FatherNameEntry.Text) + "/" +
                            PathSegment(fatherOccupation) + "/" + PathSegment(FatherAddressEntry.Text) + "/" + PathSegment(FatherMobileEntry.Text) + "/" + PathSegment(FatherEmailEntry.Text) + "/" + PathSegment(MotherNameEntry.Text) + "/" +
                            PathSegment(motherOccupation) + "/" + PathSegment(MotherAddressEntry.Text) + "/" + PathSegment(MotherMobileEntry.Text) + "/" + PathSegment(MotherEmailEntry.Text) + "/" + PathSegment(DependentsEntry.Text) + "/" + PathSegment(NonDependentsEntry.Text) + "/" + PathSegment(TotalMembersEntry.Text) + "/" + PathSegment(EducatedTill10thEntry.Text) + "/" + PathSegment(StudyingMembersEntry.Text) + "/" + PathSegment(AnnualIncomeEntry.Text) + "/" + PathSegment(houseOwn) + 
                            "/" + PathSegment(MonthlyRentEntry.Text) + "/" + PathSegment(ElectricityBillEntry.Text));
                // An ExpandoObject with no members serializes to "{}", so the request body is an
                // empty JSON object and all the data travels in the URL.
                dynamic expando = new System.Dynamic.ExpandoObject();
                var emptyJson = "";
                emptyJson = JsonConvert.SerializeObject(expando);
                // The status code is not checked; only the reply body decides which branch runs.
                var response = await new HttpClient().PutAsync(uri, new StringContent(emptyJson, System.Text.Encoding.UTF8, "application/json"));
                var replyText = await response.Content.ReadAsStringAsync();
                // The service replies with a JSON string, so the comparison includes the
                // surrounding quote characters.
                if (replyText == "\"Updated Successfully\"")
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    // DisplayAlert returns true for OK, which removes this page from the
                    // navigation stack. CANCEL leaves the form open.
                    var accepted = await
                        DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                    if (accepted)
                    {
                        Navigation.RemovePage(this);
                    }
                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    // Any other reply text, including an error body, ends up here.
                    DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                }
            }
            catch (Exception)
            {
                // Exceptions from building the URI, sending the request or reading the reply lead
                // here. The popup is removed and the same alert and page removal as the success
                // path follow.
                await Navigation.RemovePopupPageAsync(loadingPage);
                var accepted = await
                    DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                if (accepted)
                {
                    Navigation.RemovePage(this);
                }
            }
            
        }

        /// <summary>
        /// Recomputes the total from both entries. Empty text counts as 0, and TryParse also yields
        /// 0 for non-numeric or out-of-range text. For example, "3" and "2" give "5", while "abc"
        /// and "2" give "2".
        /// </summary>
        private void NonDependentsEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (NonDependentsEntry.Text == "")
            {
                nonDependentCount = 0;
            }
            else
            {
                int.TryParse(NonDependentsEntry.Text, out nonDependentCount);
            }
            // The other entry is re-parsed here because its stored count may be stale.
            int.TryParse(DependentsEntry.Text, out dependentCount);
            memberCount = (dependentCount + nonDependentCount);
            TotalMembersEntry.Text = memberCount.ToString();
        }

        /// <summary>
        /// Mirror of NonDependentsEntry_OnTextChanged, with the roles of the two entries swapped.
        /// </summary>
        private void DependentsEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (DependentsEntry.Text == "")
            {
                dependentCount = 0;
            }
            else
            {
                int.TryParse(DependentsEntry.Text, out dependentCount);
            }
            int.TryParse(NonDependentsEntry.Text, out nonDependentCount);
            memberCount = (dependentCount + nonDependentCount);
            TotalMembersEntry.Text = memberCount.ToString();
        }

        /// <summary>
        /// The first phase pushes local row 1 to the server. The second fetches the server's
        /// records into the form and inserts them locally. If the second phase fails, the form is
        /// filled from local row 1.
        /// </summary>
        private async void Family_OnAppearing(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            try
            {
                // Get throws when row 1 is missing. The empty catch below then skips the re-send
                // and loading continues.
                var userDetails = _sqLiteConnection.Get<famly11>(1);
                // Uses the same twenty-segment layout as the save handler, built from the stored
                // row, so values saved locally while the network call failed reach the server. The
                // reply is read but not used.
                var uri =
                    new Uri("http://203.0.113.10/velbeno_testing1/family/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(userDetails.Father_Name) + "/" +
                            PathSegment(userDetails.F_Occupation) + "/" + PathSegment(userDetails.F_Address) + "/" + PathSegment(userDetails.F_Mobile) + "/" +
                            PathSegment(userDetails.F_EmailId) + "/" + PathSegment(userDetails.Mother_Name) + "/" + PathSegment(userDetails.M_Occupation) + "/" +
                            PathSegment(userDetails.M_Address) + "/" + PathSegment(userDetails.M_Mobile) + "/" + PathSegment(userDetails.M_EmailId) + "/" + PathSegment(userDetails.No_Of_Dependencies) + "/" + PathSegment(userDetails.No_of_Non_Dependencies) + "/"
                            + PathSegment(userDetails.Total) + "/" + PathSegment(userDetails.Members_Educated_till_10th) + "/" +
                            PathSegment(userDetails.Member_Currently_Persuing_Education) + "/" +
                            PathSegment(userDetails.Annual_Family_Income) + "/" + PathSegment(userDetails.House_Own) + "/" +
                            PathSegment(userDetails.If_House_Rented_per_Month) + "/" +
                            PathSegment(userDetails.Electricity_Bill_Amt_Month));
                dynamic expando = new System.Dynamic.ExpandoObject();
                var emptyJson = "";
                emptyJson = JsonConvert.SerializeObject(expando);
                var response = await new HttpClient().PutAsync(uri, new StringContent(emptyJson, System.Text.Encoding.UTF8, "application/json"));
                var replyText = await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                
            }
            // Any exception in this block, such as no network or bad JSON, switches to the local
            // fallback in the catch.
            try
            {
                var uri =
                    new Uri("http://203.0.113.10/velbeno_testing1/GetFamily/" + StudentIdLabel.Text);
                using (var client = new HttpClient())
                {
                    var response = await client.GetStringAsync(uri);
                    // A reply body of "null" deserializes to null, which makes the foreach throw
                    // and also leads to the fallback.
                    var familyRecords = JsonConvert.DeserializeObject<GetFamily[]>(response);
                    // Each record overwrites the same fields, so with several records the last
                    // one's values remain. An empty array leaves the form unchanged, but the local
                    // insert still runs.
                    foreach (var GetFamily in familyRecords)
                    {
                        GetFamilies.Add(GetFamily);
                        // The record's Mname value fills the father's name entry.
                        FatherNameEntry.Text = GetFamily.Mname;
                        FatherAddressEntry.Text = GetFamily.Father_Add;
                        FatherMobileEntry.Text = GetFamily.Father_Mob;
                        FatherEmailEntry.Text = GetFamily.Father_Email;
                        // A null or "Select Any" value leaves the picker unselected with that
                        // title. Any other value must be a numeric index, because Convert.ToInt32
                        // throws FormatException on other text, which sends loading to the
                        // fallback.
                        if (GetFamily.Father_Occ == null ^ GetFamily.Father_Occ == "Select Any")
                        {
                            FatherOccupationPicker.Title = "Select Any";
                        }
                        else
                        {
                            FatherOccupationPicker.SelectedIndex = Convert.ToInt32(GetFamily.Father_Occ);
                        }
                        MotherNameEntry.Text = GetFamily.Mother_Name;
                        MotherAddressEntry.Text = GetFamily.Mother_Add;
                        MotherMobileEntry.Text = GetFamily.Mother_Mob;
                        MotherEmailEntry.Text = GetFamily.Mother_Email;
                        if (GetFamily.Mother_occ == null ^ GetFamily.Mother_occ == "Select Any")
                        {
                            MotherOccupationPicker.Title = "Select Any";
                        }
                        else
                        {
                            MotherOccupationPicker.SelectedIndex = Convert.ToInt32(GetFamily.Mother_occ);
                        }
                        // TotalMembersEntry is not assigned from the record in this loop.
                        DependentsEntry.Text = GetFamily.No_of_Eaerning_Person.ToString();
                        NonDependentsEntry.Text = GetFamily.No_of_Non_Earning_Person.ToString();
                        EducatedTill10thEntry.Text = GetFamily.Qual_10th.ToString();
                        StudyingMembersEntry.Text = GetFamily.No_of_Person_Curr_Persuing_Edu.ToString();
                        AnnualIncomeEntry.Text = GetFamily.Annual_income.ToString();
                        if (GetFamily.House_Own == null ^ GetFamily.House_Own == "Select Any")
                        {
                            HouseOwnPicker.Title = "Select Any";
                        }
                        else
                        {
                            HouseOwnPicker.SelectedIndex = Convert.ToInt32(GetFamily.House_Own);
                        }
                        MonthlyRentEntry.Text = GetFamily.Rent_Per_Month.ToString();
                        ElectricityBillEntry.Text = GetFamily.Elect_BillAmt.ToString();
                        
                        // The fields mirror what was applied to the pickers: -1 when unset,
                        // otherwise the index just selected. For example, an occupation of "3"
                        // gives f_occ = 3.
                        if (GetFamily.Father_Occ == null ^ GetFamily.Father_Occ == "Select Any")
                        {
                            f_occ = -1;
                        }
                        else
                        {
                            f_occ = FatherOccupationPicker.SelectedIndex;
                        }
                        if (GetFamily.Mother_occ == null ^ GetFamily.Mother_occ == "Select Any")
                        {
                            M_occ = -1;
                        }
                        else
                        {
                            M_occ = MotherOccupationPicker.SelectedIndex;
                        }
                        if (GetFamily.House_Own == null ^ GetFamily.House_Own == "Select Any")
                        {
                            House = -1;
                        }
                        else
                        {
                            House = HouseOwnPicker.SelectedIndex;
                        }
                    }
                }
                // Adds a local row built from the filled form. Occupations and the house value are
                // stored as index text or "-1", which the fallback's TryParse turns back into a
                // picker selection.
                _sqLiteConnection.Insert(new famly11
                {
                    Father_Name = FatherNameEntry.Text,
                    F_Address = FatherAddressEntry.Text,
                    F_Mobile = FatherMobileEntry.Text,
                    F_EmailId = FatherEmailEntry.Text,
                    F_Occupation = f_occ.ToString(),
                    Mother_Name = MotherNameEntry.Text,
                    M_Address = MotherAddressEntry.Text,
                    M_Mobile = MotherMobileEntry.Text,
                    M_EmailId = MotherEmailEntry.Text,
                    M_Occupation = M_occ.ToString(),
                    No_Of_Dependencies = DependentsEntry.Text,
                    No_of_Non_Dependencies = NonDependentsEntry.Text,
                    Total = TotalMembersEntry.Text,
                    Members_Educated_till_10th = EducatedTill10thEntry.Text,
                    Member_Currently_Persuing_Education = StudyingMembersEntry.Text,
                    Annual_Family_Income = AnnualIncomeEntry.Text,
                    House_Own = House.ToString(),
                    If_House_Rented_per_Month = MonthlyRentEntry.Text,
                    Electricity_Bill_Amt_Month = ElectricityBillEntry.Text,
                });
                // On this path the popup is removed only after the local insert succeeds. Failures
                // reach the catch, which removes it.
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception)
            {
                try
                {

                    // Fallback when the server could not be used: the form is filled from local
                    // row 1, which the save handler keeps up to date.
                    var userDetails = _sqLiteConnection.Get<famly11>(1);
                    FatherNameEntry.Text = userDetails.Father_Name;
                    FatherAddressEntry.Text = userDetails.F_Address;
                    FatherMobileEntry.Text = userDetails.F_Mobile;
                    FatherEmailEntry.Text = userDetails.F_EmailId;
                    // Text that is not a number leaves the picker unselected through -1. For
                    // example, "-1" or "Select Any" give -1, and "2" selects index 2.
                    FatherOccupationPicker.SelectedIndex = int.TryParse(userDetails.F_Occupation, out var f) ? f : -1;
                    MotherNameEntry.Text = userDetails.Mother_Name;
                    MotherAddressEntry.Text = userDetails.M_Address;
                    MotherMobileEntry.Text = userDetails.M_Mobile;
                    MotherEmailEntry.Text = userDetails.M_EmailId;
                    MotherOccupationPicker.SelectedIndex = int.TryParse(userDetails.M_Occupation, out var m) ? m : -1;
                    DependentsEntry.Text = userDetails.No_Of_Dependencies;
                    NonDependentsEntry.Text = userDetails.No_of_Non_Dependencies;
                    // Unlike the server path, the total here comes directly from the stored row.
                    TotalMembersEntry.Text = userDetails.Total;
                    EducatedTill10thEntry.Text = userDetails.Members_Educated_till_10th;
                    StudyingMembersEntry.Text = userDetails.Member_Currently_Persuing_Education;
                    AnnualIncomeEntry.Text = userDetails.Annual_Family_Income;
                    HouseOwnPicker.SelectedIndex = int.TryParse(userDetails.House_Own, out var h) ? h : -1;
                    MonthlyRentEntry.Text = userDetails.If_House_Rented_per_Month;
                    ElectricityBillEntry.Text = userDetails.Electricity_Bill_Amt_Month;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
                catch (Exception)
                {
                    // Reached when local row 1 is also unavailable. The user sees a generic error
                    // and the form stays as it was.
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await this.DisplayAlert("Error", "Something went wrong", "Ok");
               }
            }
        }

        /// <summary>
        /// Turns a value into one escaped path segment. Null becomes empty text, and reserved
        /// characters are percent-encoded, so "12 Main St/B" becomes "12%20Main%20St%2FB" and
        /// cannot add an extra segment.
        /// </summary>
        private static string PathSegment(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }
    }
}
