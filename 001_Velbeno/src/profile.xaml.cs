/*
 * Serves as a hub page that opens other pages from tile taps and loads the stored profile when it
 * appears. The constructor gets a SQLite connection through DependencyService and makes sure the
 * ISCONFIRM table exists. The appearing handler reads the TrustProfile row with key 1, shows its
 * password, and keeps its Stud_Id for the My_Info page. Each successful pass through that handler
 * also inserts an ISCONFIRM row.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using Xamarin.Forms.Internals;
using XamarinForms.SQLite;
using XamarinForms.SQLite.SQLite;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class profile : ContentPage
	{
        public ObservableCollection<People> Peoples { get; set; }
        SQLiteConnection _sqLiteConnection;
        public string studentId;
        int Isconfirm;

		public profile ()
		{
			InitializeComponent ();
		    Peoples = new ObservableCollection<People>();
            _sqLiteConnection = DependencyService.Get<ISQLite>().GetConnection();
            // GetTableInfo returns no columns for a missing table, so an empty result leads to
            // CreateTable, and an existing table is left as it is.
            var tableInfo = _sqLiteConnection.GetTableInfo("ISCONFIRM");
            var tableExists = tableInfo.Any();
            if (tableExists == false)
            {
                _sqLiteConnection.CreateTable<ISCONFIRM>();
            }
        }

		 void SchoolTile_OnTapped(Object sender, EventArgs e)
         {
             try
             {
                 Navigation.PushAsync(new school());
             }
             catch (Exception ee)
             {

             }
         }
		
		void FamilyTile_OnTapped(Object sender, EventArgs e)
         {
             
             Navigation.PushAsync(new Family());
		}

	    
        void PersonalTile_OnTapped(Object sender, EventArgs e)
        {
            
            Navigation.PushAsync(new Personal());
        }
        
		void BankTile_OnTapped(Object sender, EventArgs e)
        {
            Navigation.PushAsync(new Bank());
        }

        void ProfileTile_OnTapped(Object sender, EventArgs e)
        {
            // studentId is only filled in by Profile_OnAppearing; a tap before that passes null.
            Navigation.PushAsync(new My_Info(studentId));
        }

        void DocumentsTile_OnTapped(Object sender, EventArgs e)
        {
            Navigation.PushAsync(new AddDoc());
        }

        public async void Profile_OnAppearing(Object sender, EventArgs e)
        {
            
            
            try
            {                
                // Get with key 1 throws when no row has that key; the catch below then shows the
                // generic alert and studentId stays unset.
                var userinfo = _sqLiteConnection.Get<TrustProfile>(1);
                PasswordLabel.Text = userinfo.password;
                studentId = userinfo.Stud_Id;                
                // Copies the profile's student id and IsConfirm value into a new row, and Insert
                // adds it whether or not a matching row already exists.
                var info = new ISCONFIRM
                {
                    stuidd = userinfo.Stud_Id,
                    value = userinfo.IsConfirm
                };
                _sqLiteConnection.Insert(info);
            }
            catch (Exception e1)
            {
                await DisplayAlert("Notification", "Something went wrong", "OK");
            }
        }

        /// <summary>
        /// Returning false leaves the back press unhandled, so the hardware back button navigates
        /// as usual.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
           return false;
        }

        void LOGOUT_OnClicked(Object sender, EventArgs e)
        {
            // Removing this page before pushing login keeps it out of the navigation stack, so
            // going back from login does not return here.
            Navigation.RemovePage(this);
            Navigation.PushAsync(new login());
        }
    }

   
}
