using System.IO;
using Handset;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class ScholarshipDocumentsTests
    {
        // Job 14: pick a document type, BROWSE a file; the app sends it and the list shows it (four documents,
        // one with two dots in its name and one with no extension).
        [Fact]
        public void UploadedDocumentsAreListed()
        {
            using var app = new AppDriver();
            OpenDocuments(app, true);
            Upload(app, "Aadhar Card", "aadhar.pdf", 1);
            Upload(app, "Ration Card", "ration.jpg", 2);
            Upload(app, "Bank PassBook scan", "pass.book.pdf", 3);
            Upload(app, "Electricity Bill", "bill", 4);
            var rows = app.Rows("DocumentList");
            Assert.Contains("aadhar_1.pdf | Aadhar Card", rows[0]);
            Assert.Contains("ration_1.jpg | Ration Card", rows[1]);
            Assert.Contains("pass.book_1.pdf | Bank PassBook scan", rows[2]);
            Assert.Contains("bill_1 | Electricity Bill", rows[3]);
        }

        // Job 15: tapping a listed document saves its bytes under the storage's Velbeno folder and says so; the app reads it back from there.
        [Fact]
        public void TappedDocumentIsSavedByteForByte()
        {
            using var app = new AppDriver();
            OpenDocuments(app, true);
            var files = new[] { Upload(app, "Aadhar Card", "aadhar.pdf", 1), Upload(app, "Ration Card", "ration.jpg", 2) };
            foreach (var (file, name) in new[] { (files[1], "2_ration_1.jpg"), (files[0], "1_aadhar_1.pdf") })
            {
                app.SelectRow("DocumentList", name);
                Assert.Equal("Your Document Is Downloaded And Saved on Your Internal Storage", app.WaitForAlert().Message);
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(app.Storage, "Velbeno", name)));
                Assert.Equal(File.ReadAllText(file), DependencyService.Get<ISaveAndLoad>().LoadText(name));
            }
        }

        // Jobs 14 and 15 when they fail: an upload or download with the backend unreachable, a download
        // offline, and an upload after a download each leave the list, type picker and BROWSE usable.
        [Fact]
        public void FailedUploadOrDownloadLeavesThePageUsable()
        {
            using var app = new AppDriver();
            OpenDocuments(app, true);
            Upload(app, "Aadhar Card", "aadhar.pdf", 1);
            Upload(app, "Ration Card", "ration.jpg", 2);
            var route = Phone.Proxy;
            Phone.Proxy = "http://127.0.0.1:9/"; // nothing answers there
            app.Pick("DocPicker", "Electricity Bill");
            app.PickFile = Write(app, "bill.pdf", 3);
            app.Press("BROWSE");
            Assert.Equal("Error while Uploading Please Try Again", app.WaitForAlert().Message);
            WaitUsable(app);
            app.SelectRow("DocumentList", "1_aadhar_1.pdf");
            Assert.Equal("Error While Downloading", app.WaitForAlert().Message);
            WaitUsable(app);
            Phone.Proxy = route;
            app.Network = false;
            app.SelectRow("DocumentList", "2_ration_1.jpg");
            Assert.Equal("No Internet", app.WaitForAlert().Message);
            WaitUsable(app);
            app.Network = true;
            app.SelectRow("DocumentList", "1_aadhar_1.pdf");
            Assert.Equal("Your Document Is Downloaded And Saved on Your Internal Storage", app.WaitForAlert().Message);
            WaitUsable(app);
            Upload(app, "Electricity Bill", "bill.pdf", 3);
            WaitUsable(app);
        }

        // Job 16: VIEW AND CONFIRM shows the records that were filled: after the next login, those the backend holds;
        // offline, after a bank Save, the phone's copies. CONFIRM hides the four Save buttons, also after the next login.
        [Fact]
        public void ConfirmingLocksTheDetailPages()
        {
            using var app = new AppDriver();
            app.LogInScholarship();
            ScholarshipDetailsTests.Open(app, "l5.png");
            app.Type("MotherNameEntry", "Meera Patel");
            ScholarshipDetailsTests.Save(app, "Updated Successfully");
            ScholarshipDetailsTests.Open(app, "l8.png");
            app.Type("FatherNameEntry", "Kiran Patel");
            ScholarshipDetailsTests.Save(app, "Updated Successfully");
            ScholarshipDetailsTests.Open(app, "l6.png");
            ScholarshipDetailsTests.FillSchool(app, "2019-2020", "Sunrise School", "X STD", "15000");
            ScholarshipDetailsTests.Save(app, "School Details Filled Successfully");
            ScholarshipDetailsTests.Open(app, "l9.png");
            app.Type("AccountNameEntry", "Asha K Patel");
            ScholarshipDetailsTests.Save(app, "\"Updated Successfully\"");
            app.Network = false;
            Assert.Contains("Bank_Account_No1 : 50100200300,Bank_Account_Name1 : Asha K Patel", ViewDetails(app));
            app.Network = true;
            app.Back();
            app.WaitForPage<profile>();
            LogOutAndIn(app);
            var details = ViewDetails(app);
            foreach (var value in new[] { "Mother_Name : Meera Patel", "Mname : Kiran Patel", "School_Name : Sunrise School", "BankAccNo : 50100200300" })
                Assert.Contains(value, details);
            app.Press("CONFIRM");
            var ask = app.WaitForAlert();
            Assert.Equal(("OK", "CANCEL"), (ask.Accept, ask.Cancel));
            Assert.Equal("Your details are confirmed", app.WaitForAlert().Message);
            app.Back();
            app.WaitForPage<profile>();
            AssertNoSaveButtons(app);
            LogOutAndIn(app);
            AssertNoSaveButtons(app);
        }

        // Jobs 16 and 14, error paths: VIEW AND CONFIRM before login only alerts; BROWSE without a type
        // asks for one; a cancelled pick sends nothing.
        [Fact]
        public void ConfirmBeforeLoginAndBrowseWithoutTypeOrFileSendNothing()
        {
            using var app = new AppDriver();
            app.OpenMenu("VIEW AND CONFIRM");
            app.WaitForPage<Isconfirm>();
            Assert.Equal("Something went wrong", app.WaitForAlert().Message);
            Assert.True(string.IsNullOrEmpty(app.Find<Label>("Details").Text));
            Assert.False(app.Find<Button>("ConfirmButton").IsVisible);
            app.Back();
            app.WaitForPage<profile1>();
            OpenDocuments(app, true);
            app.PickFile = Write(app, "aadhar.pdf", 1);
            app.Press("BROWSE");
            Assert.Equal("Error Please select The Document Type", app.WaitForAlert().Message);
            app.Pick("DocPicker", "Aadhar Card");
            app.PickFile = null;
            app.Press("BROWSE");
            Assert.Equal("Please Select The File", app.WaitForAlert().Message);
            app.Back();
            app.WaitForPage<profile>();
            OpenDocuments(app, false);
            Assert.Empty(app.Rows("DocumentList"));
        }

        // The documents tile of the dashboard (logging in first), once the list has loaded.
        static void OpenDocuments(AppDriver app, bool logIn)
        {
            if (logIn)
                app.LogInScholarship();
            app.TapTile("d1.png");
            app.WaitForPage<AddDoc>();
            app.WaitForNoPopup();
        }

        // Waits until the list, the type picker and BROWSE can be used.
        static void WaitUsable(AppDriver app)
        {
            var list = app.Find<ListView>("DocumentList");
            app.WaitFor(() => list.IsEnabled && !list.IsRefreshing && app.Find<Picker>("DocPicker").IsEnabled && app.Find<Button>("BrowseButton").IsEnabled, "the page usable");
        }

        // Picks the type and the file, BROWSE; waits for the upload's alert and the refreshed list.
        static string Upload(AppDriver app, string type, string name, byte seed)
        {
            app.Pick("DocPicker", type);
            app.PickFile = Write(app, name, seed);
            app.Press("BROWSE");
            Assert.Equal("Your Document is Uploaded", app.WaitForAlert().Message);
            app.WaitFor(() => app.Rows("DocumentList").Count == seed, "the document listed");
            return app.PickFile;
        }

        // A file on this machine, in the run's folder (removed with it).
        static string Write(AppDriver app, string name, byte seed)
        {
            var path = Path.Combine(Path.GetDirectoryName(app.Storage), name);
            File.WriteAllBytes(path, new byte[] { seed, 0, 255, (byte)(seed * 7) });
            return path;
        }

        // Opens VIEW AND CONFIRM from the side menu; the details shown once CONFIRM is offered.
        static string ViewDetails(AppDriver app)
        {
            app.OpenMenu("VIEW AND CONFIRM");
            app.WaitForPage<Isconfirm>();
            app.WaitFor(() => app.Find<Button>("ConfirmButton").IsVisible, "CONFIRM");
            return app.Find<Label>("Details").Text;
        }

        static void LogOutAndIn(AppDriver app)
        {
            app.Press("LOGOUT");
            app.WaitFor(() => app.Page is login, "the login page");
            app.SubmitLogin("50100200300");
            app.WaitForPage<profile>();
            app.WaitForNoPopup();
        }

        static void AssertNoSaveButtons(AppDriver app)
        {
            foreach (var tile in new[] { "l5.png", "l6.png", "l8.png", "l9.png" })
            {
                ScholarshipDetailsTests.Open(app, tile);
                Assert.False(app.Find<Button>("SaveButton").IsVisible, tile);
                app.Back();
                app.WaitForPage<profile>();
            }
        }
    }
}
