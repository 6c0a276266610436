using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;
using XamarinForms.SQLite;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using Xamarin.Forms.Internals;

namespace Velbeno.MERIT
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MeritAdd : ContentPage
	{
		readonly SQLiteConnection _sqLiteConnection;
		private List<states> sts;
		private List<District> Dist1;
		private List<City> Cty;
		private List<BankName1> bankNames;
		private List<BankName1> matchingBankNames;
		public ObservableCollection<GetMerit> GetMerits { get; set; }
		private List<BankCity> bankCities;
		private List<BankCity> matchingBankCities;
		private List<BankBranch> bankBranches;
		private List<BankIFSC> ifscCodes;
		private List<BankBranch> matchingBankBranches;
		private List<BankIFSC> BI1;
		public string b;
		public string c;
		public string bb;
		public string state;
		public string city786;
		public string dist;

		public string Bankname;
		public string BankCity1;
		public string BankBranch1;
		public string Gender;
		private bool isFirstBankSearch = true;
		private bool isFirstBankCitySearch = true;
		private bool isFirstBranchSearch = true;

		public MeritAdd()
		{
			InitializeComponent();
			LoadItemTemplates();
			_sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
			GetMerits = new ObservableCollection<GetMerit>();
		    LoadState();
		    LoadBank();
			var chkTable = "MeritAddsql";
			var tableExist1 = _sqLiteConnection.GetTableInfo(chkTable).Any();

			if (!tableExist1)
			{
				_sqLiteConnection.CreateTable<MeritAddsql>();
			}
		    BankSearch.TextChanged += (sender2, e2) => { BankName(BankSearch.Text); };
		    BankCitySearch.TextChanged += (sender2, e2) => { BankCityName(BankCitySearch.Text);
		   
		    };
            BranchSearch.TextChanged += (sender2, e2) => { BranchName(BranchSearch.Text); };
        }



		private async void LoadState()
		{
			string obj4 = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/states");

				HttpResponseMessage response = await client.GetAsync(requestUrl);
				obj4 = response.Content.ReadAsStringAsync().Result;

				sts = JsonConvert.DeserializeObject<List<states>>(obj4);

				foreach (var VARIABLE in sts)
				{
					StatePicker.Items.Add(VARIABLE.StateName);
				}
			}
			catch (Exception e)
			{
				DisplayAlert("Notification", "Error while Fatching", "OK");
			}
		}


		private async void StatePicker_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			StatePicker.IsEnabled = false;
			var index = StatePicker.SelectedIndex;

			index += 1;

			string obj4 = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/district/" + index);
				HttpResponseMessage response = await client.GetAsync(requestUrl);
				obj4 = response.Content.ReadAsStringAsync().Result;


				Dist1 = JsonConvert.DeserializeObject<List<District>>(obj4);

				foreach (var VARIABLE in Dist1)
				{
					DistrictPicker.Items.Add(VARIABLE.DistrictName + "- " + VARIABLE.DistrictId);
				}
			}
			catch (Exception ex)
			{
				DisplayAlert("Notification", "Error while Fatching", "OK");
			}
		}

		private async void DistrictPicker_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			string original = DistrictPicker.Items[DistrictPicker.SelectedIndex];
			string result = original.Substring(original.LastIndexOf('-') + 1);

			string obj4 = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/city/" + result);
				HttpResponseMessage response = await client.GetAsync(requestUrl);
				obj4 = response.Content.ReadAsStringAsync().Result;
				Cty = JsonConvert.DeserializeObject<List<City>>(obj4);

				CityPicker.Items.Clear();

				foreach (var VARIABLE in Cty)
				{
					CityPicker.Items.Add(VARIABLE.SubDistrictsName);
				}
			}
			catch (Exception ex)
			{
				DisplayAlert("Notification", "Error while Fatching", "OK");
			}
		}


		private async void LoadBank()
		{
			string obj4 = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/GetBankName");

				HttpResponseMessage response = await client.GetAsync(requestUrl);
				obj4 = response.Content.ReadAsStringAsync().Result;
				bankNames = JsonConvert.DeserializeObject<List<BankName1>>(obj4);

				BankList.ItemsSource = bankNames;
			}
			catch (Exception e)
			{
				DisplayAlert("Notification", "Error while Fatching", "OK");
			}
		}

		private async void BankList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e is null)
			{
				return;
			}

			bankCities?.Clear();
			bankBranches?.Clear();
			
			var bankname = (BankName1) e.SelectedItem;

		    b = bankname.BankName;
		    if (b == null)
		    {
		        b = "XYZ";
		    }
		    else
		    {
                BankSearch.Text = b;
		    }

			string obj4 = null;
		

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				var uri1 = string.Format("/velbeno_testing1/GetBankCityName/" + b);
				HttpResponseMessage response = await client.GetAsync(uri1);
				obj4 = response.Content.ReadAsStringAsync().Result;
				bankCities = JsonConvert.DeserializeObject<List<BankCity>>(obj4);

				BankCityList.ItemsSource = bankCities;

				IFSCCODE.Text = "";
				BranchSearch.Text = "";
				BankCitySearch.Text = "";
			}
			catch (Exception exception)
			{
			}

			
			BankScroll.IsVisible = false;
			CityScroll.IsVisible = true;
		}

		private async void BankCityList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			bankBranches?.Clear();

			var Bcity = (BankCity) e.SelectedItem;

			 c = Bcity.City;

             string obj4 = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				var uri1 = string.Format("/velbeno_testing1/GetBranchName/" + b + "/" + c + "");
				HttpResponseMessage response = await client.GetAsync(uri1);
				obj4 = response.Content.ReadAsStringAsync().Result;
				bankBranches = JsonConvert.DeserializeObject<List<BankBranch>>(obj4);

				BranchList.ItemsSource = bankBranches;

				IFSCCODE.Text = "";

				 if (c == null)
				 {
				     c = "XYZ";
				 }
				 else
				 {
				     BankCitySearch.Text = c;
				     BranchSearch.Text = "";
				 }
			}
			catch (Exception exception)
			{
			}

		    
			CityScroll.IsVisible = false;
			BranchScroll.IsVisible = true;
		}

		private async void BranchList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			IFSCCODE.Text = "";
			var Blocation = (BankBranch) e.SelectedItem;

			bb = Blocation.Branch;
			
			 if (bb == null)
			 {
			     bb = "XYZ";
			 }
			 else
			 {
			     BranchSearch.Text = bb;
			 }

             string obj4 = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				var uri1 = string.Format("/velbeno_testing1/GetIfsc/" + b + "/" + c + "/" + bb + "");
				HttpResponseMessage response = await client.GetAsync(uri1);
				obj4 = response.Content.ReadAsStringAsync().Result;
				ifscCodes = JsonConvert.DeserializeObject<List<BankIFSC>>(obj4);

				foreach (var xyz in ifscCodes)
				{
					IFSCCODE.Text = xyz.IFSC;
				}
			}
			catch (Exception exception)
			{
			}

			BranchScroll.IsVisible = false;
		}

		private static string EscapeQueryValue(object value)
		{
			return Uri.EscapeDataString(Convert.ToString(value) ?? "");
		}

		private async void MeritAdd_OnAppearing(object sender, EventArgs e)
		{
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			await Navigation.PushPopupAsync(loadingPage);

			MeritProfileSql dataON = _sqLiteConnection.Get<MeritProfileSql>(1);

			JamatEntry.Text = dataON.JamatName;
			LastNameEntry.Text = dataON.LastName;
			FirstNameEntry.Text = dataON.FirstName;
			MiddleNameEntry.Text = dataON.MiddleName;

			try
			{
				var item10001 = _sqLiteConnection.Table<MeritAddsql>().ToList();
				for (int count = item10001.Count(), i = 0; i < count; i++)
				{
					var id = i;

					id += 1;
					var Profilesql = _sqLiteConnection.Get<MeritAddsql>(id);

					if (Profilesql.flag == 0)
					{
						DateTime AddTime = Profilesql.DOB;
						AddTime = AddTime.Date;
						var Az = AddTime.ToString("MM-dd-yyyy");


						Uri uri = new Uri($"http://203.0.113.10/Merit_Api/api/Merit1?" +
										  "LastName=" + EscapeQueryValue(Profilesql.LastName) +
										  "&FirstName=" + EscapeQueryValue(Profilesql.FirstName) +
										  "&MiddleName=" + EscapeQueryValue(Profilesql.MiddleName) +
										  "&MotherName=" + EscapeQueryValue(Profilesql.MotherName) +
										  "&EmailId=" + EscapeQueryValue(Profilesql.EmailId) +
										  "&MobileNo=" + EscapeQueryValue(Profilesql.MobileNo) +
										  "&DOB=" + EscapeQueryValue(Az) +
										  "&Address=" + EscapeQueryValue(Profilesql.Address) +
										  "&State=" + EscapeQueryValue(Profilesql.State) +
										  "&District=" + EscapeQueryValue(Profilesql.District) +
										  "&City=" + EscapeQueryValue(Profilesql.City) +
										  "&Pincode=" + EscapeQueryValue(Profilesql.Pincode) +
										  "&JamatName=" + EscapeQueryValue(Profilesql.JamatName) +
										  "&AdharCardNo=" + EscapeQueryValue(Profilesql.AdharCardNo) +
										  "&TelNo=" + EscapeQueryValue(Profilesql.TelNo) +
										  "&BankName=" + EscapeQueryValue(Profilesql.BankName) +
										  "&BankCity=" + EscapeQueryValue(Profilesql.BankCity) +
										  "&BranchName=" + EscapeQueryValue(Profilesql.BranchName) +
										  "&AccountNo=" + EscapeQueryValue(Profilesql.AccountNo) +
										  "&IFSC=" + EscapeQueryValue(Profilesql.IFSC) +
										  "&BankAccountName=" + EscapeQueryValue(Profilesql.BankAccountName) +
										  "&SchoolName=" + EscapeQueryValue(Profilesql.SchoolName) +
										  "&SchoolAddress=" + EscapeQueryValue(Profilesql.SchoolAddress) +
										  "&Percentage=" + EscapeQueryValue(Profilesql.Percentage) +
										  "&Standard=" + EscapeQueryValue(Profilesql.Standard) +
										  "&Gender=" + EscapeQueryValue(Profilesql.Gender) +
										  "&UserID=" + EscapeQueryValue(dataON.userid) + "");

						ExpandoObject expandoObj = new ExpandoObject();
						var jsonData = "";

						jsonData = JsonConvert.SerializeObject(expandoObj);

						var request = await new HttpClient().PostAsync(uri, new StringContent(jsonData, Encoding.UTF8, "application/json"));
						var value = await request.Content.ReadAsStringAsync();
						Profilesql.flag = 1;
						_sqLiteConnection.Update(Profilesql);
					}
				}
			}
			catch (Exception exception)
			{
				await Navigation.RemovePopupPageAsync(loadingPage);
				MeritEntryList.ItemsSource = _sqLiteConnection.Table<MeritAddsql>();
				return;
			}

			int fetchFailed = 0;
			try
			{
				Uri Uri = new Uri($"http://203.0.113.10/Merit_Api/GetMerit/{dataON.userid}");
				using (HttpClient client = new HttpClient())
				{
					var value = await client.GetStringAsync(Uri);
					var results = JsonConvert.DeserializeObject<GetMerit[]>(value);
					GetMerits.Clear();
					for (int i = 0; i < results.Length; i++)
					{
						var item = results[i];
						GetMerits.Add(item);
					}

					MeritEntryList.ItemsSource = GetMerits;

					int saveFailed = 0;
					try
					{
						_sqLiteConnection.DropTable<MeritAddsql>();
						_sqLiteConnection.CreateTable<MeritAddsql>();

						for (int count = GetMerits.Count(), i = 0; i < count; i++)
						{
							var item10 = GetMerits.ElementAt(i);

							_sqLiteConnection.Insert(new MeritAddsql
							{
								flag = 1,
								MeritListID = item10.MeritListID,
								LastName = item10.LastName,
								FirstName = item10.FirstName,
								MiddleName = item10.MiddleName,
								MotherName = item10.MotherName,
								EmailId = item10.EmailId,
								MobileNo = item10.MobileNo,
								DOB = item10.DOB,
								Address = item10.Address,
								State = item10.State,
								District = item10.District,
								City = item10.City,
								Pincode = item10.Pincode,
								JamatName = item10.JamatName,
								AdharCardNo = item10.AdharCardNo,
								TelNo = item10.TelNo,
								BankName = item10.BankName,
								BankCity = item10.BankCity,
								BranchName = item10.BranchName,
								AccountNo = item10.AccountNo,
								IFSC = item10.IFSC,
								BankAccountName = item10.BankAccountName,
								SchoolName = item10.SchoolName,
								SchoolAddress = item10.SchoolAddress,
								Standard = item10.Standard,
								Percentage = item10.Percentage,
								Gender = item10.Gender,
								UserID = item10.UserID
							});
						}

						await Navigation.RemovePopupPageAsync(loadingPage);
					}
					catch (Exception exception)
					{
						saveFailed = 1;
					}

					if (saveFailed == 1)
					{
						await Navigation.RemovePopupPageAsync(loadingPage);
					}
				}
			}

			catch (Exception exception)
			{
				fetchFailed = 1;
			}

			if (fetchFailed == 1)
			{
				int fallbackFailed = 0;
				try
				{
					await Navigation.RemovePopupPageAsync(loadingPage);



					TableQuery<MeritAddsql> datatable = _sqLiteConnection.Table<MeritAddsql>();
					MeritEntryList.ItemsSource = datatable;
				}
				catch (Exception exception)
				{
					fallbackFailed = 1;
				}

				if (fallbackFailed == 1)
				{
					await Navigation.RemovePopupPageAsync(loadingPage);
					DisplayAlert("Error", "Something went wrong", "Ok");
				}
			}
		}
	}
}
