using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class login : ContentPage
    {
        private readonly SQLiteConnection _sqLiteConnection;
        public ObservableCollection<Velbeno.People> Peoples { get; set; }

        public login()
        {
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            var tab = "school25";
            var t = _sqLiteConnection.GetTableInfo(tab);
            if (t.Any())
            {
                _sqLiteConnection.DropTable<school25>();
            }
            var tab1 = "bank";
            var t1 = _sqLiteConnection.GetTableInfo(tab1);
            if (t1.Any())
            {
                _sqLiteConnection.DropTable<bank>();
            }
            var tab11 = "famly11";
            var t11 = _sqLiteConnection.GetTableInfo(tab11);
            if (t11.Any())
            {
                _sqLiteConnection.DropTable<famly11>();
            }
            var tab2 = "personal25";
            var t2 = _sqLiteConnection.GetTableInfo(tab2);
            if (t2.Any())
            {
                _sqLiteConnection.DropTable<personal25>();
            }
            var tab5 = "ISCONFIRM";
            var t5 = _sqLiteConnection.GetTableInfo(tab5);
            if (t5.Any())
            {
                _sqLiteConnection.DropTable<ISCONFIRM>();
            }
            var tab6 = "TrustProfile";
            var t6 = _sqLiteConnection.GetTableInfo(tab6);
            if (t6.Any())
            {
                _sqLiteConnection.DropTable<TrustProfile>();
            }
            var tab4 = "Stud_profile";
            var t4 = _sqLiteConnection.GetTableInfo(tab4);
            if (t4.Any())
            {
                _sqLiteConnection.DropTable<Stud_profile>();
            }


                var tab0 = "TrustProfile";
                var t0 = _sqLiteConnection.GetTableInfo(tab0);
                if (!t0.Any())
                {
                    _sqLiteConnection.CreateTable<TrustProfile>();
                }
                InitializeComponent();
            

            Peoples = new ObservableCollection<People>();
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {

            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var Username = MainEntry.Text;
            var password = pwd.Text;
            var temppp = 0;
            try
            {

                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var status = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (status == "You are Connected")
                {
                    var stringUrl = new Uri("http://203.0.113.10/velbeno_testing1/login/" + Uri.EscapeDataString(Username ?? "") + "/" + Uri.EscapeDataString(password ?? ""));
                    using (var client = new HttpClient())
                    {
                        var resultStr = await client.GetStringAsync(stringUrl);
                        var result = JsonConvert.DeserializeObject<People[]>(resultStr);

                        foreach (var i in result)
                        {
                            _sqLiteConnection.Insert(new TrustProfile()
                            {
                                Fname = i.Fname,
                                Stud_Id = i.Stud_Id,
                                Image = i.Image,
                                Lname = i.Lname,
                                userid = i.userid,
                                username = i.username,
                                IsConfirm = i.IsConfirm
                            });
                        }
                    }
                    _sqLiteConnection.Update(new TodoItem() { ID = 1, Text = MainEntry.Text });
                    _sqLiteConnection.Update(new TodoItem() { ID = 4, DBytes = null });
                    Navigation.RemovePage(this);
                    await Navigation.PushAsync(new profile());
                    await Navigation.PopAllPopupAsync();
                }
                else
                {
                    await DisplayAlert("Notification", "No Internet", "OK");
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
            }
            catch (Exception)
            {
                temppp = 1;
            }
            if (temppp == 1)
            {
                var clearFields = await DisplayAlert("Notification", "Invalid 'Username' or 'password", "OK", "CANCEL");
                if (clearFields.ToString() == "True")
                {
                    MainEntry.Text = "";
                    pwd.Text = "";
                }
                await Navigation.RemovePopupPageAsync(loadingPage);
            }

        }

        private async void Button_OnClicked1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Register());
        }

        private void Login_OnAppearing(object sender, EventArgs e)
        {
            try
            {
                _sqLiteConnection.Update(new TodoItem() { ID = 1, Text = "Hello" });
            }
            catch (Exception)
            {

            }

        }
    }
}
