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
        private List<jamat> Jamats = new List<jamat>(), Jamats1;
        public string b;
        public MeritRegister()
        {
            InitializeComponent();
            LoadJamats();
        }
        private async void LoadJamats()
        {



            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            var data = "";
            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var message = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (message == "You are Connected")
                {



                    var _client = new HttpClient();
                    _client.BaseAddress = new Uri("http://203.0.113.10");

                    var uri = string.Format("/velbeno_testing1/GetJamat");

                    HttpResponseMessage _response = await _client.GetAsync(uri);

                    data = _response.Content.ReadAsStringAsync().Result;


                    Jamats = JsonConvert.DeserializeObject<List<jamat>>(data);
                    jamatList.ItemsSource = Jamats;


                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "No Internet", "OK");
                    Navigation.RemovePage(this);
                }

            }
            catch (Exception e)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "No Internet", "OK");

            }
        }




        private async void Button_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            try
            {


                await Navigation.PushPopupAsync(loadingPage);
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var message = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (message == "You are Connected")
                {

                    if (Label13.Text == null || Label13.Text == "")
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


                    var req = new Uri("http://203.0.113.10/Merit_Api/api/GetRegisterCheck?userId=" + EscapeUrlPart(DocumentNo.Text));
                    using (HttpClient client = new HttpClient())
                    {

                        // make a web request now...
                        var userListJSON = await client.GetStringAsync(req);
                        if (userListJSON == "\"New\"")
                        {

                            var district = Label13.Text;

                            var name = Document.Items[Document.SelectedIndex];
                            Uri baseAddress = new Uri("http://203.0.113.10/Merit_Api/Register/" + EscapeUrlPart(FirstName.Text) + "/" + EscapeUrlPart(MiddleName.Text) + "/" + EscapeUrlPart(LastName.Text) + "/" + EscapeUrlPart(MobileNo.Text) + "/" + EscapeUrlPart(district) + "/" + EscapeUrlPart(DocumentNo.Text) + "/" + EscapeUrlPart(name));

                            object data1 = new System.Dynamic.ExpandoObject();


                            var responJsonText = "";
                            var authorizedcode = JsonConvert.SerializeObject(data1);

                            var response = await new HttpClient().PostAsync(baseAddress, new StringContent(authorizedcode, Encoding.UTF8, "application/json"));

                            responJsonText = await response.Content.ReadAsStringAsync();
                            var a = responJsonText;
                            await Navigation.RemovePopupPageAsync(loadingPage);
                            if (a == "\"Registeration Done Successfully\"")
                            {
                                if ((await DisplayAlert("Notification", a, "OK", "CANCEL")).ToString() == "True")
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
                if (PopupNavigation.Instance.PopupStack.Contains(loadingPage))
                    await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "Something went wrong", "OK");
            }

        }

        private static string EscapeUrlPart(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        private void Label13_TextChanged(object sender, TextChangedEventArgs e)
        {
            var keyword = (Entry)sender;
            var mesg = keyword.Text;
            scroll.IsVisible = true;
            jamatList.BeginRefresh();
            if (string.IsNullOrWhiteSpace(keyword.Text))
            {
                scroll.IsVisible = false;
                jamatList.ItemsSource = Jamats;
            }
            else
            {
                Jamats1 = (from x in Jamats
                           where x.jamat_Name.ToLower().Contains(mesg.ToLower())
                           select x).ToList();
                jamatList.ItemsSource = Jamats1;
            }
            jamatList.EndRefresh();
        }



        private void jamatList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }

                jamat yourjama = (jamat)e.SelectedItem;

                b = yourjama.jamat_Name;
                if (b == null)
                {
                    b = "XYZ";

                }
                else
                {
                    Label13.Text = b;
                }


                scroll.IsVisible = false;


            }
            catch (Exception)
            {
            }


        }
    }
}
