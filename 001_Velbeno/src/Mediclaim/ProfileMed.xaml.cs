/*
 * Shows the signed-in user's name and profile photo from a local SQLite table and lets the user
 * replace the photo. Row 1 of SqlMediclaim holds the user's details, including the server-side
 * image name in Image. Row 2 caches the photo bytes in imagesss. The photo is downloaded only
 * while that cache is null, and a successful upload refreshes both rows. The tile handlers push
 * detail pages, while logout and UP drop this page from the stack before pushing the next one.
 */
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
	    /// <summary>
	    /// Opened once in the constructor through DependencyService and shared by the appearing and
	    /// browse handlers, which both read rows 1 and 2.
	    /// </summary>
	    readonly SQLiteConnection _sqLiteConnection;
		public ProfileMed ()
		{
			InitializeComponent ();
		    _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
        }

	    private void PersonalTile_OnTapped(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new PersonalMed());
	    }

	    private void MediclaimInfoTile_OnTapped(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new MediclaimInfoMed());
	    }

	    private void FollowUpTile_OnTapped(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new FollowUpMed());
	    }

	    private void MedicineTile_OnTapped(object sender, EventArgs e)
	    {
	        Navigation.PushAsync(new MedicineMed());
	    }

	    /// <summary>
	    /// Runs on every appearance, so a cached photo is reused on later visits. Get throws if row
	    /// 1 or row 2 is missing, and that lands in the catch like a network failure.
	    /// </summary>
	    private async void ProfilePage_OnAppearing(object sender, EventArgs e)
	    {
	        var loadingPage = new LoadingPopupPage ();
	        await Navigation.PushPopupAsync (loadingPage);

            try
	        {
	            LoadingIndicator.IsRunning = true;
	            ProfilePhoto.IsVisible = false;
                var data= _sqLiteConnection.Get<SqlMediclaim>(1);
	            FullNameLabel.Text = data.Fname + " " + data.Lname;
                var photoRow = _sqLiteConnection.Get<SqlMediclaim>(2);

	            if (photoRow.imagesss == null)
	            {
	                using (var client = new HttpClient())
	                {
	                    // A null Image becomes an empty string, so the request then goes to the
	                    // bare Photo folder URL.
	                    var photoBytes = await client.GetByteArrayAsync("http://203.0.113.10/Trust_Mediclaim/Photo/" + Uri.EscapeDataString(data.Image ?? ""));

	                    // The object passed here sets only ID and imagesss, so row 2 is written
	                    // with just those values and the downloaded bytes become the cache checked
	                    // above.
	                    _sqLiteConnection.Update(new SqlMediclaim()
	                    {
	                        ID = 2, imagesss =photoBytes
	                    });
                        
                            // Returns a new MemoryStream on each call, so the ImageSource can
                            // reopen the bytes every time it loads instead of reading an already
                            // consumed stream.
                            Stream StreamMethod() { return new MemoryStream(photoBytes); }
                            ImageSource photoSource = ImageSource.FromStream(StreamMethod);
	                    await Task.Delay(100);
                        ProfilePhoto.Source = photoSource;
                        LoadingIndicator.IsRunning = false;
                        ProfilePhoto.IsVisible = true;
                        await Navigation.RemovePopupPageAsync(loadingPage);
	                }
                }
	            else
	            {
	                LoadingIndicator.IsRunning = true;
	                ProfilePhoto.IsVisible = false;
	                byte[] photoBytes= photoRow.imagesss;
                        Stream StreamMethod() { return new MemoryStream(photoBytes); }
                        var photoSource = ImageSource.FromStream(StreamMethod);
	                await Task.Delay(100);
                    ProfilePhoto.Source = photoSource;
	                LoadingIndicator.IsRunning = false;
	                ProfilePhoto.IsVisible = true;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }

	        }
	        catch (Exception)
	        {
	            // Every exception, including a missing row, shows the same connection message
	            // after the loading popup is removed.
	            await Navigation.RemovePopupPageAsync(loadingPage);
	            await DisplayAlert ("Notification", "Check You Internet Connection",  "OK" );
            }
        }

        /// <summary>
        /// Picks a photo, uploads it with a PUT, and updates the local rows only when the reply
        /// text contains "Updated".
        /// </summary>
        private async void Browse_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            try
            {
                var file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                    return;
                string filepath = file.Path;
                // Keeps the text after the last '/', so "/storage/pics/a.jpg" gives "a.jpg". With
                // no '/', LastIndexOf returns -1, the start index becomes 0, and the whole path is
                // kept.
                string filename = filepath.Substring(filepath.LastIndexOf('/') + 1);

                await DisplayAlert("File Location", file.Path, "OK");
                await Navigation.PushPopupAsync(loadingPage);

                LoadingIndicator.IsRunning = true;
                ProfilePhoto.IsVisible = false;
                var stream = file.GetStream();
                var photoReader = new BinaryReader(stream);
                // Reads the whole picked stream in one call, sized by its Length cast to int.
                var photoBytes = photoReader.ReadBytes((int)stream.Length);
                var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);

                UpdatePic p = new UpdatePic();
                p.databyte = photoBytes;
                p.imageName = signedInUser.userid + "_" + filename;
                p.Username = signedInUser.username;
                var json = "";
                // Serialize request to json  
                json = JsonConvert.SerializeObject(p);
                var endpoint = new Uri("http://203.0.113.10/Mediclaim_Api/api/UpdateprofilePic/");
                var response = await new HttpClient().PutAsync(endpoint,
                    new StringContent(json, Encoding.UTF8, "text/json"));
                string responseString = await response.Content.ReadAsStringAsync();
                // Success is judged from the body text only, not the HTTP status code.
                if (responseString.Contains("Updated"))
                {
                    _sqLiteConnection.Update(new SqlMediclaim()
                    {
                        ID = 2,
                        imagesss = photoBytes
                    });
                    // Copies every field from signedInUser so that Image is the only value that
                    // changes in row 1.
                    _sqLiteConnection.Update(new SqlMediclaim()
                    {
                        ID = 1,
                        Fname = signedInUser.Fname,
                        ID_Increment = signedInUser.ID_Increment,
                        Image = signedInUser.userid + "_" + filename,
                        Lname = signedInUser.Lname,
                        password = signedInUser.password,
                        userid = signedInUser.userid,
                        username = signedInUser.username
                    });
                    await DisplayAlert("Notification", "Profile Pic Is Updated", "OK");
                    // Reopens the picked file for display, because the first stream was already
                    // read to its end.
                    Stream StreamMethod() { return file.GetStream(); }
                    var photoSource = ImageSource.FromStream(StreamMethod);
                    ProfilePhoto.Source = photoSource;
                }
                else
                {
                    await DisplayAlert("Notification", "Error", "OK");
                }

                LoadingIndicator.IsRunning = false;
                ProfilePhoto.IsVisible = true;
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception)
            {
                LoadingIndicator.IsRunning = false;
                ProfilePhoto.IsVisible = true;
                if (PopupNavigation.Instance.PopupStack.Contains(loadingPage))
                    await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "Error", "OK");
            }
        }

        private void LOGOUT_OnClicked(object sender, EventArgs e)
        {
            // This page is removed before the push, so going back from the new page does not
            // return here.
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
