/*
 * Registration page that downloads a list of jamats when it is built, filters that list as the
 * user types, and copies the picked name into the jamat entry. On the register button it checks
 * whether the bank account is already known and, if it is new, posts every field as a URL path
 * segment. Jamats is filled by LoadJamats and read by the text-changed handler. Each network path
 * pushes a loading popup and removes it before showing any alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using SQLite;
using System.Dynamic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Register : ContentPage
    {
        /// <summary>
        /// Full downloaded list. It starts empty, so filtering before the download ends simply
        /// matches nothing. LoadJamats replaces it as a whole.
        /// </summary>
        List<jamat> Jamats = new List<jamat>();
        /// <summary>
        /// Filtered subset shown while typing, rebuilt on every text change.
        /// </summary>
        List<jamat> matchingJamats;
        readonly SQLiteConnection _sqLiteConnection;
        /// <summary>
        /// Name taken from the last list selection.
        /// </summary>
        public string selectedJamatName;

        public Register()
        {
            InitializeComponent();
            // LoadJamats is async void, so the constructor does not wait for the download, and the
            // connection below is assigned before the list arrives.
            LoadJamats();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
        }

        /// <summary>
        /// Fetches the JSON array of jamats, deserializes it into Jamats and binds it to JamatList.
        /// When offline, it alerts and then removes this page from the navigation stack.
        /// </summary>
        async void LoadJamats()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                string isConnected =
                       DependencyService.Get<INetworkConnection>().IsConnected
                       ? "You are Connected" : "You are Not Connected";
                if (isConnected == "You are Connected")
                {
                    HttpClient jamatClient = new HttpClient();
                    jamatClient.BaseAddress = new Uri("http://203.0.113.10");
                    var jamatPath = string.Format("/velbeno_testing1/GetJamat");
                    var result = await jamatClient.GetAsync(jamatPath);
                    var replyText = result.Content.ReadAsStringAsync().Result;
                    Jamats = JsonConvert.DeserializeObject<List<jamat>>(replyText);
                    JamatList.ItemsSource = Jamats;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "No Internet", "OK");

                    Navigation.RemovePage(this);
                }
            }
            catch (Exception ex)
            {
                // Catches request and deserialization failures alike, leaving Jamats and the bound
                // list as they were.
                await Navigation.RemovePopupPageAsync(loadingPage);
                DisplayAlert("Notification", "Error while Fatching", "OK");
            }
        }

        /// <summary>
        /// Only JamatEntry is checked for emptiness, so other fields may be blank. The account
        /// check, the registration and the final outcome run in that order.
        /// </summary>
        private async void RegisterButton_OnClicked(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
            string isConnected =
                   DependencyService.Get<INetworkConnection>().IsConnected
                   ? "You are Connected" : "You are Not Connected";
            if (isConnected == "You are Connected")
            {

                if (JamatEntry.Text == null || JamatEntry.Text == "")
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "please fill all the fields", "ok");

                }
                else
                {
                    try
                    {
                        // The bank account text is sent as the userId for the existing-account
                        // check.
                        var request = new Uri("http://203.0.113.10/velbeno_testing1/api/GetTrustLognChck?userId=" + EscapeUrlPart(BankAccountEntry.Text));

                        using (HttpClient client = new HttpClient())
                        {
                            string result = await client.GetStringAsync(request);

                            // The reply is a JSON string literal, so the quotes are part of the
                            // comparison. Any reply other than "New" is treated as already
                            // registered.
                            if (result == "\"New\"")
                            {
                                var jamatName = JamatEntry.Text;

                                // Fields are positional path segments in a fixed order, and
                                // reordering them changes which value fills each slot. A null
                                // field becomes an empty segment, for example "a//c".
                                var registerUri = new Uri("http://203.0.113.10/velbeno_testing1/register/" + EscapeUrlPart(FirstNameEntry.Text) + "/" + EscapeUrlPart(MiddleNameEntry.Text) + "/" + EscapeUrlPart(LastNameEntry.Text) + "/" + EscapeUrlPart(EmailEntry.Text) + "/" + EscapeUrlPart(MobileNoEntry.Text) + "/" + EscapeUrlPart(jamatName) + "/" + EscapeUrlPart(BankAccountEntry.Text) + "/" + EscapeUrlPart(AadharEntry.Text));

                                // An ExpandoObject with no members serializes to "{}", so the POST
                                // carries an empty JSON object.
                                dynamic emptyBody = new ExpandoObject();


                                string data = "";
                                data = JsonConvert.SerializeObject(emptyBody);

                                var response = await new HttpClient().PostAsync(registerUri, new StringContent(data, Encoding.UTF8,
              "application/json"));
                                var replyText = await response.Content.ReadAsStringAsync();

                                // Only this exact quoted text counts as success.
                                if (replyText == "\"Registeration Done Successfully\"")
                                {
                                    // OK closes the page. CANCEL only removes the popup and keeps
                                    // the form open.
                                    var accepted = await this.DisplayAlert("Notification", replyText, "OK", "CANCEL");


                                    if (accepted)
                                    {
                                        await Navigation.RemovePopupPageAsync(loadingPage);
                                        Navigation.RemovePage(this);
                                    }
                                    else
                                    {
                                        await Navigation.RemovePopupPageAsync(loadingPage);
                                    }

                                }
                                else
                                {
                                    await Navigation.RemovePopupPageAsync(loadingPage);

                                    await DisplayAlert("Notification", "please fill all the fields", "ok");
                                    return;

                                }




                            }

                            else
                            {
                                await Navigation.RemovePopupPageAsync(loadingPage);
                                await DisplayAlert("Notification", "You are already Registered please do Login !!!", "ok");
                                Navigation.RemovePage(this);
                            }

                        }
                    }
                    catch (Exception)
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);
                        await DisplayAlert("Notification", "Something went wrong", "OK");
                    }
                }
            }
            else
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "No Internet", "OK");
            }

        }
        /// <summary>
        /// Null becomes an empty string, and reserved characters are percent-encoded so a value
        /// cannot split the path. For example, "A B/C" becomes "A%20B%2FC".
        /// </summary>
        private static string EscapeUrlPart(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        /// <summary>
        /// Matches are case-insensitive substrings of jamat_Name, so "abc" matches "XABCY". Blank
        /// text hides the list and restores the full set.
        /// </summary>
        void JamatEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var searchEntry = (Entry)sender;
            var jamatName = searchEntry.Text;

            JamatScroll.IsVisible = true;

            JamatList.BeginRefresh();

            if (string.IsNullOrWhiteSpace(searchEntry.Text))
            {
                JamatScroll.IsVisible = false;
                JamatList.ItemsSource = Jamats;
            }
            else
            {
                matchingJamats = Jamats.Where(x => x.jamat_Name.ToLower().Contains(jamatName.ToLower())).ToList();
                JamatList.ItemsSource = matchingJamats;
            }
            JamatList.EndRefresh();

        }

        private void JamatList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {


                // A null SelectedItem, as on deselection, is not tested here. The cast and field
                // access then throw and the catch swallows it.
                if (e == null)
                {
                    return;
                }


                var selectedJamat = (jamat)e.SelectedItem;
                selectedJamatName = selectedJamat.jamat_Name;

                if (selectedJamatName == null)
                {
                    // A null name leaves JamatEntry unchanged and stores the placeholder instead.
                    selectedJamatName = "XYZ";
                }
                else
                {
                    // Setting Text raises TextChanged, which makes JamatScroll visible again.
                    JamatEntry.Text = selectedJamatName;

                }

                // Hiding the list after the text is set keeps it hidden once the text-changed
                // handler has run.
                JamatScroll.IsVisible = false;
            }
            catch (Exception c)
            {
                return;
            }

        }
    }
}
