/*
 * Once the page appears, shows what is held for the student whose id comes from local TrustProfile
 * row 1: the personal, family, school and bank replies as text. If any request fails, it shows the
 * local SQLite copies instead. Confirming PUTs to IsConfirm for that id. Only on the exact success
 * reply does it write the local ISCONFIRM row and hide the button. Confirming relies on studentId
 * having been set by the appearing handler.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;
using XamarinForms.SQLite.SQLite;

namespace Velbeno
{
    /// <summary>
    /// Lets the logged-in applicant view what they have filled and confirm it; once confirmed,
    /// the Personal, school, Family and Bank pages hide their Save buttons.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Isconfirm : ContentPage
    {
        SQLiteConnection _sqLiteConnection;
        string studentId;

        public Isconfirm()
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<ISQLite>().GetConnection();
        }

        async void Isconfirm_OnAppearing(object sender, EventArgs e)
        {
            try
            {
                // Get throws when row 1 is missing. Returning here leaves studentId unset and
                // never makes ConfirmButton visible.
                studentId = _sqLiteConnection.Get<TrustProfile>(1).Stud_Id;
            }
            catch (Exception)
            {
                await DisplayAlert("Notification", "Something went wrong", "OK");
                return;
            }
            IEnumerable<string> records;
            try
            {
                // What the trust holds, from the calls that the four detail pages make.
                var held = new List<string>();
                // The first failing call drops every remote result and switches to the local
                // copies. A call fails on a network error, an error status, or a reply that isn't
                // a JSON array of objects.
                using (var client = new HttpClient())
                    foreach (var call in new[] { "GetPersonal", "GetFamily", "GetSchool", "GetBank" })
                        held.Add(Listed(await client.GetStringAsync(new Uri("http://203.0.113.10/velbeno_testing1/" + call + "/" + studentId))));
                records = held;
            }
            catch (Exception)
            {
                // The backend can't be reached: the phone's copies.
                records = new Func<string>[]
                {
                    () => _sqLiteConnection.Get<personal25>(1).local(),
                    () => _sqLiteConnection.Get<famly11>(1).local(),
                    () => string.Join("\n", _sqLiteConnection.Table<school25>().ToList().Select(s => s.local())),
                    () => _sqLiteConnection.Get<bank>(1).local()
                }.Select(Filled);
            }
            Details.Text = string.Join("\n\n", records.Where(text => !string.IsNullOrEmpty(text)));
            ConfirmButton.IsVisible = true;
        }

        // A reply's records, one line each, every field as "name : value".
        static string Listed(string reply)
        {
            // For example, [{"total":3,"House_Own":"Yes"}] gives "total : 3, House_Own : Yes", and
            // a second record would add a second line. An empty array gives an empty string, which
            // the caller skips.
            return string.Join("\n", JArray.Parse(reply).Select(record =>
                string.Join(", ", ((JObject)record).Properties().Select(field => field.Name + " : " + field.Value))));
        }

        // A record that was never filled (its table or row is missing) shows nothing.
        static string Filled(Func<string> record)
        {
            try
            {
                return record();
            }
            catch (Exception)
            {
                // Any exception gives null, not just a missing table or row.
                return null;
            }
        }

        async void Confirm_OnClicked(object sender, EventArgs e)
        {
            if (!await DisplayAlert("Notification", "Confirm the details you have filled?", "OK", "CANCEL"))
                return;
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            try
            {
                var uri = new Uri("http://203.0.113.10/velbeno_testing1/IsConfirm/" + studentId);
                // The body is an empty JSON object, {}; only the URL identifies the student.
                var response = await new HttpClient().PutAsync(uri, new StringContent(JsonConvert.SerializeObject(new ExpandoObject()), Encoding.UTF8, "application/json"));
                string replyText = await response.Content.ReadAsStringAsync();
                await Navigation.RemovePopupPageAsync(loadingPage);
                // The raw body is compared with the JSON quotes included. PutAsync doesn't throw
                // on an error status, so such replies end in the failure alert.
                if (replyText == "\"Updated Successfully\"")
                {
                    _sqLiteConnection.Update(new ISCONFIRM { ID = 1, stuidd = studentId, value = 1 });
                    ConfirmButton.IsVisible = false;
                    await DisplayAlert("Notification", "Your details are confirmed", "OK");
                }
                else
                {
                    await DisplayAlert("Notification", "Something went wrong", "OK");
                }
            }
            catch (Exception)
            {
                // A failure while sending or reading the reply lands here with the popup still up,
                // so it is taken down before the alert.
                await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "Check The Internet Connection", "OK");
            }
        }
    }
}
