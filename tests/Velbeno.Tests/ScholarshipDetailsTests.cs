/*
 * Drives the scholarship detail pages opened from the logged-in dashboard tiles: personal details
 * (l5.png), school records (l6.png), family details (l8.png) and bank details (l9.png). Open and
 * Save are shared with ScholarshipDocumentsTests. Open taps a tile, waits until the page is no
 * longer profile and no popup shows, then returns that page. Save presses SaveButton, checks the
 * alert text and waits for profile again. So each test repeats Open, edit, Save, then reopens the
 * page to check that the saved values come back. For family details this is checked online and
 * also offline from the phone's copy.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class ScholarshipDetailsTests
    {
        // Opens a detail page from its dashboard tile and waits until it has loaded.
        internal static Page Open(AppDriver app, string tile)
        {
            app.TapTile(tile);
            // Waiting for any page other than profile, instead of one type, lets this helper serve
            // all four tiles; the no-popup wait that follows lets the page finish loading before
            // it is returned.
            app.WaitFor(() => app.Page is not profile, tile + "'s page");
            app.WaitForNoPopup();
            return app.Page;
        }

        // Saves with the page's button; the success alert's OK closes the page.
        internal static void Save(AppDriver app, string message)
        {
            // WaitForPage<profile> succeeds only when the alert is accepted; the cancel path is
            // tested separately with AnswerNextAlert(false) and does not use this helper.
            app.Press("SaveButton");
            Assert.Equal(message, app.WaitForAlert().Message);
            app.WaitForPage<profile>();
        }

        // Job 10: personal details: state, district and city pickers, NEXT through the tabs, Save; reopening shows them.
        [Fact]
        public void PersonalDetailsAreSavedAndShownOnReopening()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            Open(app, "l5.png");
            var state = app.Find<Picker>("StatePicker");
            // The states load after the page opens, so the picker is polled until it has items
            // before its contents are compared.
            app.WaitFor(() => state.Items.Count > 0, "the states");
            Assert.Equal(new[] { "Gujarat", "Maharashtra", "Rajasthan" }, state.Items);
            app.Type("MotherNameEntry", "Meera Patel");
            app.Type("EmailEntry", "asha@example.org");
            app.Type("MobileNoEntry", "9876543210");
            app.Find<DatePicker>("BirthDatePicker").Date = new DateTime(2008, 5, 14);
            app.Pick("GenderPicker", "Female");
            // The page title tells which tab is showing, so waiting on it confirms that NEXT moved
            // on.
            app.Press("NEXT");
            app.WaitFor(() => app.Page.Title == "Address", "the Address tab");
            app.Type("AddressEntry", "12 Ring Road");
            app.Type("LandmarkEntry", "Opp. S/T Depot");
            app.Pick("StatePicker", "Gujarat");
            app.Pick("DistrictPicker", "Rajkot");
            app.Pick("CityPicker", "Gondal");
            app.Type("PincodeEntry", "360311");
            app.Press("NEXT");
            app.WaitFor(() => app.Page.Title == "Other's Details", "the last tab");
            // Jamat is filled in already and is only checked, never typed.
            Assert.Equal("Kalol Jamat", app.Find<Entry>("Jamat").Text);
            app.Type("TelephoneEntry", "0281123456");
            Save(app, "Updated Successfully");

            Open(app, "l5.png");
            // The two arrays pair up by position: each expected text belongs to the entry with the
            // same index.
            Assert.Equal(new[] { "Meera Patel", "asha@example.org", "12 Ring Road", "Opp. S/T Depot", "360311", "0281123456" },
                new[] { "MotherNameEntry", "EmailEntry", "AddressEntry", "LandmarkEntry", "PincodeEntry", "TelephoneEntry" }.Select(n => app.Find<Entry>(n).Text));
            // On reopening, the saved picker values are read from Title, not SelectedItem;
            // RentedResidencePicker was never picked and shows "No".
            Assert.Equal(new[] { "Female", "Gujarat", "Rajkot", "Gondal", "No" },
                new[] { "GenderPicker", "StatePicker", "DistrictPicker", "CityPicker", "RentedResidencePicker" }.Select(n => app.Find<Picker>(n).Title));
            Assert.Equal(new DateTime(2008, 5, 14), app.Find<DatePicker>("BirthDatePicker").Date);
        }

        // Job 10: the email entry says whether the address is valid; a "/" in the address is refused.
        [Fact]
        public void PersonalChecksTheEmailAndRefusesASlashInTheAddress()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            Open(app, "l5.png");
            var valid = app.Find<Label>("EmailCheckLabel");
            app.Type("EmailEntry", "asha.example.org");
            // The label is read straight after each Type with no wait, so it must update as the
            // text changes.
            Assert.Equal("કૃપા કરીને માન્ય ઇમેઇલ દાખલ કરો", valid.Text);
            app.Type("EmailEntry", "asha@example.org");
            Assert.Equal("માન્ય", valid.Text);

            app.SelectTab("Address");
            app.Type("AddressEntry", "12/B Ring Road");
            // Typing the slash raises the alert at once, and the entry turns red.
            Assert.Equal("(/)is not allowed please enter(-)", app.WaitForAlert().Message);
            Assert.Equal(Color.Red, app.Find<Entry>("AddressEntry").TextColor);
            app.Press("SaveButton");
            // While the refused address is still there, Save gives an error alert and the page
            // stays open.
            Assert.Equal("Please Fill Proper Details", app.WaitForAlert().Message);
            app.Type("AddressEntry", "12-B Ring Road");
            // Replacing the slash with a dash restores the default colour, and after that Save
            // succeeds.
            Assert.Equal(Color.Default, app.Find<Entry>("AddressEntry").TextColor);
            Save(app, "Updated Successfully");
        }

        // Jobs 10-13: CANCEL on the saved alert leaves the page on screen, not covered by the spinner.
        [Fact]
        public void CancelOnTheSavedAlertStaysOnThePage()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            foreach (var tile in new[] { "l5.png", "l6.png", "l8.png", "l9.png" })
            {
                var page = Open(app, tile);
                // The success alert gets its cancel answer, so it is closed with CANCEL instead of
                // OK.
                app.AnswerNextAlert(false);
                app.Press("SaveButton");
                Assert.Contains("Successfully", app.WaitForAlert().Message);
                app.WaitForNoPopup();
                // Assert.Same shows the very same page object is still on screen, not a new one.
                Assert.Same(page, app.Page);
                app.Back();
                app.WaitForPage<profile>();
            }
        }

        // Fills the school form with one record.
        internal static void FillSchool(AppDriver app, string year, string name, string standard, string fees)
        {
            app.Pick("AcademicYear", year);
            app.Type("School_Name", name);
            // GRNO, phone, email, address, school type and percentage are the same in every
            // record; only the year, name, standard and fees vary.
            app.Type("GRNO", "4512");
            app.Type("School_tell_No", "0281245678");
            app.Type("School_Email", "office@school.example.org");
            app.Type("School_Address", "Kalawad Road, Rajkot");
            app.Pick("SchoolType", "CBSE");
            app.Type("School_Fees", fees);
            app.Pick("FeesPay", "Yearly");
            app.Pick("Standard", standard);
            app.Type("Percentage", "81");
        }

        // Job 11: school records: two records added (fees typed as "15000/-"), the list shows both, also after
        // the page is covered by another and shown again; tapping a row shows it.
        [Fact]
        public void SchoolRecordsAreListedAndShown()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            Open(app, "l6.png");
            // A fresh login starts with no school records.
            Assert.Empty(app.Rows("SchoolList"));
            FillSchool(app, "2018-2019", "Sunrise School", "IX STD", "12000");
            Save(app, "School Details Filled Successfully");
            Open(app, "l6.png");
            // Fees typed as "15000/-" contain a slash, yet this save must still succeed, unlike a
            // slash in the personal address.
            FillSchool(app, "2019-2020", "Green Valley School", "X STD", "15000/-");
            Save(app, "School Details Filled Successfully");

            Open(app, "l6.png");
            // Each row shows the record's standard, in the order the records were saved.
            Assert.Equal(new[] { "IX STD", "X STD" }, app.Rows("SchoolList"));
            // Reappear covers the page and shows it again; the list must neither repeat nor drop
            // rows.
            app.Reappear();
            Assert.Equal(new[] { "IX STD", "X STD" }, app.Rows("SchoolList"));
            app.SelectRow("SchoolList", "IX STD");
            // Tapping IX STD loads the first record back into the form, and picker values show as
            // Title.
            Assert.Equal("2018-2019", app.Find<Picker>("AcademicYear").Title);
            Assert.Equal("Sunrise School", app.Find<Entry>("School_Name").Text);
            Assert.Equal("12000", app.Find<Entry>("School_Fees").Text);
            Assert.Equal("Yearly", app.Find<Picker>("FeesPay").Title);
        }

        // Job 11: a record saved with the network off is sent on the next visit, once, and listed once.
        [Fact]
        public void SchoolRecordSavedOfflineIsSentOnceOnTheNextVisit()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            Open(app, "l6.png");
            // The network goes off only after the page has loaded, so only the Save happens
            // offline.
            app.Network = false;
            FillSchool(app, "2019-2020", "Sunrise School", "XI STD", "12000");
            Save(app, "School Details Filled Successfully");

            app.Network = true;
            Open(app, "l6.png");
            // A single XI STD row means the stored record was sent on this visit and listed once.
            Assert.Equal(new[] { "XI STD" }, app.Rows("SchoolList"));
            app.Back();
            app.WaitForPage<profile>();
            Open(app, "l6.png");
            // The third visit must not send it again, so there is still one row.
            Assert.Equal(new[] { "XI STD" }, app.Rows("SchoolList"));
        }

        // Job 12: family details over four tabs (an address with a "/"); Save; reopening shows them, the pickers as
        // picked (one left unpicked after a first visit without saving stays unpicked); offline, the phone's copy.
        [Fact]
        public void FamilyDetailsAreSavedAndShownOnReopening()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            // This first visit is closed without saving; MotherOccupationPicker is never picked,
            // which is checked below.
            Open(app, "l8.png");
            app.Back();
            app.WaitForPage<profile>();
            Open(app, "l8.png");
            app.Type("FatherNameEntry", "Kiran Patel");
            app.Type("FatherAddressEntry", "12/B Ring Road");
            app.Type("FatherMobileEntry", "9825012345");
            app.Pick("FatherOccupationPicker", "Service");
            app.Press("NEXT");
            app.WaitFor(() => app.Page.Title == "Mother's Details", "the mother's tab");
            app.Type("MotherNameEntry", "Meera Patel");
            app.Press("NEXT");
            app.WaitFor(() => app.Page.Title == "Other Details", "the third tab");
            app.Type("DependentsEntry", "2");
            app.Type("NonDependentsEntry", "3");
            app.Type("EducatedTill10thEntry", "4");
            app.Press("NEXT");
            app.WaitFor(() => app.Page.Title == "Other's Details", "the last tab");
            app.Type("AnnualIncomeEntry", "240000");
            app.Pick("HouseOwnPicker", "No");
            app.Type("MonthlyRentEntry", "3500");
            Save(app, "Updated Successfully");

            // The first pass reads from the backend; the second, with the network off, reads the
            // phone's copy.
            foreach (var online in new[] { true, false })
            {
                app.Network = online;
                Open(app, "l8.png");
                // TotalMembersEntry is never typed; it shows 5 because 2 dependents plus 3
                // non-dependents make 5.
                Assert.Equal(new[] { "Kiran Patel", "12/B Ring Road", "9825012345", "Meera Patel", "2", "3", "5", "4", "240000", "3500" },
                    new[] { "FatherNameEntry", "FatherAddressEntry", "FatherMobileEntry", "MotherNameEntry", "DependentsEntry", "NonDependentsEntry", "TotalMembersEntry", "EducatedTill10thEntry", "AnnualIncomeEntry", "MonthlyRentEntry" }.Select(n => app.Find<Entry>(n).Text));
                // SelectedItem is cast to string, so the unpicked MotherOccupationPicker gives
                // null.
                Assert.Equal(new[] { "Service", null, "No" }, new[] { "FatherOccupationPicker", "MotherOccupationPicker", "HouseOwnPicker" }.Select(n => (string)app.Find<Picker>(n).SelectedItem));
                // Online, the unpicked picker shows "Select Any" as its title; offline, only
                // SelectedItem is checked.
                if (online)
                    Assert.Equal("Select Any", app.Find<Picker>("MotherOccupationPicker").Title);
                app.Back();
                app.WaitForPage<profile>();
            }
        }

        // Job 12: the total of members follows the two counts as they are typed; a count that is not a number counts 0.
        [Fact]
        public void FamilyTotalIsTheSumOfTheCountsAsTyped()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            Open(app, "l8.png");
            var total = app.Find<Entry>("TotalMembersEntry");
            // Before anything is typed, the total is 0.
            Assert.Equal("0", total.Text);
            // Each case sets both counts and then checks the total: "12" and "3" give 15, and an
            // empty or "-" count counts 0, so "-" and "3" give 3.
            foreach (var (earning, other, sum) in new[] { ("1", "0", "1"), ("12", "0", "12"), ("12", "3", "15"), ("", "3", "3"), ("", "", "0"), ("-", "3", "3") })
            {
                app.Type("DependentsEntry", earning);
                app.Type("NonDependentsEntry", other);
                Assert.Equal(sum, total.Text);
            }
        }

        // Job 13: bank, then its city, then its branch give the IFSC code; the account number is the registered one; Save; reopening shows them;
        // an account name with a "/" is saved as typed.
        [Fact]
        public void BankDetailsAreSavedAndShownOnReopening()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            Open(app, "l9.png");
            // The account number is filled in before anything is typed.
            Assert.Equal("50100200300", app.Find<Entry>("AccountNoEntry").Text);
            // Searching "state" narrows BankList to a single bank.
            app.Type("BankSearch", "state");
            Assert.Equal(new[] { "State Bank of India" }, app.Rows("BankList"));
            app.SelectRow("BankList", "State Bank of India");
            // Cities and branches load after each pick, so each list is polled until it has rows.
            app.WaitFor(() => app.Rows("BankCityList").Count > 0, "the bank's cities");
            app.SelectRow("BankCityList", "Ahmedabad");
            app.WaitFor(() => app.Rows("BranchList").Count > 0, "the branches");
            Assert.Equal(new[] { "Navrangpura", "Maninagar" }, app.Rows("BranchList"));
            app.SelectRow("BranchList", "Maninagar");
            var ifsc = app.Find<Entry>("IFSCCODE");
            // The IFSC code arrives after the branch is picked, so it is polled for.
            app.WaitFor(() => ifsc.Text == "SBIN0001002", "the IFSC code");
            app.Type("AccountNameEntry", "Asha K Patel");
            // The bank page's success message has quote marks around it, unlike the other pages.
            Save(app, "\"Updated Successfully\"");

            Open(app, "l9.png");
            // On reopening, the bank, city and branch picks come back as the text of their search
            // entries.
            Assert.Equal(new[] { "State Bank of India", "Ahmedabad", "Maninagar", "SBIN0001002", "50100200300", "Asha K Patel" },
                new[] { "BankSearch", "BankCitySearch", "BranchSearch", "IFSCCODE", "AccountNoEntry", "AccountNameEntry" }.Select(n => app.Find<Entry>(n).Text));
            // A slash in the account name ("w/o") is saved as typed, unlike a slash in the
            // personal address.
            app.Type("AccountNameEntry", "Asha Patel w/o Kiran");
            Save(app, "\"Updated Successfully\"");
            Open(app, "l9.png");
            Assert.Equal("Asha Patel w/o Kiran", app.Find<Entry>("AccountNameEntry").Text);
        }
    }
}
