/*
 * Hosts the app's side menu and detail area, changing the detail page whenever a menu entry is
 * chosen.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Velbeno
{
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            InitializeComponent();

            // SideMenuPage only exists once the XAML has loaded, so the handler is attached after
            // InitializeComponent, and menu selection drives all navigation here.
            SideMenuPage.ListView.ItemSelected += OnItemSelected;

        }



        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterPageItem;
            if (item != null)
            {
               
                // HOME replaces the whole detail stack with a new NavigationPage, so back history
                // starts over; any other entry is pushed onto the current stack.
                if (item.Title == "HOME")
                {
                    Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));
                    // Clearing the selection lets the same entry fire ItemSelected again on a
                    // second tap, and setting IsPresented to false closes the menu.
                    SideMenuPage.ListView.SelectedItem = null;
                    IsPresented = false;
                }
                else
                {
                    Page page = (Page)Activator.CreateInstance(item.TargetType);
                    Detail.Navigation.PushAsync(page);
                    SideMenuPage.ListView.SelectedItem = null;
                    IsPresented = false;
                }
            }
        }
    }
}
