/*
 * UI tests for the mediclaim record pages reached from the profile: claims, follow-ups, medicines
 * and uploaded documents. Records are saved online and offline and then listed, and a tapped
 * record is checked to show read-only. Open taps a tile and waits until the profile is replaced.
 * Save presses SAVE, checks the alert and waits to be back on the profile. Online saves expect the
 * backend's quoted reply, while saves made offline expect the same words without quotes. A record
 * saved offline is expected to be sent when its page is next opened with the network on.
 */
using System;
using System.IO;
using System.Linq;
using Velbeno.Mediclaim;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class MediclaimRecordsTests
    {
        // Job 29: two claims saved from the m2 tile; reopened, both are listed; a tapped one shows read-only.
        [Fact]
        public void SavesClaimsAndShowsOneReadOnly()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            // The two claims differ in patient, doctor, organisation help and phone, so the
            // read-only view can tell them apart.
            foreach (var (patient, doctor, help, phone) in new[] { ("Kiran Desai", "Dr Mehta", "YES", "02764 222333"), ("Nila Desai", "Dr Shah", "NO", "02764 444555") })
            {
                Open(app, "m2.png");
                app.Type("Name_Of_Patient", patient);
                app.Type("Age_of_patient", "42");
                app.Type("Doctor_Name", doctor);
                app.Type("Hospital_Name", "Civil Hospital " + doctor);
                app.Type("Telephone_No", phone);
                app.Type("Mobile_No", "9898989898");
                app.Type("Email_ID", "kiran.desai@example.org");
                app.Type("Address", "12/4 Station Road, Kalol");
                app.Type("Disease", "Kidney stone");
                app.Pick("OrgHelpPicker", help);
                app.Type("OrgHelpEntry", "Kalol Jamat");
                app.Pick("HelpReceivedPicker", "YES");
                app.Type("HelpReceivedEntry", "5000");
                Save(app, "\"Updated Successfully\"");
            }

            Open(app, "m2.png");
            // Each row reads "doctor | patient", listed in the order the claims were saved.
            Assert.Equal(new[] { "Dr Mehta | Kiran Desai", "Dr Shah | Nila Desai" }, app.Rows("ClaimList"));
            // The row is chosen by the doctor part of its text.
            app.SelectRow("ClaimList", "Dr Shah");
            Assert.Equal("Civil Hospital Dr Shah", app.Find<Entry>("Hospital_Name").Text);
            Assert.Equal("02764 444555", app.Find<Entry>("Telephone_No").Text);
            // The saved answer shows as the picker's Title.
            Assert.Equal("NO", app.Find<Picker>("OrgHelpPicker").Title);
            Assert.Equal("5000", app.Find<Entry>("HelpReceivedEntry").Text);
            Assert.Equal("12/4 Station Road, Kalol", app.Find<Entry>("Address").Text);
            // Both must be false: the form fields are read-only, and SAVE is disabled.
            Assert.False(app.Find<Entry>("Disease").IsEnabled || app.Find<Button>("SaveButton").IsEnabled);
            // Showing the page again must not add the claims to the list a second time.
            app.Reappear();
            Assert.Equal(new[] { "Dr Mehta | Kiran Desai", "Dr Shah | Nila Desai" }, app.Rows("ClaimList"));
        }

        // Job 29 offline: a claim saved offline is sent on the next visit online, then listed.
        [Fact]
        public void SendsAClaimSavedOfflineOnTheNextVisit()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            app.Network = false;
            Open(app, "m2.png");
            app.Type("Name_Of_Patient", "Kiran Desai");
            app.Type("Doctor_Name", "Dr Mehta");
            app.Type("Hospital_Name", "Civil Hospital, Sector 7/B");
            // The offline save expects the unquoted text because no backend reply arrives.
            Save(app, "Updated Successfully");

            app.Network = true;
            // Opening the page online sends the stored claim, which is then listed exactly once.
            Open(app, "m2.png");
            Assert.Equal(new[] { "Dr Mehta | Kiran Desai" }, app.Rows("ClaimList"));
        }

        // Job 30: two follow-ups added (name, monthly amount, dates); VIEW lists them; a tapped one shows in the form.
        [Fact]
        public void AddsFollowUpsAndViewsThem()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            // ToDate is five months after FromDate, on the 30th. For months 1, 3 and 2 that gives
            // months 6, 8 and 7, each of which has a 30th. A start month above 7 would throw.
            foreach (var (name, amount, month) in new[] { ("Dialysis", "1200", 1), ("Physiotherapy", "800", 3), ("Blood tests", "500/-", 2) })
            {
                Open(app, "follup.png");
                app.Type("NameOfFollowUp", name);
                app.Type("MonthlyReqAmount", amount);
                app.Find<DatePicker>("FromDate").Date = new DateTime(2024, month, 1);
                app.Find<DatePicker>("ToDate").Date = new DateTime(2024, month + 5, 30);
                Save(app, "\"Updated Successfully\"");
            }

            Open(app, "follup.png");
            app.Press("VIEW");
            // VIEW loads the list, so the test waits for all three rows.
            app.WaitFor(() => app.Rows("FollowUpList").Count == 3, "three follow-ups");
            Assert.Equal(new[] { "Dialysis", "Physiotherapy", "Blood tests" }, app.Rows("FollowUpList"));
            // The second follow-up started in month 3, so its dates read back as month 3 day 1 and
            // month 8 day 30.
            app.SelectRow("FollowUpList", "Physiotherapy");
            Assert.Equal("800", app.Find<Entry>("MonthlyReqAmount").Text);
            Assert.Equal(new DateTime(2024, 3, 1), app.Find<DatePicker>("FromDate").Date);
            Assert.Equal(new DateTime(2024, 8, 30), app.Find<DatePicker>("ToDate").Date);
        }

        // Job 30 offline: a follow-up saved offline (the user stays on the page) outlives VIEW online and is sent on the next visit.
        [Fact]
        public void KeepsAFollowUpSavedOfflineUntilItIsSent()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            Open(app, "follup.png");
            app.Type("NameOfFollowUp", "Dialysis");
            app.Type("MonthlyReqAmount", "1200");
            Save(app, "\"Updated Successfully\"");

            Open(app, "follup.png");
            app.Type("NameOfFollowUp", "Physiotherapy");
            app.Type("MonthlyReqAmount", "800/-");
            app.Network = false;
            // The question that follows the save is answered negatively, which keeps the user on
            // the page.
            app.AnswerNextAlert(false);
            app.Press("SAVE");
            Assert.Equal("Updated Successfully", app.WaitForAlert().Message);
            app.Network = true;
            // VIEW lists only the follow-up already on the backend. The offline one is not sent
            // during this visit.
            app.Press("VIEW");
            app.WaitFor(() => app.Rows("FollowUpList").Count == 1, "the listed follow-up");
            app.Back();
            app.WaitForPage<ProfileMed>();

            Open(app, "follup.png");
            app.Press("VIEW");
            // The new visit sends the stored follow-up, and both are listed in save order.
            app.WaitFor(() => app.Rows("FollowUpList").Count == 2, "both follow-ups");
            Assert.Equal(new[] { "Dialysis", "Physiotherapy" }, app.Rows("FollowUpList"));
        }

        // Job 31: two medicines saved from the m3 tile; reopened, both are listed; a tapped one shows read-only.
        [Fact]
        public void SavesMedicinesAndShowsOne()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            SaveMedicine(app, "Diabetes", "Metformin 500", "\"Updated Successfully\"");
            SaveMedicine(app, "Asthma", "Salbutamol inhaler", "\"Updated Successfully\"");

            Open(app, "m3.png");
            Assert.Equal(new[] { "Diabetes", "Asthma" }, app.Rows("MedicineList"));
            app.SelectRow("MedicineList", "Asthma");
            Assert.Equal("Salbutamol inhaler", app.Find<Entry>("Medicinename").Text);
            // The amount shown is the default that SaveMedicine typed.
            Assert.Equal("450", app.Find<Entry>("Amount").Text);
            // Viewing a saved medicine leaves SAVE disabled.
            Assert.False(app.Find<Button>("SaveButton").IsEnabled);
            app.Reappear();
            Assert.Equal(new[] { "Diabetes", "Asthma" }, app.Rows("MedicineList"));
        }

        // Jobs 29-31 offline (shown on medicines): a record saved offline is sent on the next visit online, then listed once.
        [Fact]
        public void SendsARecordSavedOfflineOnceOnTheNextVisit()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            SaveMedicine(app, "Diabetes", "Metformin 500", "\"Updated Successfully\"");
            // Two medicines are saved online and two offline, with amounts in two formats.
            SaveMedicine(app, "Cough", "Cough syrup", "\"Updated Successfully\"", "120/-");
            app.Network = false;
            SaveMedicine(app, "Asthma", "Salbutamol inhaler", "Updated Successfully");
            SaveMedicine(app, "Fever", "Paracetamol 650", "Updated Successfully", "60/-");

            app.Network = true;
            // The second visit checks that the offline records are not sent again: the list stays
            // at four, in save order.
            for (var visit = 0; visit < 2; visit++)
            {
                Open(app, "m3.png");
                Assert.Equal(new[] { "Diabetes", "Cough", "Asthma", "Fever" }, app.Rows("MedicineList"));
                app.Back();
                app.WaitForPage<ProfileMed>();
            }
        }

        // Job 32: two documents uploaded from the toolbar's "Upload Document"; each is listed with its type.
        [Fact]
        public void UploadsDocumentsAndListsThem()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            app.Press("Upload Document");
            app.WaitForPage<Mediclaim.AddDoc>();
            app.WaitForNoPopup();
            Upload(app, "Doctor Recommendation", "advice.pdf", 1);
            app.Network = false;
            app.Press("BROWSE");
            Assert.Equal("Error while Uploading Please Try Again", app.WaitForAlert().Message);
            // After the failed upload, the browse button, the picker and the list are all usable
            // again.
            Assert.True(app.Find<Button>("BrowseButton").IsEnabled && app.Find<Picker>("DocPicker").IsEnabled && app.Find<ListView>("DocumentList").IsEnabled);
            app.Network = true;
            // The failed attempt must not count, so the second upload brings the list to two rows.
            Upload(app, "Id Proof Copy", "id.card.png", 2);
            app.Reappear();
            var rows = app.Rows("DocumentList");
            Assert.Equal(2, rows.Count);
            // Each row begins with the document type followed by " | ". The file name is only
            // checked to appear somewhere in the row.
            Assert.StartsWith("Doctor Recommendation | ", rows[0]);
            Assert.Contains("advice.pdf", rows[0]);
            Assert.StartsWith("Id Proof Copy | ", rows[1]);
            Assert.Contains("id.card.png", rows[1]);
        }

        // Job 33: tapping a listed document writes it under the storage's Velbeno folder, byte for byte.
        [Fact]
        public void DownloadsDocumentsByteForByte()
        {
            using var app = new AppDriver();
            app.LogInMediclaim();
            app.Press("Upload Document");
            app.WaitForPage<Mediclaim.AddDoc>();
            app.WaitForNoPopup();
            var uploads = new[] { Upload(app, "Doctor Recommendation", "advice.pdf", 1), Upload(app, "Address Proof Copy", "light.bill.jpg", 2) };
            for (var i = 0; i < 2; i++)
            {
                // The part after the first " | " is the name the document is stored under, and the
                // download is written under that same name.
                var name = app.Rows("DocumentList")[i].Split(" | ")[1];
                app.SelectRow("DocumentList", name);
                Assert.Equal("Your Document Is Downloaded And Saved on Your Internal Storage", app.WaitForAlert().Message);
                Assert.Equal(uploads[i], File.ReadAllBytes(Path.Combine(app.Storage, "Velbeno", name)));
            }
        }

        /// <summary>
        /// Waits until the page is no longer the profile, which works for any tile, and then for
        /// the popup to clear.
        /// </summary>
        static void Open(AppDriver app, string tile)
        {
            app.TapTile(tile);
            app.WaitFor(() => app.Page is not ProfileMed, tile);
            app.WaitForNoPopup();
        }

        // SAVE, the alert (answered OK), and back on the profile.
        static void Save(AppDriver app, string message)
        {
            app.Press("SAVE");
            Assert.Equal(message, app.WaitForAlert().Message);
            app.WaitForPage<ProfileMed>();
            app.WaitForNoPopup();
        }

        /// <summary>
        /// The amount defaults to 450, and the quantity is always "30 tablets".
        /// </summary>
        static void SaveMedicine(AppDriver app, string disease, string medicine, string message, string amount = "450")
        {
            Open(app, "m3.png");
            app.Type("Disease", disease);
            app.Type("Medicinename", medicine);
            app.Type("Quantity", "30 tablets");
            app.Type("Amount", amount);
            Save(app, message);
        }

        // Picks the type and the file (small, distinct bytes), BROWSE; returns the bytes sent.
        static byte[] Upload(AppDriver app, string type, string name, int seed)
        {
            // Each byte is (i × seed + seed) cut to eight bits. Seed 1 gives 1, 2, …, 255, 0, 1,
            // …; seed 2 gives 2, 4, 6, …, so each upload differs.
            var bytes = Enumerable.Range(0, 300).Select(i => (byte)(i * seed + seed)).ToArray();
            // The Download folder is created if it does not exist, and the file is written there
            // under the given name.
            app.PickFile = Path.Combine(Directory.CreateDirectory(Path.Combine(app.Storage, "Download")).FullName, name);
            File.WriteAllBytes(app.PickFile, bytes);
            app.Pick("DocPicker", type);
            app.Press("BROWSE");
            Assert.Equal("Your Document is Uploaded", app.WaitForAlert().Message);
            // The list count is expected to equal seed, so seeds must follow the upload order 1,
            // 2, ….
            app.WaitFor(() => app.Rows("DocumentList").Count == seed, "the uploaded document listed");
            app.WaitForNoPopup();
            return bytes;
        }
    }
}
