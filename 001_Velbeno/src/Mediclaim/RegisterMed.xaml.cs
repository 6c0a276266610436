/*
 * A registration page that fetches a list of jamats from a web service when it is created, narrows
 * that list as the user types, and copies the picked name into the entry field. On the register
 * button, it checks that a jamat and a document type are filled in. It then asks the server
 * whether the document number is new, and only then posts the person's details as URL path
 * segments with an empty JSON body. A loading popup covers each network step and is removed before
 * every alert. Connectivity is checked through a platform service before any request. Jamats holds
 * the full fetched list and is the source every filter pass starts from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Velbeno.Mediclaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterMed : ContentPage
    {
        /// <summary>
        /// Starts empty, so filtering before the fetch completes works on an empty list instead of
        /// null.
        /// </summary>
        List<jamat> Jamats = new List<jamat>();
        List<jamat> matchingJamats;
        public string selectedJamatName;
        public RegisterMed()
        {
            InitializeComponent();
            // LoadJamats is async void and not awaited, so the page shows while the list is still
            // loading behind the popup.
            LoadJamats();
        }
        /// <summary>
        /// Fetches the jamat list and binds it to the list view; when offline it alerts and removes
        /// this page, since registration cannot go on without the list.
        /// </summary>
        private async void LoadJamats()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage, true);
            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                // The flag becomes a message string that the next line compares, so only
                // IsConnected decides the branch.
                string IsConnect = (DependencyService.Get<INetworkConnection>().IsConnected) ? "You are Connected" : "You are Not Connected";
                if (IsConnect == "You are Connected")
                {
                    var client = new HttpClient();
                    client.BaseAddress = new Uri("http://203.0.113.10");
                    var uri = string.Format("/velbeno_testing1/GetJamat");
                    var response = await client.GetAsync(uri);
                    var replyText = response.Content.ReadAsStringAsync().Result;
                    // Replaces the whole list; the reply must be a JSON array whose objects map
                    // onto jamat.
                    Jamats = JsonConvert.DeserializeObject<List<jamat>>(replyText);
                    JamatList.ItemsSource = Jamats;
                    await Navigation.RemovePopupPageAsync(loadingPage, true);
                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage, true);
                    await DisplayAlert("Notification", "No Internet", "OK");
                    Navigation.RemovePage(this);
                }
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage, true);
                DisplayAlert("Notification", "Error while Fatching", "OK");
            }
        }
        /// <summary>
        /// Percent-encodes each value so spaces or slashes in input stay inside one path segment,
        /// e.g. "A B/C" becomes "A%20B%2FC"; null becomes an empty segment.
        /// </summary>
        private static string EscapeSegment(string value)
        {
            return value == null ? "" : Uri.EscapeDataString(value);
        }
        /// <summary>
        /// Steps run in order: local checks, registration-status check, then the register post,
        /// with the popup removed before every alert.
        /// </summary>
        private async void RegisterButton_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                await Navigation.PushPopupAsync(loadingPage, true);

                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                string IsConnect = (DependencyService.Get<INetworkConnection>().IsConnected) ? "You are Connected" : "You are Not Connected";

                if (IsConnect == "You are Connected")
                {
                    // Only the jamat text and document picker are checked; other empty fields
                    // reach the URL as empty segments through EscapeSegment.
                    if (JamatEntry.Text == null || JamatEntry.Text == "")
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage, true);
                        await DisplayAlert("Notification", "please fill all the fields", "ok");
                        return;
                    }

                    if(Document.SelectedIndex == -1)
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage, true);
                        await DisplayAlert("Notification", "please fill all the fields", "ok");
                        return;
                    }

                    // The document number is sent as the userId for the existence check.
                    var checkUri = new Uri("http://203.0.113.10/Mediclaim_Api/api/GetRegisterCheck?userId=" + EscapeSegment(DocumentNo.Text));

                    using (HttpClient client = new HttpClient())
                    {
                        string check = await client.GetStringAsync(checkUri);
                        // GetStringAsync returns the raw body, so the match includes the JSON
                        // quotes; any reply other than exactly "New" takes the already-registered
                        // branch.
                        if (check == "\"New\"")
                        {

                            string jamat = JamatEntry.Text;
                            string documentName = Document.Items[Document.SelectedIndex];
                            // Segment order is first, middle, last name, mobile, jamat, document
                            // number, document type; an empty middle name yields "//" between
                            // first and last name.
                            var uri = new Uri("http://203.0.113.10/Mediclaim_Api/Register/" + EscapeSegment(FirstName.Text) + "/" + EscapeSegment(MiddleName.Text) + "/" + EscapeSegment(LastName.Text) + "/" + EscapeSegment(MobileNo.Text) + "/" + EscapeSegment(jamat) + "/" + EscapeSegment(DocumentNo.Text) +"/"+ EscapeSegment(documentName));
                            // An ExpandoObject with no members serializes to "{}", so all data
                            // rides in the path.
                            dynamic Json = new System.Dynamic.ExpandoObject();
                            string payloadJson = JsonConvert.SerializeObject(Json);
                            var httpClient = new HttpClient();
                            var postResponse = await httpClient.PostAsync(uri, new StringContent(payloadJson, Encoding.UTF8, "application/json"));
                            var replyText = await postResponse.Content.ReadAsStringAsync();
                            await Navigation.RemovePopupPageAsync(loadingPage, true);
                            // Success is recognised only by this exact quoted text; any other
                            // reply shows the fill-fields alert and the page stays.
                            if (replyText == "\"Registeration Done Successfully\"")
                            {
                                // Only OK closes the page; CANCEL leaves the user on it.
                                var answer = await DisplayAlert("Notification", replyText, "OK", "CANCEL");
                                if (answer)
                                {
                                    Navigation.RemovePage(this);
                                }
                            }
                            else
                            {
                                await DisplayAlert("Notification", "please fill all the fields", "ok");
                                return;
                            }
                        }
                        else
                        {
                            await Navigation.RemovePopupPageAsync(loadingPage, true);
                            await DisplayAlert("Notification", "You are already Registered please do Login !!!", "ok");
                            Navigation.RemovePage(this);
                        }
                    }
                }

                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage, true);
                    await DisplayAlert("Notification", "No Internet", "OK");
                }
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage, true);
                await DisplayAlert("Notification", "Something went wrong", "OK");
            }
        }

        /// <summary>
        /// Each text change shows the suggestion area and filters the full list; blank or
        /// whitespace text hides it and rebinds the full list.
        /// </summary>
        private void JamatEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry s = (Entry)sender;
            string jamatName = s.Text;
            JamatScroll.IsVisible = true;
            JamatList.BeginRefresh();
            if (string.IsNullOrWhiteSpace(s.Text))
            {
                JamatScroll.IsVisible = false;
                JamatList.ItemsSource = Jamats;
            }
            else
            {
                // Both sides are lowercased for a case-insensitive substring match, e.g. "nor"
                // matches "North Jamat".
                matchingJamats = Jamats.Where(x => x.jamat_Name.ToLower().Contains(jamatName.ToLower())).ToList();
                JamatList.ItemsSource = matchingJamats;
            }
            JamatList.EndRefresh();
        }

        /// <summary>
        /// Copies the chosen jamat's name into the entry and hides the suggestions.
        /// </summary>
        private void JamatList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
                var selectedJamat = e.SelectedItem as jamat;
                selectedJamatName = selectedJamat.jamat_Name;
                if (selectedJamatName == null)
                {
                    selectedJamatName = "XYZ";
                }
                else
                {
                    // Setting Text raises JamatEntry_OnTextChanged, which makes the suggestion
                    // area visible again.
                    JamatEntry.Text = selectedJamatName;
                }
                // Runs after the text is set so the list stays hidden despite the handler just
                // showing it.
                JamatScroll.IsVisible = false;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
