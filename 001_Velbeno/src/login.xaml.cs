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
        /// <summary>
        /// Connection from the platform ISQLite service, shared by the constructor and the
        /// handlers.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        public ObservableCollection<Velbeno.People> Peoples { get; set; }

        public login()
        {
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            var tab = "school25";
            // GetTableInfo lists the table's columns, so a non-empty result means the table exists
            // and only then is it dropped.
            var t = _sqLiteConnection.GetTableInfo(tab);
            if (t.Any())
            {
                _sqLiteConnection.DropTable<school25>();
            }
            var bankTableName = "bank";
            var bankColumns = _sqLiteConnection.GetTableInfo(bankTableName);
            if (bankColumns.Any())
            {
                _sqLiteConnection.DropTable<bank>();
            }
            var familyTableName = "famly11";
            var familyColumns = _sqLiteConnection.GetTableInfo(familyTableName);
            if (familyColumns.Any())
            {
                _sqLiteConnection.DropTable<famly11>();
            }
            var personalTableName = "personal25";
            var personalColumns = _sqLiteConnection.GetTableInfo(personalTableName);
            if (personalColumns.Any())
            {
                _sqLiteConnection.DropTable<personal25>();
            }
            var confirmTableName = "ISCONFIRM";
            var confirmColumns = _sqLiteConnection.GetTableInfo(confirmTableName);
            if (confirmColumns.Any())
            {
                _sqLiteConnection.DropTable<ISCONFIRM>();
            }
            var oldTrustProfileTableName = "TrustProfile";
            var oldTrustProfileColumns = _sqLiteConnection.GetTableInfo(oldTrustProfileTableName);
            if (oldTrustProfileColumns.Any())
            {
                _sqLiteConnection.DropTable<TrustProfile>();
            }
            var studentProfileTableName = "Stud_profile";
            var studentProfileColumns = _sqLiteConnection.GetTableInfo(studentProfileTableName);
            if (studentProfileColumns.Any())
            {
                _sqLiteConnection.DropTable<Stud_profile>();
            }


                // TrustProfile was dropped just above, so this check finds no columns and
                // recreates the table from the current TrustProfile mapping, empty.
                var trustProfileTableName = "TrustProfile";
                var trustProfileColumns = _sqLiteConnection.GetTableInfo(trustProfileTableName);
                if (!trustProfileColumns.Any())
                {
                    _sqLiteConnection.CreateTable<TrustProfile>();
                }
                InitializeComponent();
            

            Peoples = new ObservableCollection<People>();
        }

        private async void LoginButton_OnClicked(object sender, EventArgs e)
        {

            var loadingPage = new LoadingPopupPage();
            // The popup stays open until an outcome removes it: PopAllPopupAsync on success,
            // RemovePopupPageAsync when there is no network or the login fails.
            await Navigation.PushPopupAsync(loadingPage);
            var Username = UsernameEntry.Text;
            var password = PasswordEntry.Text;
            // The catch sets this flag, so the failure alert and popup cleanup run after the try
            // block.
            var loginFailed = 0;
            try
            {

                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                // Connectivity becomes a status string that is compared back, and only the
                // connected text leads to the request.
                var status = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (status == "You are Connected")
                {
                    // Both credentials are escaped as path segments, and a null entry becomes an
                    // empty segment instead of being passed to EscapeDataString.
                    var stringUrl = new Uri("http://203.0.113.10/velbeno_testing1/login/" + Uri.EscapeDataString(Username ?? "") + "/" + Uri.EscapeDataString(password ?? ""));
                    using (var client = new HttpClient())
                    {
                        var resultStr = await client.GetStringAsync(stringUrl);
                        // The body must be a JSON array of People. An HTTP error status or a
                        // malformed body throws and is treated as a failed login. An empty array
                        // inserts nothing but still counts as success below.
                        var result = JsonConvert.DeserializeObject<People[]>(resultStr);

                        foreach (var i in result)
                        {
                            // Each returned record becomes a new TrustProfile row, copying only
                            // the listed fields.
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
                    _sqLiteConnection.Update(new TodoItem() { ID = 1, Text = UsernameEntry.Text });
                    _sqLiteConnection.Update(new TodoItem() { ID = 4, DBytes = null });
                    // Removing this page before pushing profile keeps login out of the back stack.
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
                loginFailed = 1;
            }
            if (loginFailed == 1)
            {
                // Either button closes the alert, and only OK clears both entries.
                var accepted = await DisplayAlert("Notification", "Invalid 'Username' or 'password", "OK", "CANCEL");
                if (accepted)
                {
                    UsernameEntry.Text = "";
                    PasswordEntry.Text = "";
                }
                await Navigation.RemovePopupPageAsync(loadingPage);
            }

        }

        private async void SignUpButton_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Register());
        }

        private void LoginPage_OnAppearing(object sender, EventArgs e)
        {
            try
            {
                // Each time the page appears, row 1's Text is set to "Hello", overwriting the user
                // name stored by an earlier login. Any error is ignored.
                _sqLiteConnection.Update(new TodoItem() { ID = 1, Text = "Hello" });
            }
            catch (Exception)
            {

            }

        }
    }
}
