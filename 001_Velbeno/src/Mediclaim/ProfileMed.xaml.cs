using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;

namespace Velbeno.Mediclaim
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfileMed : ContentPage
	{
	    readonly SQLiteConnection _sqLiteConnection;
		public ProfileMed ()
		{
			InitializeComponent ();
		    _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
        }

	    private void Tabb1(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new PersonalMed());
	    }

	    private void Tab2(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new MediclaimInfoMed());
	    }

	    private void Tab3(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new FollowUpMed());
	    }

	    private void TAb4(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new MedicineMed());
	    }

	    private async void ProfileMed_OnAppearing(object sender, EventArgs e)
	    {
	        var loadingPage = new LoadingPopupPage ();
	        await Navigation.PushPopupAsync (loadingPage);

            try
	        {
	            Act.IsRunning = true;
	            Image1.IsVisible = false;
                var data= _sqLiteConnection.Get<SqlMediclaim>(1);
	            fullname.Text = data.Fname + " " + data.Lname;
                var stock = _sqLiteConnection.Get<SqlMediclaim>(2);

	            if (stock.imagesss == null)
	            {
	                using (var client = new HttpClient())
	                {
	                    var bytes = await client.GetByteArrayAsync("http://203.0.113.10/Trust_Mediclaim/Photo/" + Uri.EscapeDataString(data.Image ?? ""));
	                    byte[] data1 = bytes;

	                    _sqLiteConnection.Update(new SqlMediclaim()
	                    {
	                        ID = 2, imagesss =data1
	                    });
                        
                            Stream StreamMethod() { return new MemoryStream(data1); }
                            ImageSource retSource = ImageSource.FromStream(StreamMethod);
	                    await Task.Delay(100);
                        Image1.Source = retSource;
                        Act.IsRunning = false;
                        Image1.IsVisible = true;
                        await Navigation.RemovePopupPageAsync(loadingPage);
	                }
                }
	            else
	            {
	                Act.IsRunning = true;
	                Image1.IsVisible = false;
	                byte[] imgByte= stock.imagesss;
                        Stream StreamMethod() { return new MemoryStream(imgByte); }
                        var imgg = ImageSource.FromStream(StreamMethod);
	                await Task.Delay(100);
                    Image1.Source = imgg;
	                Act.IsRunning = false;
	                Image1.IsVisible = true;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }

	        }
	        catch (Exception)
	        {
	            await Navigation.RemovePopupPageAsync(loadingPage);
	            await DisplayAlert ("Notification", "Check You Internet Connection",  "OK" );
            }
        }

        private async void Browse_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            try
            {
                var file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                    return;
                string filepath = file.Path;
                string filename = filepath.Substring(filepath.LastIndexOf('/') + 1);

                await DisplayAlert("File Location", file.Path, "OK");
                await Navigation.PushPopupAsync(loadingPage);

                Act.IsRunning = true;
                Image1.IsVisible = false;
                var stream = file.GetStream();
                var classStream = new BinaryReader(stream);
                var data1 = classStream.ReadBytes((int)stream.Length);
                var oldd = _sqLiteConnection.Get<SqlMediclaim>(1);

                UpdatePic p = new UpdatePic();
                p.databyte = data1;
                p.imageName = oldd.userid + "_" + filename;
                p.Username = oldd.username;
                var json = "";
                // Serialize request to json  
                json = JsonConvert.SerializeObject(p);
                var endpoint = new Uri("http://203.0.113.10/Mediclaim_Api/api/UpdateprofilePic/");
                var response = await new HttpClient().PutAsync(endpoint,
                    new StringContent(json, Encoding.UTF8, "text/json"));
                string responseString = await response.Content.ReadAsStringAsync();
                if (responseString.Contains("Updated"))
                {
                    _sqLiteConnection.Update(new SqlMediclaim()
                    {
                        ID = 2,
                        imagesss = data1
                    });
                    _sqLiteConnection.Update(new SqlMediclaim()
                    {
                        ID = 1,
                        Fname = oldd.Fname,
                        ID_Increment = oldd.ID_Increment,
                        Image = oldd.userid + "_" + filename,
                        Lname = oldd.Lname,
                        password = oldd.password,
                        userid = oldd.userid,
                        username = oldd.username
                    });
                    await DisplayAlert("Notification", "Profile Pic Is Updated", "OK");
                    Stream StreamMethod() { return file.GetStream(); }
                    var imgg1 = ImageSource.FromStream(StreamMethod);
                    Image1.Source = imgg1;
                }
                else
                {
                    await DisplayAlert("Notification", "Error", "OK");
                }

                Act.IsRunning = false;
                Image1.IsVisible = true;
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception)
            {
                Act.IsRunning = false;
                Image1.IsVisible = true;
                if (PopupNavigation.Instance.PopupStack.Contains(loadingPage))
                    await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "Error", "OK");
            }
        }

        private void LOGOUT_OnClicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
            Navigation.PushAsync (new LoginMed ());
        }

        private void UP_OnClicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
            Navigation.PushAsync(new AddDoc());
        }
	}
}
