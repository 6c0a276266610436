using System;
using System.Net.Http;
using System.Threading.Tasks;
using Velbeno.MERIT;
using Velbeno.Mediclaim;

namespace Velbeno.Tests
{
    /// <summary>
    /// A member of each portal for the tests that start logged in: registered with the backend
    /// (as the portal's sign-up page does; the backend's password is the mobile number), then
    /// logged in through the app from the home tile.
    /// </summary>
    static class Accounts
    {
        public const string Mobile = "9876543210";

        /// <summary>Scholarship: the username is the bank account number.</summary>
        public static profile LogInScholarship(this AppDriver app, string account = "50100200300")
        {
            Register($"velbeno_testing1/register/Asha/K/Patel/asha@example.org/{Mobile}/Kalol%20Jamat/{account}/123412341234");
            return app.LogIn<profile>("scholarship.png", account);
        }

        /// <summary>Merit: the username is the document number.</summary>
        public static MeritProfile LogInMerit(this AppDriver app, string document = "ABCDE1234F")
        {
            Register($"Merit_Api/Register/Ravi/M/Shah/{Mobile}/Kalol%20Jamat/{document}/PAN%20CARD");
            return app.LogIn<MeritProfile>("Merit.png", document);
        }

        /// <summary>Mediclaim: the username is the document number.</summary>
        public static ProfileMed LogInMediclaim(this AppDriver app, string document = "PQRST6789K")
        {
            Register($"Mediclaim_Api/Register/Meena/R/Desai/{Mobile}/Kalol%20Jamat/{document}/PAN%20CARD");
            return app.LogIn<ProfileMed>("m5.png", document);
        }

        /// <summary>Logs in from the home tile with the backend's password rule.</summary>
        public static T LogIn<T>(this AppDriver app, string tile, string username) where T : Xamarin.Forms.Page
        {
            app.TapTile(tile);
            app.WaitFor(() => app.Page.FindByName("UsernameEntry") != null, "a login page");
            app.SubmitLogin(username);
            var page = app.WaitForPage<T>();
            app.WaitForNoPopup();
            return page;
        }

        /// <summary>Types the username and password on the login page on screen and presses Login.</summary>
        public static void SubmitLogin(this AppDriver app, string username, string password = Mobile)
        {
            app.Type("UsernameEntry", username);
            app.Type("PasswordEntry", password);
            app.Press("Login");
        }

        static void Register(string path)
        {
            var text = Call("POST", path, new StringContent("{}"));
            if (text != "\"Registeration Done Successfully\"")
                throw new InvalidOperationException(path + ": " + text);
        }

        /// <summary>
        /// A call to the backend by another of its clients (not the app), sent off the main thread
        /// through the phone's route; returns the reply's text.
        /// </summary>
        public static string Call(string method, string path, HttpContent body = null) => Task.Run(async () =>
        {
            var request = new HttpRequestMessage(new HttpMethod(method), "http://203.0.113.10/" + path) { Content = body };
            return await (await new HttpClient().SendAsync(request)).Content.ReadAsStringAsync();
        }).Result;
    }
}
