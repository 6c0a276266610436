/*
 * Shows the signed-in user's name and profile photo, and lets the user replace the photo. Both
 * handlers use a local SQLite table in which row 1 holds the user's details and row 2 caches the
 * photo bytes in imagesss. When the page appears, the photo comes from row 2 if it is cached;
 * otherwise it is downloaded by the stored Image name and written to row 2. Browse sends a picked
 * photo as JSON to a PUT endpoint and rewrites both rows only when the reply contains "Updated".
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using XamarinForms.SQLite;

namespace Velbeno.MERIT
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MeritProfile : ContentPage
	{
		private readonly SQLiteConnection _sqLiteConnection;
		public MeritProfile ()
		{
			InitializeComponent();
			// The connection comes from the platform implementation registered with
			// DependencyService and is shared by every handler on this page.
			_sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
		}

		private async void ProfilePage_OnAppearing(object sender, EventArgs e)
		{
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			await Navigation.PushPopupAsync(loadingPage);

			try
			{
				LoadingIndicator.IsRunning = true;
				ProfilePhoto.IsVisible = false;
				// Get throws if row 1 is absent, so a missing user ends in the catch and its
				// connection alert.
				var signedInUser = _sqLiteConnection.Get<MeritProfileSql>(1);
				FullNameLabel.Text = signedInUser.FirstName + " " + signedInUser.LastName;

				var photoRow = _sqLiteConnection.Get<MeritProfileSql>(2);
				// A null imagesss means no photo is cached yet, so it is downloaded once and then
				// read from row 2 on later visits.
				if (photoRow.imagesss == null)
				{
					using (var client = new HttpClient())
					{
						// A null Image becomes an empty name, so the request goes to the bare
						// Photo path.
						var photoBytes = await client.GetByteArrayAsync("http://203.0.113.10/MeritList/Photo/" + Uri.EscapeDataString(signedInUser.Image ?? ""));
					
						// Update writes every column of row 2, which holds only the photo, so
						// setting ID and imagesss is enough.
						_sqLiteConnection.Update(new MeritProfileSql()
						{
							ID = 2,
							imagesss = photoBytes
						});
						// The factory builds a new MemoryStream on each call because a stream can
						// be read only once.
						var photoSource = ImageSource.FromStream(() => new System.IO.MemoryStream(photoBytes));
						await Task.Delay(100);
						ProfilePhoto.Source = photoSource;
						LoadingIndicator.IsRunning = false;
						ProfilePhoto.IsVisible = true;
					}
					await Navigation.RemovePopupPageAsync(loadingPage);
				}
				else
				{
					LoadingIndicator.IsRunning = true;
					ProfilePhoto.IsVisible = false;
					var photoBytes = photoRow.imagesss;
					var photoSource = ImageSource.FromStream(() => new System.IO.MemoryStream(photoBytes));
					await Task.Delay(100);
					ProfilePhoto.Source = photoSource;
					LoadingIndicator.IsRunning = false;
					ProfilePhoto.IsVisible = true;
					await Navigation.RemovePopupPageAsync(loadingPage);
				}
				
			}
			catch (Exception exception)
			{
				await Navigation.RemovePopupPageAsync(loadingPage);
				await DisplayAlert("Notification", "Check You Internet Connection", "OK");

			}

		}
			
		
		private async void Browse_OnClicked(object sender, EventArgs e)
		{
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			try
			{
				MediaFile file = await CrossMedia.Current.PickPhotoAsync(null);
				if (file == null)
					return;
				var str = file.Path;
				// Takes the text after the last slash, so "/storage/DCIM/a.jpg" gives "a.jpg".
				var PicName = str.Substring(str.LastIndexOf('/') + 1);

				await DisplayAlert("File Location", file.Path, "OK");

				await Navigation.PushPopupAsync(loadingPage);
				LoadingIndicator.IsRunning = true;
				ProfilePhoto.IsVisible = false;

				var streamNew = file.GetStream();
				// Reads the whole picked file into memory, with its length cast to Int32.
				Byte[] photoBytes = new System.IO.BinaryReader(streamNew).ReadBytes((Int32)streamNew.Length);
				var signedInUser = _sqLiteConnection.Get<MeritProfileSql>(1);
				
				UpdatePic updatepic = new UpdatePic();
				updatepic.databyte = photoBytes;
			
				// With userid 7 and a.jpg, the name is "7_a.jpg". The same value is saved to row
				// 1's Image below, so later downloads request the new file.
				updatepic.imageName = signedInUser.userid + "_" + PicName;
				updatepic.Username = signedInUser.username;

			

				var strSend = "";

				strSend = JsonConvert.SerializeObject(updatepic);
				var uri = new Uri(string.Format("http://203.0.113.10/Merit_Api/api/UpdateprofilePic/"));
				var httpClient = new HttpClient();
				var response =  await httpClient.PutAsync(uri, new StringContent(strSend, System.Text.Encoding.UTF8, "text/json"));
				await Navigation.RemovePopupPageAsync(loadingPage);
				var results = await response.Content.ReadAsStringAsync();

				// Success is detected by text in the response body, not by the HTTP status.
				if (results.Contains("Updated"))
				{
					_sqLiteConnection.Update(new MeritProfileSql()
					{
						ID = 2,
						imagesss = photoBytes
					});
					// Update replaces every column, so each field of row 1 is copied back, and
					// only Image changes.
					_sqLiteConnection.Update(new MeritProfileSql() {ID = 1 ,username = signedInUser.username, password = signedInUser.password, userid = signedInUser.userid, LastName = signedInUser.LastName, FirstName = signedInUser.FirstName, Image = signedInUser.userid + "_" + PicName, MiddleName = signedInUser.MiddleName, MobileNo = signedInUser.MobileNo, JamatName = signedInUser.JamatName, DocumentName = signedInUser.DocumentName});
					await DisplayAlert("Notification", "Profile Pic Is Updated", "OK");
					var photoSource = ImageSource.FromStream(() => file.GetStream());
					ProfilePhoto.Source = photoSource;
				}
				else
				{
					await DisplayAlert("Notification", "Error", "OK");
				}

				LoadingIndicator.IsRunning = false;
				ProfilePhoto.IsVisible = true;
			}
			catch (Exception exception)
			{
				LoadingIndicator.IsRunning = false;
				ProfilePhoto.IsVisible = true;
				// The popup is pushed only after a photo is picked, so this check avoids removing
				// a popup that was never shown.
				if (PopupNavigation.Instance.PopupStack.Contains(loadingPage))
				{
					await Navigation.RemovePopupPageAsync(loadingPage);
					await DisplayAlert("Notification", "Error", "OK");
				}
			}
		}

		private void MeritAddTile_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new MeritAdd());
		}

		private void AddDocTile_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new AddDoc());
		}

		private void LOGOUT_OnClicked(object sender, EventArgs e)
		{
			// The profile page is removed before the login page is pushed, so it is no longer on
			// the navigation stack beneath login.
			Navigation.RemovePage(this);
			Navigation.PushAsync(new MeritLogin());
		}
	}
}
