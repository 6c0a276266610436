/*
 * UI tests for the merit section: sign-up, login and logout, the profile photo, merit entries, and
 * document upload and download. Results are checked on screen and also on the backend, through
 * Accounts.Call and Newtonsoft.Json deserialization. LogIn waits for the profile photo.
 * OpenEntries taps the entries tile once the popup has cleared. Save expects the success alert and
 * a return to the profile. Network switching covers the offline paths: failing fetches and
 * uploads, and entries stored on the phone and sent on the next visit.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Velbeno.MERIT;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class MeritTests
    {
        // Job 17: sign up from the merit tile (jamat search and pick, document type and number); the same number again is refused; an empty form is not sent; a failed send says so.
        [Fact]
        public void SignsUpAndTheSameDocumentAgainIsAlreadyRegistered()
        {
            using var app = new AppDriver();
            app.TapTile("Merit.png");
            app.WaitForPage<MeritLogin>();
            // The expected answers are taken in order: a fresh sign-up is accepted, and the
            // identical one after it is refused.
            foreach (var answer in new[] { "\"Registeration Done Successfully\"", "You are already Registered please do Login !!!" })
            {
                app.Press("Sign UP");
                app.WaitForPage<MeritRegister>();
                app.WaitForNoPopup();
                foreach (var (field, text) in new[] { ("LastName", "Joshi"), ("FirstName", "Nita"), ("MiddleName", "R"), ("MobileNo", "9123456789"), ("JamatEntry", "raj") })
                    app.Type(field, text);
                // A three-letter prefix is enough to narrow the jamat list to one row.
                Assert.Equal(new[] { "Rajkot Jamat" }, app.Rows("JamatList"));
                app.SelectRow("JamatList", "Rajkot Jamat");
                // Picking a row copies the jamat name into the search entry.
                Assert.Equal("Rajkot Jamat", app.Find<Entry>("JamatEntry").Text);
                app.Pick("Document", "PAN CARD");
                app.Type("DocumentNo", "AAAPJ1234K");
                app.Press("Register Me");
                Assert.Equal(answer, app.WaitForAlert().Message);
                app.WaitForPage<MeritLogin>();
            }
            app.Press("Sign UP");
            app.WaitForPage<MeritRegister>();
            app.WaitForNoPopup();
            app.Press("Register Me");
            Assert.Equal("please fill all the fields", app.WaitForAlert().Message);
            // The backend's login route, given the document number and mobile number, must return
            // exactly one record.
            var user = JsonConvert.DeserializeObject<MERIT.People[]>(Accounts.Call("GET", "Merit_Api/Login/AAAPJ1234K/9123456789")).Single();
            // The stored names, jamat and document type must match what was typed and picked.
            Assert.Equal("Nita R Joshi Rajkot Jamat PAN CARD", $"{user.FirstName} {user.MiddleName} {user.LastName} {user.JamatName} {user.DocumentName}");
            // Only the jamat, document type and a new document number are filled, and the form
            // still goes out to be sent.
            app.Type("JamatEntry", "Rajkot Jamat");
            app.Pick("Document", "PAN CARD");
            app.Type("DocumentNo", "AAAPJ5678K");
            app.Press("Register Me");
            app.Network = false; // the check has gone out; the registration cannot
            Assert.Equal("Something went wrong", app.WaitForAlert().Message);
            app.WaitForNoPopup();
        }

        // Job 18: log in (the password is not kept on the phone); the profile shows name and photo; the tile then opens the profile; LOGOUT; a wrong password is refused.
        [Fact]
        public void LogsInShowsTheProfileAndLogsOut()
        {
            using var app = new AppDriver();
            LogIn(app);
            Assert.Equal("Ravi Shah", app.Find<Label>("FullNameLabel").Text);
            Assert.NotEmpty(Photo(app));
            // The locally stored merit profile has no password.
            Assert.Null(DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection().Get<XamarinForms.SQLite.MeritProfileSql>(1).password);
            app.Back();
            app.WaitForPage<profile1>();
            app.TapTile("Merit.png");
            app.WaitForPage<MeritProfile>();
            app.WaitForNoPopup();
            app.Press("LOGOUT");
            app.WaitForPage<MeritLogin>();
            app.Back();
            app.WaitForPage<profile1>();
            app.TapTile("Merit.png");
            app.WaitForPage<MeritLogin>();
            app.SubmitLogin("ABCDE1234F", "0000000000");
            Assert.Equal("Invalid 'Username' or 'password", app.WaitForAlert().Message);
            // After the refusal, the password entry is cleared.
            app.WaitFor(() => app.Find<Entry>("PasswordEntry").Text == "", "the cleared form");
            app.SubmitLogin("ABCDE1234F");
            app.WaitForPage<MeritProfile>();
            app.WaitForNoPopup();
            Assert.Equal("Ravi Shah", app.Find<Label>("FullNameLabel").Text);
        }

        // Job 19: Browse changes the profile photo: stored by the backend, shown, and loaded again after the next login; offline it says so and keeps the old one.
        [Fact]
        public void ChangesTheProfilePhoto()
        {
            using var app = new AppDriver();
            LogIn(app);
            app.PickFile = Path.Combine(app.Storage, "me #1.png");
            File.WriteAllBytes(app.PickFile, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0, 19, 255 });
            // The current photo is captured so it can be compared after the offline attempt fails.
            var before = Photo(app);
            app.Network = false;
            app.Press("Browse");
            // The first alert shows the picked file's path. The second alert shows the result.
            Assert.Equal(app.PickFile, app.WaitForAlert().Message);
            Assert.Equal("Error", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            app.Network = true;
            app.Reappear();
            // The failed upload leaves the earlier photo in place.
            Assert.Equal(before, Photo(app));
            app.Press("Browse");
            Assert.Equal(app.PickFile, app.WaitForAlert().Message);
            Assert.Equal("Profile Pic Is Updated", app.WaitForAlert().Message);
            Assert.Equal(File.ReadAllBytes(app.PickFile), Photo(app));
            app.Press("LOGOUT");
            app.WaitForPage<MeritLogin>();
            app.Back();
            app.WaitForPage<profile1>();
            // After logging in again, the photo comes from the backend and must still match the
            // picked file.
            app.LogIn<MeritProfile>("Merit.png", "ABCDE1234F");
            Assert.Equal(File.ReadAllBytes(app.PickFile), Photo(app));
        }

        // Job 20: a merit entry with address, bank and school fields, then one with only the school fields; SAVE AND UPDATE sends each.
        [Fact]
        public void AddsMeritEntries()
        {
            using var app = new AppDriver();
            LogIn(app);
            OpenEntries(app);
            // The name and jamat fields arrive filled from the profile.
            Assert.Equal("Shah Ravi M Kalol Jamat", string.Join(" ", new[] { "LastNameEntry", "FirstNameEntry", "MiddleNameEntry", "JamatEntry" }.Select(e => app.Find<Entry>(e).Text)));
            foreach (var (picker, item) in new[] { ("StatePicker", "Gujarat"), ("DistrictPicker", "Rajkot- 102"), ("CityPicker", "Gondal") })
            {
                // Each list loads only after the previous pick, so the test waits until the wanted
                // item is present.
                app.WaitFor(() => app.Find<Picker>(picker).Items.Contains(item), item);
                app.Pick(picker, item);
            }
            app.Type("BankSearch", "B");
            app.Type("BankSearch", "Bar");
            Assert.Equal(new[] { "Bank of Baroda" }, app.Rows("BankList"));
            // Each row is waited for, because every pick loads the list that comes next.
            foreach (var (list, row) in new[] { ("BankList", "Bank of Baroda"), ("BankCityList", "Ahmedabad"), ("BranchList", "Ashram Road") })
            {
                app.WaitFor(() => app.Rows(list).Contains(row), row);
                app.SelectRow(list, row);
            }
            app.WaitFor(() => app.Find<Entry>("IFSCCODE").Text == "BARB0ASHAHM", "the IFSC code");
            foreach (var (entry, text) in new[] { ("MotherNameEntry", "Gita"), ("EmailEntry", "ravi@example.org"), ("MobileNoEntry", "9876543210"), ("AddressEntry", "12 Station Road"), ("PincodeEntry", "360001"), ("AadhaarNoEntry", "123412341234"),
                ("TelephoneNoEntry", "0281222333"), ("BankAccountNoEntry", "00112233"), ("BankAccountNameEntry", "Ravi Shah"), ("InstituteNameEntry", "Model School"), ("InstituteAddressEntry", "Rajkot"), ("StandardEntry", "10th"), ("PercentageEntry", "91.5") })
                app.Type(entry, text);
            app.Find<DatePicker>("BirthDatePicker").Date = new DateTime(2008, 5, 17);
            app.Pick("GenderPicker", "Male");
            Save(app);
            foreach (var percentage in new[] { "", "8.5." }) // none, and one with a stray dot: both no number
            {
                OpenEntries(app);
                app.Type("InstituteNameEntry", "City College");
                app.Type("StandardEntry", "12th");
                app.Type("PercentageEntry", percentage);
                Save(app);
            }

            // Returns user 1's entries in the order they were saved.
            var saved = JsonConvert.DeserializeObject<GetMerit[]>(Accounts.Call("GET", "Merit_Api/GetMerit/1"));
            // In the school-only entries, unfilled fields come back as NULL and the pickers as
            // "select any". The date of birth is today's date, and a percentage that is not a
            // number is stored as 0.
            var schoolOnly = "Shah Ravi M NULL NULL NULL " + DateTime.Today.ToString("yyyy-MM-dd") + " NULL select any select any select any NULL Kalol Jamat NULL NULL NULL NULL NULL NULL NULL NULL City College NULL 0 12th select any 1";
            Assert.Equal(new[]
            {
                "Shah Ravi M Gita ravi@example.org 9876543210 2008-05-17 12 Station Road Gujarat Rajkot- 102 Gondal 360001 Kalol Jamat 123412341234 0281222333 " +
                "Bank of Baroda Ahmedabad Ashram Road 00112233 BARB0ASHAHM Ravi Shah Model School Rajkot 91.5 10th Male 1",
                schoolOnly, schoolOnly
            }, saved.Select(m => string.Join(" ", m.LastName, m.FirstName, m.MiddleName, m.MotherName, m.EmailId, m.MobileNo, m.DOB.ToString("yyyy-MM-dd"), m.Address, m.State, m.District, m.City,
                m.Pincode, m.JamatName, m.AdharCardNo, m.TelNo, m.BankName, m.BankCity, m.BranchName, m.AccountNo, m.IFSC, m.BankAccountName, m.SchoolName, m.SchoolAddress, m.Percentage, m.Standard, m.Gender, m.UserID)));
        }

        // Job 21: the entries are listed from the backend by standard, once each when the page shows again; tapping one fills the form read-only.
        [Fact]
        public void ListsMeritEntriesAndShowsOne()
        {
            using var app = new AppDriver();
            LogIn(app);
            foreach (var (school, standard) in new[] { ("Model School", "10th"), ("City College", "12th") })
                Accounts.Call("POST", $"Merit_Api/api/Merit1?LastName=Shah&State=Gujarat&DOB=05-17-2008&SchoolName={school}&Percentage=88.5&Standard={standard}&UserID=1", new StringContent("{}"));
            OpenEntries(app);
            // Each entry is listed by its standard.
            Assert.Equal(new[] { "10th", "12th" }, app.Rows("MeritEntryList"));
            app.Reappear();
            Assert.Equal(new[] { "10th", "12th" }, app.Rows("MeritEntryList"));
            app.SelectRow("MeritEntryList", "12th");
            Assert.Equal("City College 12th 88.5 Gujarat 2008-05-17", string.Join(" ", app.Find<Entry>("InstituteNameEntry").Text, app.Find<Entry>("StandardEntry").Text,
                app.Find<Entry>("PercentageEntry").Text, app.Find<Picker>("StatePicker").Title, app.Find<DatePicker>("BirthDatePicker").Date.ToString("yyyy-MM-dd")));
            // When an entry is only being viewed, the save button is hidden.
            Assert.False(app.Find<Button>("SaveButton").IsVisible);
        }

        // Job 21: an entry saved with the network off is listed from the phone, sent on the next visit with the network on, and then listed once.
        [Fact]
        public void SendsAnOfflineEntryOnceOnTheNextVisit()
        {
            using var app = new AppDriver();
            LogIn(app);
            app.Network = false;
            OpenEntries(app);
            // Opening the page offline gives two separate fetch-failure alerts.
            Assert.Equal("Error while Fatching", app.WaitForAlert().Message);
            Assert.Equal("Error while Fatching", app.WaitForAlert().Message);
            app.Type("InstituteNameEntry", "Model School");
            app.Type("StandardEntry", "9th");
            app.Type("PercentageEntry", "8.5.");
            Save(app);
            OpenEntries(app);
            // The entry saved offline is listed from the phone.
            Assert.Equal(new[] { "9th" }, app.Rows("MeritEntryList"));
            app.Back();
            app.WaitForPage<MeritProfile>();
            app.Network = true;
            // The backend still has nothing, because sending waits for the next visit with the
            // network on.
            Assert.Equal("[]", Accounts.Call("GET", "Merit_Api/GetMerit/1"));
            for (var visit = 0; visit < 2; visit++)
            {
                OpenEntries(app);
                Assert.Equal(new[] { "9th" }, app.Rows("MeritEntryList"));
                app.Back();
                app.WaitForPage<MeritProfile>();
            }
            // After two visits, the backend holds exactly one entry: the one saved offline.
            Assert.Equal("Model School", JsonConvert.DeserializeObject<GetMerit[]>(Accounts.Call("GET", "Merit_Api/GetMerit/1")).Single().SchoolName);
        }

        // Job 22: two documents uploaded (type and file) are listed, once each when the page shows again; offline the page and an upload say so.
        [Fact]
        public void UploadsDocuments()
        {
            using var app = new AppDriver();
            LogIn(app);
            app.Network = false;
            app.TapTile("d1.png");
            app.WaitForPage<MERIT.AddDoc>();
            // Opening the documents page offline reports the missing network straight away.
            Assert.Equal("No Internet", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            app.Pick("DocPicker", "Mark Sheet");
            app.PickFile = Path.Combine(app.Storage, "marks.2024.txt");
            File.WriteAllText(app.PickFile, "marks");
            app.Press("BROWSE");
            Assert.Equal("Error while Uploading Please Try Again", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            // After the failed upload, BROWSE can be used again.
            Assert.True(app.Find<Button>("BrowseButton").IsEnabled);
            app.Network = true;
            Assert.Empty(app.Rows("DocumentList"));
            foreach (var (type, name) in new[] { ("Mark Sheet", "marks.2024.txt"), ("Id Proof Copy", "id.card.pdf") })
            {
                app.Pick("DocPicker", type);
                app.PickFile = Path.Combine(app.Storage, name);
                File.WriteAllText(app.PickFile, name);
                app.Press("BROWSE");
                Assert.Equal("Your Document is Uploaded", app.WaitForAlert().Message);
            }
            app.WaitFor(() => app.Rows("DocumentList").Count == 2, "two documents");
            app.Reappear();
            // Everything before the last " | " gives the type and the stored name. The stored name
            // carries a 1_ or 2_ prefix in upload order.
            Assert.Equal(new[] { "Mark Sheet | 1_marks.2024.txt", "Id Proof Copy | 2_id.card.pdf" }, app.Rows("DocumentList").Select(r => r.Substring(0, r.LastIndexOf(" | "))));
        }

        // Job 23: tapping a listed document saves it under the phone storage's Velbeno/, byte for byte; offline it says so and the list stays usable.
        [Fact]
        public void DownloadsDocuments()
        {
            using var app = new AppDriver();
            LogIn(app);
            var files = new[] { ("marks.2024.bin", new byte[] { 0, 255, 13, 10, 128 }), ("id.card.pdf", new byte[] { 37, 80, 68, 70, 0, 1 }) };
            foreach (var (name, bytes) in files)
                Accounts.Call("POST", "Merit_Api/api/File/", new StringContent(JsonConvert.SerializeObject(new MERIT.fileDetail { FileID = 1, FileName = name, databyte = bytes, docname = "Mark Sheet" })));
            app.TapTile("d1.png");
            app.WaitForPage<MERIT.AddDoc>();
            app.WaitForNoPopup();
            app.Network = false;
            app.SelectRow("DocumentList", files[1].Item1);
            Assert.Equal("No Internet", app.WaitForAlert().Message);
            // After the offline failure, the list becomes usable again.
            app.WaitFor(() => app.Find<ListView>("DocumentList").IsEnabled, "the list enabled");
            app.Network = true;
            for (var i = 0; i < 2; i++)
            {
                var (name, bytes) = files[i];
                app.SelectRow("DocumentList", name);
                Assert.Equal("Your Document Is Downloaded And Saved on Your Internal Storage", app.WaitForAlert().Message);
                // The saved file's name carries the same position prefix as the list row, starting
                // at 1_.
                Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(app.Storage, "Velbeno", $"{i + 1}_{name}")));
            }
        }

        // Logged in, once the profile has its photo.
        static void LogIn(AppDriver app)
        {
            // LogIn then waits for the photo, so callers start from a fully loaded profile.
            app.LogInMerit();
            Photo(app);
        }

        static void OpenEntries(AppDriver app)
        {
            app.WaitForNoPopup();
            app.TapTile("a1.png");
            app.WaitForPage<MeritAdd>();
            app.WaitForNoPopup();
        }

        static void Save(AppDriver app)
        {
            app.Press("SAVE AND UPDATE");
            // This alert is the same whether the entry was sent or kept on the phone.
            Assert.Equal("Merit Details Filled Successfully", app.WaitForAlert().Message);
            app.WaitForPage<MeritProfile>();
        }

        // The photo the profile shows.
        static byte[] Photo(AppDriver app)
        {
            app.WaitFor(() => app.Find<Image>("ProfilePhoto").IsVisible, "the photo");
            return app.Shown("ProfilePhoto");
        }

    }
}
