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
			_sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
		}

		private async void ProfileMed_OnAppearing(object sender, EventArgs e)
		{
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			await Navigation.PushPopupAsync(loadingPage);

			try
			{
				Act.IsRunning = true;
				Image1.IsVisible = false;
				var prof = _sqLiteConnection.Get<MeritProfileSql>(1);
				fullname.Text = prof.FirstName + " " + prof.LastName;

				var stock = _sqLiteConnection.Get<MeritProfileSql>(2);
				if (stock.imagesss == null)
				{
					using (var client = new HttpClient())
					{
						byte[] bb;
						var vv = await client.GetByteArrayAsync("http://203.0.113.10/MeritList/Photo/" + Uri.EscapeDataString(prof.Image ?? ""));
					
						bb = vv;
						_sqLiteConnection.Update(new MeritProfileSql()
						{
							ID = 2,
							imagesss = bb
						});
						var retSource = ImageSource.FromStream(() => new System.IO.MemoryStream(bb));
						await Task.Delay(100);
						Image1.Source = retSource;
						Act.IsRunning = false;
						Image1.IsVisible = true;
					}
					await Navigation.RemovePopupPageAsync(loadingPage);
				}
				else
				{
					Act.IsRunning = true;
					Image1.IsVisible = false;
					var imageS = stock.imagesss;
					var retSource = ImageSource.FromStream(() => new System.IO.MemoryStream(imageS));
					await Task.Delay(100);
					Image1.Source = retSource;
					Act.IsRunning = false;
					Image1.IsVisible = true;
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
				var PicName = str.Substring(str.LastIndexOf('/') + 1);

				await DisplayAlert("File Location", file.Path, "OK");

				await Navigation.PushPopupAsync(loadingPage);
				Act.IsRunning = true;
				Image1.IsVisible = false;

				var streamNew = file.GetStream();
				Byte[] bytesNew = new System.IO.BinaryReader(streamNew).ReadBytes((Int32)streamNew.Length);
				var prof = _sqLiteConnection.Get<MeritProfileSql>(1);
				
				UpdatePic updatepic = new UpdatePic();
				updatepic.databyte = bytesNew;
			
				updatepic.imageName = prof.userid + "_" + PicName;
				updatepic.Username = prof.username;

			

				dynamic myObject = new System.Dynamic.ExpandoObject();
				var strSend = "";

				strSend = JsonConvert.SerializeObject(updatepic);
				var uri = new Uri(string.Format("http://203.0.113.10/Merit_Api/api/UpdateprofilePic/"));
				var httpClient = new HttpClient();
				var response =  await httpClient.PutAsync(uri, new StringContent(strSend, System.Text.Encoding.UTF8, "text/json"));
				var respon = response;
				await Navigation.RemovePopupPageAsync(loadingPage);
				var results = await response.Content.ReadAsStringAsync();

				if (results.Contains("Updated"))
				{
					_sqLiteConnection.Update(new MeritProfileSql()
					{
						ID = 2,
						imagesss = bytesNew
					});
					_sqLiteConnection.Update(new MeritProfileSql() {ID = 1 ,username = prof.username, password = prof.password, userid = prof.userid, LastName = prof.LastName, FirstName = prof.FirstName, Image = prof.userid + "_" + PicName, MiddleName = prof.MiddleName, MobileNo = prof.MobileNo, JamatName = prof.JamatName, DocumentName = prof.DocumentName});
					await DisplayAlert("Notification", "Profile Pic Is Updated", "OK");
					var ImageS = ImageSource.FromStream(() => file.GetStream());
					Image1.Source = ImageS;
				}
				else
				{
					await DisplayAlert("Notification", "Error", "OK");
				}

				Act.IsRunning = false;
				Image1.IsVisible = true;
			}
			catch (Exception exception)
			{
				Act.IsRunning = false;
				Image1.IsVisible = true;
				if (PopupNavigation.Instance.PopupStack.Contains(loadingPage))
				{
					await Navigation.RemovePopupPageAsync(loadingPage);
					await DisplayAlert("Notification", "Error", "OK");
				}
			}
		}

		private void Tabb1(object sender, EventArgs e)
		{
			Navigation.PushAsync(new MeritAdd());
		}

		private void tab2(object sender, EventArgs e)
		{
			Navigation.PushAsync(new AddDoc());
		}

		private void LOGOUT_OnClicked(object sender, EventArgs e)
		{
			Navigation.RemovePage(this);
			Navigation.PushAsync(new MeritLogin());
		}
	}
}
