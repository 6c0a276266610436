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
        List<jamat> Jamats = new List<jamat>();
        List<jamat> Jamats1;
        readonly SQLiteConnection _sqLiteConnection;
        public string b;

        public Register()
        {
            InitializeComponent();
            LoadJamats();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
        }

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
                    HttpClient c = new HttpClient();
                    c.BaseAddress = new Uri("http://203.0.113.10");
                    var rr = string.Format("/velbeno_testing1/GetJamat");
                    var result = await c.GetAsync(rr);
                    var json1 = result.Content.ReadAsStringAsync().Result;
                    Jamats = JsonConvert.DeserializeObject<List<jamat>>(json1);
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
            catch (Exception ex)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                DisplayAlert("Notification", "Error while Fatching", "OK");
            }
        }

        private async void Register_ME(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
            string isConnected =
                   DependencyService.Get<INetworkConnection>().IsConnected
                   ? "You are Connected" : "You are Not Connected";
            if (isConnected == "You are Connected")
            {

                if (Label13.Text == null || Label13.Text == "")
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "please fill all the fields", "ok");

                }
                else
                {
                    try
                    {
                        var request = new Uri("http://203.0.113.10/velbeno_testing1/api/GetTrustLognChck?userId=" + EscapeUrlPart(Label14.Text));

                        using (HttpClient client = new HttpClient())
                        {
                            string result = await client.GetStringAsync(request);

                            if (result == "\"New\"")
                            {
                                var jmtName = Label13.Text;

                                var request1 = new Uri("http://203.0.113.10/velbeno_testing1/register/" + EscapeUrlPart(Label8.Text) + "/" + EscapeUrlPart(Label9.Text) + "/" + EscapeUrlPart(Label10.Text) + "/" + EscapeUrlPart(Label11.Text) + "/" + EscapeUrlPart(Label12.Text) + "/" + EscapeUrlPart(jmtName) + "/" + EscapeUrlPart(Label14.Text) + "/" + EscapeUrlPart(Label15.Text));

                                dynamic a2 = new ExpandoObject();


                                string data = "";
                                data = JsonConvert.SerializeObject(a2);

                                var response = await new HttpClient().PostAsync(request1, new StringContent(data, Encoding.UTF8,
              "application/json"));
                                var result1 = await response.Content.ReadAsStringAsync();

                                if (result1 == "\"Registeration Done Successfully\"")
                                {
                                    var res = await this.DisplayAlert("Notification", result1, "OK", "CANCEL");


                                    if (res + "" == "True")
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
        private static string EscapeUrlPart(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        void Label13_TextChanged(object sender, TextChangedEventArgs e)
        {
            var myEntry = (Entry)sender;
            var jmtName = myEntry.Text;

            scroll.IsVisible = true;

            jamatList.BeginRefresh();

            if (string.IsNullOrWhiteSpace(myEntry.Text))
            {
                scroll.IsVisible = false;
                jamatList.ItemsSource = Jamats;
            }
            else
            {
                Jamats1 = Jamats.Where(x => x.jamat_Name.ToLower().Contains(jmtName.ToLower())).ToList();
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


                var pp = (jamat)e.SelectedItem;
                b = pp.jamat_Name;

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
            catch (Exception c)
            {
                return;
            }

        }
    }
}
