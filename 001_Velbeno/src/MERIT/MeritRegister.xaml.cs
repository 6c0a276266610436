/*
 * Fetches a list of jamat records from a web service into a list view, filters that list as the
 * user types, and copies a tapped record's name into the entry box. Registration then runs in two
 * steps. A GET asks whether the document number is new, and only on a "New" reply does a POST send
 * every form field as an escaped URL path segment. The Jamats field is shared by the load step and
 * the text filter. Each handler shows a loading popup first and removes it on every exit path
 * before it shows an alert.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno.MERIT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeritRegister : ContentPage
    {
        /// <summary>
        /// Jamats starts as an empty list, so typing before the load finishes filters nothing
        /// instead of failing; matchingJamats keeps only the latest filter result.
        /// </summary>
        private List<jamat> Jamats = new List<jamat>(), matchingJamats;
        /// <summary>
        /// Set by JamatList_OnItemSelected when the user taps a list entry.
        /// </summary>
        public string selectedJamatName;
        public MeritRegister()
        {
            InitializeComponent();
            // LoadJamats is async void, so the constructor returns at its first await and the page
            // appears while the loading popup is still up.
            LoadJamats();
        }
        private async void LoadJamats()
        {



            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            var data = "";
            try
            {
                // CheckNetworkConnection has to run before IsConnected is read, so that the flag
                // is current.
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var message = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (message == "You are Connected")
                {



                    var _client = new HttpClient();
                    _client.BaseAddress = new Uri("http://203.0.113.10");

                    var uri = string.Format("/velbeno_testing1/GetJamat");

                    HttpResponseMessage _response = await _client.GetAsync(uri);

                    data = _response.Content.ReadAsStringAsync().Result;


                    // The body is expected to be a JSON array of jamat objects; it becomes the
                    // full list that the filter searches.
                    Jamats = JsonConvert.DeserializeObject<List<jamat>>(data);
                    JamatList.ItemsSource = Jamats;


                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "No Internet", "OK");
                    // When offline, the alert is awaited first and the page is then taken off the
                    // navigation stack, which returns the user to the previous page.
                    Navigation.RemovePage(this);
                }

            }
            catch (Exception e)
            {
                // Any failure here, whether a request error or a parse error, gives the same
                // alert, and the page stays open with whatever list it already had.
                await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "No Internet", "OK");

            }
        }




        private async void RegisterButton_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            try
            {


                await Navigation.PushPopupAsync(loadingPage);
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var message = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (message == "You are Connected")
                {

                    // Only the jamat text and the document picker are checked; any other empty or
                    // null field becomes an empty path segment through EscapeUrlPart.
                    if (JamatEntry.Text == null || JamatEntry.Text == "")
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);
                        await DisplayAlert("Notification", "please fill all the fields", "ok");
                        return;


                    }

                    if (Document.SelectedIndex == -1)
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);
                        await DisplayAlert("Notification", "please fill all the fields", "ok");
                        return;


                    }


                    var checkUri = new Uri("http://203.0.113.10/Merit_Api/api/GetRegisterCheck?userId=" + EscapeUrlPart(DocumentNo.Text));
                    using (HttpClient client = new HttpClient())
                    {

                        // make a web request now...
                        var checkReply = await client.GetStringAsync(checkUri);
                        // GetStringAsync returns the raw JSON string, quotes included, so the
                        // match must include the quotes; any other reply is treated as an existing
                        // registration.
                        if (checkReply == "\"New\"")
                        {

                            var district = JamatEntry.Text;

                            var name = Document.Items[Document.SelectedIndex];
                            // Escaping each value keeps spaces or slashes from breaking the path,
                            // so "A B" becomes "A%20B"; an empty middle name leaves two adjacent
                            // slashes.
                            Uri registerUri = new Uri("http://203.0.113.10/Merit_Api/Register/" + EscapeUrlPart(FirstName.Text) + "/" + EscapeUrlPart(MiddleName.Text) + "/" + EscapeUrlPart(LastName.Text) + "/" + EscapeUrlPart(MobileNo.Text) + "/" + EscapeUrlPart(district) + "/" + EscapeUrlPart(DocumentNo.Text) + "/" + EscapeUrlPart(name));

                            // An empty ExpandoObject serializes to "{}", so the POST body is an
                            // empty JSON object and all the data travels in the URL.
                            object emptyBody = new System.Dynamic.ExpandoObject();


                            var replyText = "";
                            var payloadJson = JsonConvert.SerializeObject(emptyBody);

                            var response = await new HttpClient().PostAsync(registerUri, new StringContent(payloadJson, Encoding.UTF8, "application/json"));

                            replyText = await response.Content.ReadAsStringAsync();
                            await Navigation.RemovePopupPageAsync(loadingPage);
                            // Only this exact quoted reply counts as success; any other text shows
                            // the fill-fields alert and leaves the page open.
                            if (replyText == "\"Registeration Done Successfully\"")
                            {
                                // The page is closed only when the user taps OK; CANCEL keeps it
                                // open.
                                if (await DisplayAlert("Notification", replyText, "OK", "CANCEL"))
                                {

                                    Navigation.RemovePage(this);
                                }
                            }
                            else
                            {
                                await DisplayAlert("Notification", "please fill all the fields ", "ok");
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
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "No Internet", "OK");

                }
            }

            catch (Exception)
            {
                // The popup may already be gone when the exception happens after a removal, so the
                // stack is checked before removing it.
                if (PopupNavigation.Instance.PopupStack.Contains(loadingPage))
                    await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "Something went wrong", "OK");
            }

        }

        private static string EscapeUrlPart(string value)
        {
            // Uri.EscapeDataString throws on null, so a null field is first turned into an empty
            // string.
            return Uri.EscapeDataString(value ?? "");
        }

        private void JamatEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var searchEntry = (Entry)sender;
            var jamatName = searchEntry.Text;
            JamatScroll.IsVisible = true;
            JamatList.BeginRefresh();
            // A blank or whitespace-only entry hides the list and restores the full set.
            if (string.IsNullOrWhiteSpace(searchEntry.Text))
            {
                JamatScroll.IsVisible = false;
                JamatList.ItemsSource = Jamats;
            }
            else
            {
                // Case-insensitive substring match: typing "jam" matches a name like "North
                // Jamat", because both sides are lowercased.
                matchingJamats = (from x in Jamats
                           where x.jamat_Name.ToLower().Contains(jamatName.ToLower())
                           select x).ToList();
                JamatList.ItemsSource = matchingJamats;
            }
            JamatList.EndRefresh();
        }



        private void JamatList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }

                // When the selection is cleared, SelectedItem is null and reading jamat_Name
                // throws, which the empty catch absorbs.
                jamat selectedJamat = (jamat)e.SelectedItem;

                selectedJamatName = selectedJamat.jamat_Name;
                if (selectedJamatName == null)
                {
                    // A null name stores this placeholder in the field but leaves the entry text
                    // unchanged.
                    selectedJamatName = "XYZ";

                }
                else
                {
                    // Setting Text raises JamatEntry_OnTextChanged, which filters the list and
                    // makes it visible again, so the hide below must come after this line.
                    JamatEntry.Text = selectedJamatName;
                }


                JamatScroll.IsVisible = false;


            }
            catch (Exception)
            {
            }


        }
    }
}
