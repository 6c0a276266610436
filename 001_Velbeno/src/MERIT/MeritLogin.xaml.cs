using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno.MERIT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeritLogin : ContentPage
    {
        /// <summary>
        /// Opened once in the constructor through the platform SQLite service and used by every
        /// handler.
        /// </summary>
        readonly SQLiteConnection _sqLiteConnection;

        public System.Collections.ObjectModel.ObservableCollection<People> Peopless { get; set; }

        public MeritLogin ()
        {
            InitializeComponent();
            Peopless = new System.Collections.ObjectModel.ObservableCollection<People>();

            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();


            // Both MERIT tables are dropped on each construction, so no rows from an earlier login
            // survive; MeritAddsql is only dropped here and is not recreated.
            var tableName = "MeritAddsql";
            var checkExists = _sqLiteConnection.GetTableInfo(tableName);
            if (checkExists.Any())
            {
                _sqLiteConnection.DropTable<XamarinForms.SQLite.MeritAddsql>();
            }

            var tableNameAdd = "MeritProfileSql";
            var checkExistsAdd = _sqLiteConnection.GetTableInfo(tableNameAdd);
            if (checkExistsAdd.Any())
            {
                _sqLiteConnection.DropTable<XamarinForms.SQLite.MeritProfileSql>();
            }
            // After the drop above the table is normally absent, so this check leads to
            // CreateTable and an empty MeritProfileSql table.
            var tableNameCheck = "MeritProfileSql";
            var checkExistsCheck = _sqLiteConnection.GetTableInfo(tableNameCheck);
            if (!checkExistsCheck.Any())
            {
                _sqLiteConnection.CreateTable<XamarinForms.SQLite.MeritProfileSql>();
            }


        }

        async void LoginButton_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            var User = UsernameEntry.Text;
            var password = PasswordEntry.Text;
            int loginFailed = 0;
            try
            {
              
                // Username and password are escaped as path segments; a null entry becomes an
                // empty segment instead of throwing.
                Uri loginUri = new Uri("http://203.0.113.10/Merit_Api/Login/" + Uri.EscapeDataString(User ?? "") + "/" + Uri.EscapeDataString(password ?? ""));
               
                using (HttpClient client = new HttpClient())
                {
                    // GetStringAsync throws on a non-success status or a network error, which
                    // lands in the outer catch and shows the invalid-credentials alert.
                    var loginReply = await client.GetStringAsync(loginUri);
                    People[] people = JsonConvert.DeserializeObject<People[]>(loginReply);

                    // A JSON body of null leaves people null, so this loop throws and the login is
                    // treated as failed.
                    foreach (var n in people)
                    {
                     
                        _sqLiteConnection.Insert(new XamarinForms.SQLite.MeritProfileSql
                        {
                            username = n.username,
                            userid = n.userid,
                            LastName = n.LastName,
                            FirstName = n.FirstName,
                            Image = n.Image,
                            MiddleName = n.MiddleName,
                            MobileNo = n.MobileNo,
                            JamatName = n.JamatName,
                            DocumentName = n.DocumentName


                        });

                    }
                    int status = 0;
                    try
                    {
                        // If this insert throws, status becomes 1 and the loading popup is removed
                        // early; the flow still continues to the update and the navigation below.
                        _sqLiteConnection.Insert(new XamarinForms.SQLite.MeritProfileSql
                        {
                            ID = 2,
                            Image = "wr"

                        });
                    }
                    catch(Exception)
                    {
                        status = 1;
                    }

                    if(status == 1)
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }

                }
                
                    // Update matches by primary key, so it changes only an existing row with ID 3
                    // and writes this object's default values into that row's other columns; with
                    // no such row nothing is stored.
                    _sqLiteConnection.Update(new XamarinForms.SQLite.TodoItem
                    {
                        ID = 3,
                        MeritLogin = UsernameEntry.Text
                    });
              
                // Popups are cleared and this page is removed from the stack before the profile
                // page is pushed, so Back does not return to the login form.
                await Navigation.PopAllPopupAsync();
                Navigation.RemovePage(this);
                    await Navigation.PushAsync(new MeritProfile());

            }

            catch(Exception)
            {

                loginFailed = 1;

            }

            if(loginFailed == 1)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                var accepted = await DisplayAlert("Notification", "Invalid 'Username' or 'password", "OK", "CANCEL");

                // The fields are cleared only when OK is chosen; CANCEL keeps the entered text.
                if (accepted)
                {
                    UsernameEntry.Text = "";
                    PasswordEntry.Text = "";

                }

            }

        }

        void SignUpButton_OnClicked(object sender, EventArgs e)
        {
            // Not awaited; the register page is pushed on top of this one.
            Navigation.PushAsync(new MeritRegister());
        }

        void LoginPage_OnAppearing(object sender, EventArgs e)

        {
            // Any exception from this reset is swallowed, so appearing never fails because of it.
            try
            {
                _sqLiteConnection.Update(new XamarinForms.SQLite.TodoItem
                {
                    ID = 3,
                    MeritLogin = "Hello"
                });
            }
            catch(Exception)
            {

            }



        }
    }
}
