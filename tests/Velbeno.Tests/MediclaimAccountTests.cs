/*
 * UI tests for the mediclaim account pages: sign-up, login and logout, the profile photo, and the
 * personal and bank details. Each test drives a fresh AppDriver, which taps tiles, presses
 * buttons, types into named fields and waits for pages, alerts and the popup to clear. Accounts
 * reaches the backend directly when a test needs a member to exist before the app is used. Outages
 * are simulated in two ways: the network is switched off, or the phone's proxy is set to something
 * unreachable. The helpers LogInAgain and OpenDetails hold the step orders that several tests
 * share.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using Velbeno.Mediclaim;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class MediclaimAccountTests
    {
        // Job 24: sign up from the mediclaim tile (blank fields refused); the same document number again is refused.
        [Fact]
        public void SignsUpOnceThenLogsIn()
        {
            // The using disposes the driver when the test ends, so no app state carries over into
            // the next test.
            using var app = new AppDriver();
            app.TapTile("m5.png");
            app.WaitForPage<LoginMed>();
            // Both passes sign up with identical data, so the second pass must be refused because
            // the first one's account is still on the backend.
            foreach (var alreadyRegistered in new[] { false, true })
            {
                app.Press("Sign UP");
                app.WaitForPage<RegisterMed>();
                // Waiting for the popup to clear first keeps the press from landing while the page
                // is still loading.
                app.WaitForNoPopup();
                app.Press("Register Me");
                // Nothing has been typed yet, so this checks that a blank form is refused before
                // anything is sent.
                Assert.Equal("please fill all the fields", app.WaitForAlert().Message);
                app.Type("LastName", "Shah");
                app.Type("FirstName", "Nita");
                app.Type("MiddleName", "P");
                app.Type("MobileNo", "9123456780");
                // The lowercase search text still finds the jamat, so the match ignores case.
                app.Type("JamatEntry", "rajkot");
                // Exactly one row is expected, not just a row containing the jamat.
                Assert.Equal(new[] { "Rajkot Jamat" }, app.Rows("JamatList"));
                app.SelectRow("JamatList", "Rajkot Jamat");
                app.Pick("Document", "ADHAR CARD");
                app.Type("DocumentNo", "111122223333");
                app.Press("Register Me");
                var alert = app.WaitForAlert();
                // The first pass expects the backend's reply with its surrounding quotes. The
                // second pass expects the refusal text, which has none.
                Assert.Equal(alreadyRegistered ? "You are already Registered please do Login !!!" : "\"Registeration Done Successfully\"", alert.Message);
                app.WaitForPage<LoginMed>();
            }
            // The document number and mobile number given at sign-up are what log the member in.
            app.SubmitLogin("111122223333", "9123456780");
            app.WaitForPage<ProfileMed>();
            app.WaitForNoPopup();
            // The label shows the first and last names only; the middle name is left out.
            Assert.Equal("Nita Shah", app.Find<Label>("FullNameLabel").Text);
        }

        // Job 24 with the trust's server down (the phone has a network): the jamat search and Register Me report it, the spinner goes.
        [Fact]
        public void SignUpWithTheServerDown()
        {
            using var app = new AppDriver();
            app.TapTile("m5.png");
            app.WaitForPage<LoginMed>();
            // This is set after the login page has loaded. HTTP requests now fail while the phone
            // still reports a network.
            Handset.Phone.Proxy = "http://127.0.0.1:9";
            app.Press("Sign UP");
            app.WaitForPage<RegisterMed>();
            // The jamat list is fetched as soon as the page opens, so the failure alert comes
            // before anything is typed.
            Assert.Equal("Error while Fatching", app.WaitForAlert().Message);
            // Only some fields are filled, yet the alert expected next is the send failure, not
            // the blank-fields refusal.
            app.Type("JamatEntry", "Rajkot Jamat");
            app.Type("FirstName", "Nita");
            app.Pick("Document", "ADHAR CARD");
            app.Type("DocumentNo", "111122223333");
            app.Press("Register Me");
            Assert.Equal("Something went wrong", app.WaitForAlert().Message);
            app.WaitForNoPopup();
        }

        // Job 25: a wrong password is refused; log in shows name and photo; the tile then opens the profile; LOGOUT returns to login.
        [Fact]
        public void LogsInAndOut()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            app.Press("LOGOUT");
            app.WaitForPage<LoginMed>();
            // This is the seeded member's document number with a password that does not match.
            app.SubmitLogin("PQRST6789K", "0000000000");
            Assert.Equal("Invalid 'Username' or 'password", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            app.SubmitLogin("PQRST6789K");
            app.WaitForPage<ProfileMed>();
            app.WaitForNoPopup();
            Assert.Equal("Meena Desai", app.Find<Label>("FullNameLabel").Text);
            // the phone keeps no copy of the password
            Assert.Null(DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection().Get<XamarinForms.SQLite.SqlMediclaim>(1).password);
            // The photo loads after the name, so the test waits for it separately.
            app.WaitFor(() => app.Find<Image>("ProfilePhoto").IsVisible, "the photo");
            app.Back();
            app.WaitForPage<profile1>();
            // While the member is logged in, the tile skips the login page and goes straight to
            // the profile.
            app.TapTile("m5.png");
            app.WaitForPage<ProfileMed>();
            app.WaitForNoPopup();
            app.Press("LOGOUT");
            app.WaitForPage<LoginMed>();
            app.Back();
            app.WaitForPage<profile1>();
            // After LOGOUT, the same tile leads back to the login page.
            app.TapTile("m5.png");
            app.WaitForPage<LoginMed>();
        }

        // Job 26: Browse stores the picked photo with the backend; it shows, and shows again after the next login.
        [Fact]
        public void ChangesThePhoto()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            app.WaitFor(() => app.Find<Image>("ProfilePhoto").IsVisible, "the photo");
            // The file name contains a space and a '#', and the upload is still expected to
            // succeed.
            var photo = Path.Combine(app.Storage, "me #2.png");
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAAAAADRSSBWAAAAC0lEQVR4nGNg+A8AAQIBAEK+vGgAAAAASUVORK5CYII="));
            // PickFile is the path the file picker returns when Browse is pressed.
            app.PickFile = photo;
            app.Press("Browse");
            // Two alerts come in order: first one titled File Location, then the upload's result.
            Assert.Equal("File Location", app.WaitForAlert().Title);
            Assert.Equal("Profile Pic Is Updated", app.WaitForAlert().Message);
            app.WaitFor(() => app.Find<Image>("ProfilePhoto").IsVisible, "the photo");
            // Shown returns the bytes the image displays, and these must match the picked file
            // exactly.
            Assert.Equal(File.ReadAllBytes(photo), app.Shown("ProfilePhoto"));
            // A new login loads the photo from the backend, so this checks that the upload was
            // really stored there.
            LogInAgain(app);
            app.WaitFor(() => app.Find<Image>("ProfilePhoto").IsVisible, "the photo");
            Assert.Equal(File.ReadAllBytes(photo), app.Shown("ProfilePhoto"));
            // no network: the upload fails, the user is told, the spinner goes and the phone keeps the backend's photo
            app.Network = false;
            app.PickFile = Path.Combine(app.Storage, "other.png");
            File.WriteAllBytes(app.PickFile, new byte[] { 0x89, 0x50, 0x4E, 0x47, 4, 5, 6 });
            app.Press("Browse");
            Assert.Equal("File Location", app.WaitForAlert().Title);
            Assert.Equal("Error", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            app.Network = true;
            // Showing the page again after the failed upload still gives the photo stored earlier,
            // not the picked file.
            app.Reappear();
            Assert.Equal(File.ReadAllBytes(photo), app.Shown("ProfilePhoto"));
        }

        // Job 27: personal details from the backend's lists and typed; SAVE AND UPDATE; after the next login reopening shows them.
        [Fact]
        public void SavesPersonalDetails()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            OpenDetails(app);
            // The same registration values are expected on both visits, before and after saving.
            var registered = new[] { "Desai", "Meena", "R", "Kalol Jamat", "PQRST6789K" };
            // the first visit shows the registration, not the page's placeholder row
            Assert.Equal(registered, Texts(app, "LastNameEntry", "FirstNameEntry", "MiddleNameEntry", "JamatEntry", "DocumentNoEntry"));
            app.Pick("GenderPicker", "Female");
            app.Pick("StatePicker", "Gujarat");
            // Districts load only after a state is picked, and cities only after a district, hence
            // the waits between picks.
            app.WaitFor(() => app.Find<Picker>("DistrictPicker").Items.Count > 0, "the districts");
            app.Pick("DistrictPicker", "Rajkot- 102");
            app.WaitFor(() => app.Find<Picker>("CityPicker").Items.Count > 0, "the cities");
            app.Pick("CityPicker", "Gondal");
            // These pairs are typed now and compared again after the next login.
            var typed = new[] { ("MotherNameEntry", "Kamla"), ("AlternativeNoEntry", "9000000001"), ("AddressEntry", "12/B Station Road"), ("PincodeEntry", "360311"), ("FamilyMembersEntry", "4"), ("OccupationEntry", "Tailor"), ("EarningMembersEntry", "2"), ("FamilyIncomeEntry", "180000") };
            foreach (var (entry, text) in typed)
                app.Type(entry, text);
            app.Press("SAVE AND UPDATE");
            Assert.Equal("Updated Successfully", app.WaitForAlert().Message);
            app.WaitForPage<ProfileMed>();
            LogInAgain(app);
            OpenDetails(app);
            Assert.Equal(registered, Texts(app, "LastNameEntry", "FirstNameEntry", "MiddleNameEntry", "JamatEntry", "DocumentNoEntry"));
            foreach (var (entry, text) in typed)
                Assert.Equal(text, app.Find<Entry>(entry).Text);
            // The pickers show the saved choice as their Title. The document type comes from the
            // seeded registration; it is not picked here.
            foreach (var (picker, title) in new[] { ("GenderPicker", "Female"), ("StatePicker", "Gujarat"), ("DistrictPicker", "Rajkot- 102"), ("CityPicker", "Gondal"), ("DocumentPicker", "PAN CARD") })
                Assert.Equal(title, app.Find<Picker>(picker).Title);
            // saved with no network, the details reach the backend on the next visit
            app.Network = false;
            app.Type("AddressEntry", "14/C Station Road");
            app.Press("SAVE AND UPDATE");
            Assert.Equal("Updated Successfully", app.WaitForAlert().Message);
            app.WaitForPage<ProfileMed>();
            app.Network = true;
            // Opening the page with the network back on sends the change saved offline, so the new
            // address shows.
            OpenDetails(app);
            Assert.Equal("14/C Station Road", app.Find<Entry>("AddressEntry").Text);
        }

        // Jobs 27 and 28 for a member signed up with no middle name: a family count that is not a whole number is refused on either tab; then both tabs save.
        [Fact]
        public void SavesDetailsWithoutMiddleName()
        {
            using var app = new AppDriver();
            // The empty path segment between the first and last names registers the member with no
            // middle name.
            Assert.Equal("\"Registeration Done Successfully\"", Accounts.Call("POST", $"Mediclaim_Api/Register/Nita//Shah/{Accounts.Mobile}/Rajkot%20Jamat/111122223333/ADHAR%20CARD", new StringContent("{}")));
            app.LogIn<ProfileMed>("m5.png", "111122223333");
            OpenDetails(app);
            // A family count of "4.5" is not a whole number, so saving must be refused.
            app.Type("FamilyMembersEntry", "4.5");
            app.Press("SAVE AND UPDATE");
            Assert.Equal("Please Fill Proper Details", app.WaitForAlert().Message);
            // Saving from the bank tab checks the same family count and refuses it in the same
            // way.
            app.SelectTab("BANK DETAILS");
            app.WaitFor(() => app.Page.Title == "BANK DETAILS", "the bank tab");
            app.Press("SAVE AND UPDATE");
            Assert.Equal("Please Fill Proper Details", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            app.Type("FamilyMembersEntry", "4");
            app.Type("BankAccountNoEntry", "30405060708");
            app.Press("SAVE AND UPDATE");
            // A save from the bank tab expects the backend's quoted reply. The save from the
            // personal tab below expects the text without quotes.
            Assert.Equal("\"Updated Successfully\"", app.WaitForAlert().Message);
            app.WaitForPage<ProfileMed>();
            OpenDetails(app);
            app.Press("SAVE AND UPDATE");
            Assert.Equal("Updated Successfully", app.WaitForAlert().Message);
            app.WaitForPage<ProfileMed>();
        }

        // Job 28: bank, city and branch from the lists, the IFSC code following; SAVE AND UPDATE; after the next login reopening shows them.
        [Fact]
        public void SavesBankDetails()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            OpenDetails(app);
            app.SelectTab("BANK DETAILS");
            // The search is typed one letter at a time, narrowing the list down to one bank.
            foreach (var typed in new[] { "b", "ba", "bar" })
                app.Type("BankSearch", typed);
            Assert.True(app.Find<StackLayout>("BankScroll").IsVisible);
            Assert.Equal(new[] { "Bank of Baroda" }, app.Rows("BankList"));
            app.SelectRow("BankList", "Bank of Baroda");
            // Picking the bank loads exactly two cities. A city then loads its branches, and a
            // branch fills in the IFSC code.
            app.WaitFor(() => app.Rows("BankCityList").Count == 2, "the bank's cities");
            Assert.True(app.Find<StackLayout>("CityScroll").IsVisible);
            app.SelectRow("BankCityList", "Ahmedabad");
            app.WaitFor(() => app.Rows("BranchList").Count == 1, "the branches");
            app.SelectRow("BranchList", "Ashram Road");
            app.WaitFor(() => app.Find<Entry>("IFSCCODE").Text == "BARB0ASHAHM", "the IFSC code");
            app.Type("BankAccountNoEntry", "30405060708");
            app.Type("BankAccountName", "Meena R Desai");
            app.Press("SAVE AND UPDATE");
            Assert.Equal("\"Updated Successfully\"", app.WaitForAlert().Message);
            app.WaitForPage<ProfileMed>();
            LogInAgain(app);
            OpenDetails(app);
            app.SelectTab("BANK DETAILS");
            // After the new login, each search entry holds the saved choice, in the same order as
            // the names.
            Assert.Equal(new[] { "Bank of Baroda", "Ahmedabad", "Ashram Road", "BARB0ASHAHM", "30405060708", "Meena R Desai" },
                Texts(app, "BankSearch", "BankCitySearch", "BranchSearch", "IFSCCODE", "BankAccountNoEntry", "BankAccountName"));
        }

        /// <summary>
        /// Clears any popup, logs out, returns to the home page and logs in again as the seeded
        /// member, ending on the loaded profile.
        /// </summary>
        static void LogInAgain(AppDriver app)
        {
            app.WaitForNoPopup();
            app.Press("LOGOUT");
            app.WaitForPage<LoginMed>();
            app.Back();
            app.WaitForPage<profile1>();
            app.LogIn<ProfileMed>("m5.png", "PQRST6789K");
        }

        // From the profile's l5.png tile, once the page has its lists and the backend's record.
        static void OpenDetails(AppDriver app)
        {
            app.TapTile("l5.png");
            // The page shown is a child of PersonalMed, so the check is on Parent rather than on
            // the page itself.
            app.WaitFor(() => app.Page.Parent is PersonalMed, "PersonalMed");
            app.WaitForNoPopup();
            // The state list filling up marks the point where the page has its lists loaded.
            app.WaitFor(() => app.Find<Picker>("StatePicker").Items.Count > 0, "the states");
        }

        /// <summary>
        /// Reads the Text of each named Entry, in the order the names are given.
        /// </summary>
        static string[] Texts(AppDriver app, params string[] entries) => Array.ConvertAll(entries, name => app.Find<Entry>(name).Text);
    }
}
