using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;

using XamarinForms.SQLite;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class profile1 : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and shared by every tile handler that reads a row.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        public profile1()
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
            var trustProfileTable = "TrustProfile";
            // An empty column list from GetTableInfo means the table is missing, so it is created
            // before the inserts below use it.
            if (!_sqLiteConnection.GetTableInfo(trustProfileTable).Any())
            {
                _sqLiteConnection.CreateTable<TrustProfile>();
            }
            var todoItemTable = "TodoItem";
            if (!_sqLiteConnection.GetTableInfo(todoItemTable).Any())
            {
                _sqLiteConnection.CreateTable<TodoItem>();
            }
            // Rows 1, 2 and 3 hold the scholarship, medical and merit flags read by ScholarshipTile_OnTapped, MediclaimTile_OnTapped and
            // MeritTile_OnTapped. A value of "Hello" sends that tile to its login page.
            _sqLiteConnection.Insert(new TodoItem { ID=1, Text="Hello", Done=false });
            _sqLiteConnection.Insert(new TodoItem { ID=2, MedLogin="Hello",Done=false});
            _sqLiteConnection.Insert(new TodoItem { ID=3, MeritLogin="Hello", Done=false});
            try
            {
                // The catch only rethrows, so a failed insert of row 4 still escapes the
                // constructor.
                _sqLiteConnection.Insert(new TodoItem { ID=4,
                    Text = "Hello"
                });
            }
            catch (Exception)
            {

                throw;
            }
        }


        async void ScholarshipTile_OnTapped(object sender, EventArgs e)
        {
            // Any other Text, including null, opens the scholarship profile page instead.
            if (_sqLiteConnection.Get<TodoItem>(1).Text == "Hello")
            {
                await Navigation.PushAsync(new login());
            }
            else
            {
                await Navigation.PushAsync(new profile());
            }
        }

       

        void MeritTile_OnTapped(object sender, EventArgs e)
        {
            if (_sqLiteConnection.Get<TodoItem>(3).MeritLogin=="Hello")
            {
                // PushAsync is not awaited, so this handler returns before navigation finishes.
                Navigation.PushAsync(new MERIT.MeritLogin());
            }
           
            else
            {
                Navigation.PushAsync(new MERIT.MeritProfile());
            }
           
        }

        void GalleryTile_OnTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ImageGallary());
        }
        void MediclaimTile_OnTapped(object sender, EventArgs e)
        {
            // Only the MedLogin column of row 2 decides between the medical login and profile
            // pages.
            if (_sqLiteConnection.Get<TodoItem>(2).MedLogin=="Hello")
            {
                Navigation.PushAsync(new Mediclaim.LoginMed());
            }
            else
            {
                Navigation.PushAsync(new Mediclaim.ProfileMed());
            }
        }
       
    }
}
