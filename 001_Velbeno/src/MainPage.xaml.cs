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

            MasterPage2.ListView.ItemSelected += OnItemSelected;

        }



        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterPageItem;
            if (item != null)
            {
               
                if (item.Title == "HOME")
                {
                    Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));
                    MasterPage2.ListView.SelectedItem = null;
                    IsPresented = false;
                }
                else
                {
                    Page page = (Page)Activator.CreateInstance(item.TargetType);
                    Detail.Navigation.PushAsync(page);
                    MasterPage2.ListView.SelectedItem = null;
                    IsPresented = false;
                }
            }
        }
    }
}
