using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;
using SQLite;
using System.Linq;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;

namespace Velbeno.Mediclaim
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginMed : ContentPage
    {
        private readonly SQLiteConnection _sqLiteConnection;
        public ObservableCollection<SqlMediclaim> Peopless { get; set; }

        public LoginMed()
        {

            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            // create tables  
            string userTableName = "SqlMediclaim";
            // GetTableInfo lists the table's columns, so an empty result means the table does not
            // exist yet.
            bool hadUserTable = _sqLiteConnection.GetTableInfo(userTableName).Any();
            if (hadUserTable)
            {
                _sqLiteConnection.DropTable<SqlMediclaim>();
            }
            // This is checked again after the drop, so the table is recreated empty every time the
            // page is built.
            bool hasUserTable = _sqLiteConnection.GetTableInfo(userTableName).Any();
            if (hasUserTable == false)
            {
                _sqLiteConnection.CreateTable<SqlMediclaim>();
            }
            string personalTableName = "MEDpersonal";
            bool hasPersonalTable = _sqLiteConnection.GetTableInfo(personalTableName).Any();
            if (hasPersonalTable)
            {
                _sqLiteConnection.DropTable<MEDpersonal>();
            }
            string mediclaimTableName = "MEDmediclaim";
            bool hasMediclaimTable = _sqLiteConnection.GetTableInfo(mediclaimTableName).Any();
            if (hasMediclaimTable)
            {
                _sqLiteConnection.DropTable<MEDmediclaim>();
            }
            string followUpTableName = "MEDfollowup";
            bool hasFollowUpTable = _sqLiteConnection.GetTableInfo(followUpTableName).Any();
            if (hasFollowUpTable)
            {
                _sqLiteConnection.DropTable<MEDfollowup>();
            }
            string medicineTableName = "MEDmedicine";
            bool hasMedicineTable = _sqLiteConnection.GetTableInfo(medicineTableName).Any();
            if (hasMedicineTable)
            {
                _sqLiteConnection.DropTable<MEDmedicine>();
            }
            InitializeComponent();

            Peopless = new ObservableCollection<SqlMediclaim>();

        }

        private async void LoginButton_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var typedUsername = UsernameEntry.Text;
            var typedPassword = PasswordEntry.Text;

            // The catch only sets this flag; the popup and the alert are handled after the try.
            var error = 0;

            try
            {
                // Each credential is escaped as its own path segment, so a username "a/b" is sent
                // as "a%2Fb"; null becomes an empty string, since EscapeDataString throws on null.
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/Login/" + Uri.EscapeDataString(typedUsername ?? "") + "/" + Uri.EscapeDataString(typedPassword ?? ""));
                using (HttpClient client = new HttpClient())
                {
                    var content = await client.GetStringAsync(uri);
                    // The body must be a JSON array; a null result makes the foreach throw, which
                    // ends in the invalid-credentials alert.
                    var names = JsonConvert.DeserializeObject<SqlMediclaim[]>(content);
                    foreach (var account in names)
                    {
                        // Only these six fields are copied; the other SqlMediclaim columns keep
                        // their defaults.
                        _sqLiteConnection.Insert(new SqlMediclaim
                        {

                            Fname = account.Fname,
                            ID_Increment = account.ID_Increment,
                            Image = account.Image,
                            Lname = account.Lname,
                            userid = account.userid,
                            username = account.username,


                        });
                    }


                    var photoRowFailed = 0;

                    try
                    {

                        _sqLiteConnection.Insert(new SqlMediclaim
                        {
                            ID = 2,
                            Image = "wr",

                        });


                    }
                    catch (Exception ex)
                    {
                        photoRowFailed = 1;
                    }

                    if (photoRowFailed == 1)
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);

                    }

                }


                // This reads the Entry again rather than typedUsername, and the value is
                // overwritten with a fixed text when this page next appears.
                _sqLiteConnection.Update(new TodoItem
                {
                    ID = 2,
                    MedLogin = UsernameEntry.Text,
                });

                await Navigation.PopAllPopupAsync();
                // The login page is taken off the stack before the profile page is pushed, so
                // going back from the profile does not return here.
                Navigation.RemovePage(this);
                await Navigation.PushAsync(new ProfileMed());

            }
            catch (Exception ex)
            {
                error = 1;
            }


            // Network, JSON and database errors all end here with the same message.
            if (error == 1)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);

                var accepted = await DisplayAlert("Notification", "Invalid 'Username' or 'password", "OK", "CANCEL");

                if (accepted)
                {
                    UsernameEntry.Text = "";
                    PasswordEntry.Text = "";

                }
            }



        }
        private void SignUpButton_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RegisterMed());
        }

        private void LoginPage_OnAppearing(object sender, EventArgs e)
        {
            try
            {
                _sqLiteConnection.Update(new TodoItem
                {
                    ID = 2,
                    MedLogin = "Hello",
                });
            }
            catch (Exception ex)
            {

            }

        }
    }
}
