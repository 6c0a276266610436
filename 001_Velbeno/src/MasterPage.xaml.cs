/*
 * Builds the app's side menu. The constructor loads the XAML layout, takes a SQLite connection
 * from the platform service, and fills the list view with six entries. Each entry pairs a title
 * and icon with the page type to open. Other code reads the ListView property to react to a
 * selected entry.
 */
using System.Collections.Generic;
using System.Net.Http;
using Rg.Plugins.Popup.Services;

using XamarinForms.SQLite.SQLite;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using Newtonsoft.Json.Linq;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentPage
    {
        private readonly SQLiteConnection _sqLiteConnection;

        /// <summary>
        /// Exposes the list declared in XAML so a host page can handle item taps and read each
        /// item's TargetType.
        /// </summary>
        public ListView ListView { get { return listView; } }

        public MasterPage()
        {
            // This must run first, because it creates listView, which the last step assigns to.
            InitializeComponent();

            // DependencyService returns the ISQLite implementation registered for the running
            // platform.
            _sqLiteConnection = DependencyService.Get<ISQLite>().GetConnection();

            // Entries show in the order they are added, so HOME is at the top and MESSAGE is at
            // the bottom.
            var masterPageItems = new List<MasterPageItem>();
            masterPageItems.Add(new MasterPageItem
            {
                Title = "HOME",
                IconSource = "Home.png",
                TargetType = typeof(profile1)
            });

            masterPageItems.Add(new MasterPageItem
            {
                Title = "VIEW AND CONFIRM",
                IconSource = "done_tick.png",
                TargetType = typeof(Isconfirm)
            });

            masterPageItems.Add(new MasterPageItem
            {
                Title = "ABOUT US",
                IconSource = "BasicInfo.png",
                TargetType = typeof(XamlExample)
            });

            masterPageItems.Add(new MasterPageItem
            {
                Title = "GALLERY",
                IconSource = "l7.png",
                TargetType = typeof(ImageGallary)
            });

            masterPageItems.Add(new MasterPageItem
            {
                Title = "NEWS",
                IconSource = "l4.png",
                TargetType = typeof(News)
            });

            masterPageItems.Add(new MasterPageItem
            {
                Title = "MESSAGE",
                IconSource = "l3.png",
                TargetType = typeof(Message)
            });


            listView.ItemsSource = masterPageItems;
        }
    }
}
