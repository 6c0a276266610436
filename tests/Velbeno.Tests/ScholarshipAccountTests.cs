/*
 * Tests of the scholarship portal's account flows: sign-up, login, logout, refusal alerts, the
 * profile view and the photo change. Each test starts its own AppDriver run and drives the app as
 * a user would, by tapping, typing and waiting on conditions. Backend state is set or changed
 * directly through Send, which uses Accounts.Call as another client, so a test can alter data
 * between the app's loads. The helpers OpenProfile and LogIn expect a particular page on screen
 * and leave the screen settled for the next step.
 */
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class ScholarshipAccountTests
    {
        // Job 6: home scholarship tile, Sign UP, search and pick a jamat, fill the form, Register Me; OK returns to login.
        [Fact]
        public void SignUpRegistersWithThePickedJamat()
        {
            // The using declaration disposes the driver when the test ends, even when an assertion
            // throws, so the next test gets fresh folders and a fresh backend.
            using var app = new AppDriver();
            app.TapTile("scholarship.png");
            app.WaitForPage<login>();
            app.Press("Sign UP");
            app.WaitForPage<Register>();
            // Waiting until no popup is shown lets the page's loading finish before typing, and
            // the jamat rows asserted next come from that load.
            app.WaitForNoPopup();
            app.Type("JamatEntry", "RA");
            // The filter ignores case: "RA" keeps both Rajkot and Vadodara, which hold it as "Ra"
            // and "ra".
            Assert.Equal(new[] { "Rajkot Jamat", "Vadodara Jamat" }, app.Rows("JamatList"));
            // SelectRow matches on part of the row text, so "Vadodara" taps the row "Vadodara
            // Jamat", and the entry then takes that row's full text.
            app.SelectRow("JamatList", "Vadodara");
            Assert.Equal("Vadodara Jamat", app.Find<Entry>("JamatEntry").Text);
            Fill(app, "FirstNameEntry Nita", "MiddleNameEntry R", "LastNameEntry Shah", "EmailEntry nita@example.org", "MobileNoEntry 9123456780", "BankAccountEntry 60100", "AadharEntry 432143214321");
            app.Press("Register Me");
            Assert.Equal("\"Registeration Done Successfully\"", app.WaitForAlert().Message);
            app.WaitForPage<login>();
            app.WaitForNoPopup();
            LogIn(app, "60100", "9123456780"); // the backend's rule: bank account no and mobile
        }

        // Job 7: log in on the login page; the dashboard opens and the tile goes straight to it; LOGOUT returns to login.
        [Fact]
        public void LogInOpensTheDashboardUntilLogout()
        {
            using var app = new AppDriver();
            // Registering through the backend rather than through the app leaves an account ready,
            // so the test starts straight at the login page.
            Send("POST", "register/Asha/K/Patel/asha@example.org/9876543210/Pune%20Jamat/50100200300/123412341234", "Registeration Done Successfully");
            app.TapTile("scholarship.png");
            app.WaitForPage<login>();
            LogIn(app, "50100200300", Accounts.Mobile);
            Assert.Null(app.Find<Label>("PasswordLabel").Text); // the password is not kept on the phone
            // Back from the dashboard leads to the home page, and the tile then opens the
            // dashboard directly, without a login, until LOGOUT.
            app.Back();
            app.WaitForPage<profile1>();
            app.TapTile("scholarship.png");
            app.WaitForPage<profile>();
            app.Press("LOGOUT");
            app.WaitForPage<login>();
            app.Back();
            app.WaitForPage<profile1>();
            app.TapTile("scholarship.png");
            app.WaitForPage<login>();
        }

        // Jobs 6 and 7, error paths: no jamat, a bank account already registered, a wrong password, no network.
        [Fact]
        public void SignUpAndLogInRefuseWhatTheRulesForbid()
        {
            using var app = new AppDriver();
            // LogInScholarship registers bank account 50100200300, so a sign-up below with the
            // same account reaches the already-registered reply.
            app.LogInScholarship();
            app.Press("LOGOUT");
            app.WaitForPage<login>();
            app.Press("Sign UP");
            app.WaitForPage<Register>();
            app.WaitForNoPopup();
            // No jamat is filled in, so the form check fails first with "please fill all the
            // fields".
            Fill(app, "FirstNameEntry Asha", "MobileNoEntry 9000000000", "BankAccountEntry 50100200300");
            app.Press("Register Me");
            Assert.Equal("please fill all the fields", app.WaitForAlert().Message);
            app.Type("JamatEntry", "Pune");
            app.SelectRow("JamatList", "Pune");
            app.Press("Register Me");
            Assert.Equal("You are already Registered please do Login !!!", app.WaitForAlert().Message);
            app.WaitForPage<login>();
            app.WaitForNoPopup();

            // 9000000000 is not the registered mobile, and the backend's password rule refuses it.
            app.SubmitLogin("50100200300", "9000000000");
            Assert.Equal("Invalid 'Username' or 'password", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            // Joining both texts checks both entries in one assertion, which passes only when each
            // is empty or null.
            Assert.Equal("", app.Find<Entry>("UsernameEntry").Text + app.Find<Entry>("PasswordEntry").Text);

            // With the network off, the default password is the right one, so the "No Internet"
            // alert comes from the connectivity check and not from the backend.
            app.Network = false;
            app.SubmitLogin("50100200300");
            Assert.Equal("No Internet", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            Assert.IsType<login>(app.Page);
        }

        // Job 6 with the backend unreachable: the jamat list fails to load, the jamat entry still takes text,
        // and Register Me says so and takes down its spinner.
        [Fact]
        public void SignUpWithTheBackendUnreachableSaysSo()
        {
            using var app = new AppDriver();
            app.TapTile("scholarship.png");
            app.WaitForPage<login>();
            // The proxy changes only after the login page has loaded, so the first call to fail is
            // the Register page's jamat load.
            Handset.Phone.Proxy = "http://127.0.0.1:9/"; // nothing answers there
            app.Press("Sign UP");
            app.WaitForPage<Register>();
            Assert.Equal("Error while Fatching", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            app.Type("JamatEntry", "Pune");
            // The list stays empty after the failed load, yet the entry still takes the typed
            // text.
            Assert.Empty(app.Rows("JamatList"));
            Fill(app, "FirstNameEntry Asha", "MobileNoEntry 9000000000", "BankAccountEntry 50100200300");
            app.Press("Register Me");
            Assert.Equal("Something went wrong", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            Assert.IsType<Register>(app.Page);
        }

        // Job 8: the Profile tile shows the applicant's personal and family details and photo from the backend.
        [Fact]
        public void MyProfileShowsTheBackendsDetails()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            // These PUTs go straight to the backend after login, one per profile section, and the
            // path segments are the field values that the assertions below expect on screen.
            Send("PUT", "test/1/Kamla/123412341234/9876543210/asha@example.org/Female/0/12 Lake Road/Gujarat/Kalol/Area/382721/No/NULL/No/NULL/No/Temple/03-15-2004/Gandhinagar");
            Send("PUT", "family/1/Kiran/1/12 Lake Road/9000000001/kiran@example.org/Kamla/4/Home/9000000002/kamla@example.org/1/2/3/1/1/150000/0/0/400");
            OpenProfile(app);
            // The full name shows first name, last name, then middle name, built from the
            // registration that LogInScholarship made.
            Assert.Equal(new[] { "Asha Patel K", "2004-03-15T00:00:00", "Female", "Kamla", "asha@example.org", "9876543210", "Kalol Jamat", "12 Lake Road" },
                Texts(app, "Full_Name Dob Gender Mother_Name Email Mob jmt Addrs"));
            Assert.Equal(new[] { "Kiran", "12 Lake Road", "9000000001", "kiran@example.org", "1", "Kamla", "Home", "9000000002", "kamla@example.org", "4" },
                Texts(app, "Fthr_Name f_addrs f_no f_email f_occ Mthr_Name m_Addrs m_NO m_email m_Occ"));
            Assert.NotEmpty(app.Shown("img"));
            app.Back();
            // Only the mother's name changes here, so reading it after reopening shows whether the
            // page loaded again from the backend.
            Send("PUT", "test/1/Meera/123412341234/9876543210/asha@example.org/Female/0/12 Lake Road/Gujarat/Kalol/Area/382721/No/NULL/No/NULL/No/Temple/03-15-2004/Gandhinagar");
            OpenProfile(app);
            Assert.Equal("Meera", app.Find<Label>("Mother_Name").Text);
            app.Back();
            // With the network off, the page shows the phone's saved copy, so Meera from the last
            // load is still shown.
            app.Network = false;
            OpenProfile(app); // the phone's copy of the last load
            Assert.Equal("Meera", app.Find<Label>("Mother_Name").Text);
        }

        // Job 9: Edit Your Profile picture with a picked photo; the backend keeps it for the next login.
        [Fact]
        public void ChangedPhotoIsLoadedAgainAfterTheNextLogin()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            var photo = Path.Combine(app.Storage, "me #1.png");
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            app.PickFile = photo;
            OpenProfile(app);
            app.TapTile("Edit Your Profile picture");
            // Two alerts follow the pick: the first echoes the picked file's path and the second
            // reports the upload result.
            Assert.Equal(photo, app.WaitForAlert().Message);
            Assert.Equal("Profile Pic Is Updated", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            Assert.Equal(File.ReadAllBytes(photo), app.Shown("img"));
            app.Back();
            OpenProfile(app); // from the phone's copy
            Assert.Equal(File.ReadAllBytes(photo), app.Shown("img"));
            // no network: the upload fails and the phone's copy stays the photo the backend has
            app.Network = false;
            // The second file's bytes differ from the first photo's, so the later comparisons tell
            // which picture was kept.
            app.PickFile = Path.Combine(app.Storage, "other.png");
            File.WriteAllBytes(app.PickFile, new byte[] { 0x89, 0x50, 0x4E, 0x47, 4, 5, 6 });
            app.TapTile("Edit Your Profile picture");
            Assert.Equal(app.PickFile, app.WaitForAlert().Message);
            Assert.Equal("Error  please Try Again", app.WaitForAlert().Message);
            app.WaitForNoPopup();
            // The network comes back before the profile reopens, so the reload comes from the
            // backend, which must still hold the first photo.
            app.Network = true;
            app.Back();
            OpenProfile(app);
            Assert.Equal(File.ReadAllBytes(photo), app.Shown("img"));
            app.Back();
            app.WaitForPage<profile>();
            app.Press("LOGOUT");
            app.WaitForPage<login>();
            // The photo must survive a LOGOUT and a fresh login.
            LogIn(app, "50100200300", Accounts.Mobile);
            OpenProfile(app);
            Assert.Equal(File.ReadAllBytes(photo), app.Shown("img"));
        }

        /// <summary>
        /// Expects the dashboard on screen; callers read labels only after DetailsScroll becomes
        /// visible.
        /// </summary>
        static void OpenProfile(AppDriver app)
        {
            app.WaitForPage<profile>();
            app.TapTile("Profile.png");
            app.WaitForPage<My_Info>();
            app.WaitFor(() => app.Find<ScrollView>("DetailsScroll").IsVisible, "the profile");
        }

        /// <summary>
        /// Logs in from the login page on screen, then waits for the dashboard and for the popup to
        /// go, so the next step sees a settled screen.
        /// </summary>
        static void LogIn(AppDriver app, string user, string password)
        {
            app.SubmitLogin(user, password);
            app.WaitForPage<profile>();
            app.WaitForNoPopup();
        }

        // Each "name text" types the text into the entry of that name.
        static void Fill(AppDriver app, params string[] fields)
        {
            foreach (var field in fields)
                app.Type(field.Split(' ', 2)[0], field.Split(' ', 2)[1]);
        }

        /// <summary>
        /// Reads each named label's Text in the order given, so the result lines up with the
        /// expected array.
        /// </summary>
        static string[] Texts(AppDriver app, string names) => System.Array.ConvertAll(names.Split(' '), name => app.Find<Label>(name).Text);

        /// <summary>
        /// Paths get the velbeno_testing1/ prefix. The backend replies with a JSON string, so the
        /// expected answer is wrapped in quotes, and the default answer is the reply to an update.
        /// </summary>
        static void Send(string method, string path, string answer = "Updated Successfully") =>
            Assert.Equal($"\"{answer}\"", Accounts.Call(method, "velbeno_testing1/" + path, new StringContent("{}")));
    }
}
