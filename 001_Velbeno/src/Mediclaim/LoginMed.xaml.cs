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
            string tablename = "SqlMediclaim";
            bool RowStatus = _sqLiteConnection.GetTableInfo(tablename).Any();
            if (RowStatus)
            {
                _sqLiteConnection.DropTable<SqlMediclaim>();
            }
            string tablename1 = "SqlMediclaim";
            bool RowStatus1 = _sqLiteConnection.GetTableInfo(tablename1).Any();
            if (RowStatus1 == false)
            {
                _sqLiteConnection.CreateTable<SqlMediclaim>();
            }
            string tableeMEDpersonal = "MEDpersonal";
            bool RowReis = _sqLiteConnection.GetTableInfo(tableeMEDpersonal).Any();
            if (RowReis)
            {
                _sqLiteConnection.DropTable<MEDpersonal>();
            }
            string tableeMEDmediclaim = "MEDmediclaim";
            bool RowReis1 = _sqLiteConnection.GetTableInfo(tableeMEDmediclaim).Any();
            if (RowReis1)
            {
                _sqLiteConnection.DropTable<MEDmediclaim>();
            }
            string tableeMEDfollowup = "MEDfollowup";
            bool RowReis2 = _sqLiteConnection.GetTableInfo(tableeMEDfollowup).Any();
            if (RowReis2)
            {
                _sqLiteConnection.DropTable<MEDfollowup>();
            }
            string tableeMEDmedicine = "MEDmedicine";
            bool RowReis3 = _sqLiteConnection.GetTableInfo(tableeMEDmedicine).Any();
            if (RowReis3)
            {
                _sqLiteConnection.DropTable<MEDmedicine>();
            }
            InitializeComponent();

            Peopless = new ObservableCollection<SqlMediclaim>();

        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var MainEntry1 = MainEntry.Text;
            var pwd1 = pwd.Text;

            var error = 0;

            try
            {
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/Login/" + Uri.EscapeDataString(MainEntry1 ?? "") + "/" + Uri.EscapeDataString(pwd1 ?? ""));
                using (HttpClient client = new HttpClient())
                {
                    var content = await client.GetStringAsync(uri);
                    var names = JsonConvert.DeserializeObject<SqlMediclaim[]>(content);
                    foreach (var lon in names)
                    {
                        _sqLiteConnection.Insert(new SqlMediclaim
                        {

                            Fname = lon.Fname,
                            ID_Increment = lon.ID_Increment,
                            Image = lon.Image,
                            Lname = lon.Lname,
                            userid = lon.userid,
                            username = lon.username,


                        });
                    }


                    var error1 = 0;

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
                        error1 = 1;
                    }

                    if (error1 == 1)
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);

                    }

                }


                _sqLiteConnection.Update(new TodoItem
                {
                    ID = 2,
                    MedLogin = MainEntry.Text,
                });

                await Navigation.PopAllPopupAsync();
                Navigation.RemovePage(this);
                await Navigation.PushAsync(new ProfileMed());

            }
            catch (Exception ex)
            {
                error = 1;
            }


            if (error == 1)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);

                var ans = await DisplayAlert("Notification", "Invalid 'Username' or 'password", "OK", "CANCEL");

                if (ans.ToString() == "True")
                {
                    MainEntry.Text = "";
                    pwd.Text = "";

                }
            }



        }
        private void Button_OnClicked1(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RegisterMed());
        }

        private void LoginMed_OnAppearing(object sender, EventArgs e)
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
