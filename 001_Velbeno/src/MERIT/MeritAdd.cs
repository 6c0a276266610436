/*
 * Loads state, district and city pickers and a bank, bank city, branch and IFSC chain from HTTP
 * endpoints, and keeps merit rows in a local SQLite table. Each bank-chain selection handler
 * stores its pick in a field that the next step's request path reuses, so a bank must be chosen
 * before a city and a city before a branch. When the page appears, each local row with flag 0 is
 * posted to the server as query-string parameters and marked with flag 1. The user's merits are
 * then fetched and the local table is rebuilt from them. If that fetch fails, the local table is
 * shown instead.
 */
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
		/// <summary>
		/// Opened once in the constructor and shared by table creation and the sync in
		/// MeritAdd_OnAppearing.
		/// </summary>
		readonly SQLiteConnection _sqLiteConnection;
		private List<states> stateList;
		private List<District> districtList;
		private List<City> cityList;
		private List<BankName1> bankNames;
		private List<BankName1> matchingBankNames;
		public ObservableCollection<GetMerit> GetMerits { get; set; }
		private List<BankCity> bankCities;
		private List<BankCity> matchingBankCities;
		private List<BankBranch> bankBranches;
		private List<BankIFSC> ifscCodes;
		private List<BankBranch> matchingBankBranches;
		private List<BankIFSC> matchingIfscCodes;
		/// <summary>
		/// The three selected names become path segments of later requests: the bank for cities,
		/// the bank and city for branches, and all three for the IFSC.
		/// </summary>
		public string selectedBankName;
		public string selectedCityName;
		public string selectedBranchName;
		public string state;
		public string cityName;
		public string dist;

		public string enteredBankName;
		public string enteredBankCity;
		public string enteredBranchName;
		public string Gender;
		private bool isFirstBankSearch = true;
		private bool isFirstBankCitySearch = true;
		private bool isFirstBranchSearch = true;

		/// <summary>
		/// LoadState and LoadBank are async void, so the constructor does not wait for their
		/// responses and goes on to check for the table.
		/// </summary>
		public MeritAdd()
		{
			InitializeComponent();
			LoadItemTemplates();
			_sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
			GetMerits = new ObservableCollection<GetMerit>();
		    LoadState();
		    LoadBank();
			var meritTableName = "MeritAddsql";
			// GetTableInfo returns no columns for a missing table, so the table is created only on
			// first run.
			var meritTableExists = _sqLiteConnection.GetTableInfo(meritTableName).Any();

			if (!meritTableExists)
			{
				_sqLiteConnection.CreateTable<MeritAddsql>();
			}
		    // Each edit of a search box, including the programmatic ones made by the selection
		    // handlers below, passes the box's current text to its method.
		    BankSearch.TextChanged += (sender2, e2) => { BankName(BankSearch.Text); };
		    BankCitySearch.TextChanged += (sender2, e2) => { BankCityName(BankCitySearch.Text);
		   
		    };
            BranchSearch.TextChanged += (sender2, e2) => { BranchName(BranchSearch.Text); };
        }



		/// <summary>
		/// States are added to StatePicker in server order, and StatePicker_OnSelectedIndexChanged
		/// depends on that order to turn a picker index into an id.
		/// </summary>
		private async void LoadState()
		{
			string replyText = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/states");

				HttpResponseMessage response = await client.GetAsync(requestUrl);
				replyText = response.Content.ReadAsStringAsync().Result;

				stateList = JsonConvert.DeserializeObject<List<states>>(replyText);

				foreach (var stateRow in stateList)
				{
					StatePicker.Items.Add(stateRow.StateName);
				}
			}
			catch (Exception e)
			{
				// A network or JSON failure shows one alert and leaves stateList as it was.
				DisplayAlert("Notification", "Error while Fatching", "OK");
			}
		}


		private async void StatePicker_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			// The picker is disabled after the first pick, so districts are loaded once per page
			// instance and DistrictPicker is never cleared here.
			StatePicker.IsEnabled = false;
			var index = StatePicker.SelectedIndex;

			// The 1-based position is used as the state id: picking the third state (index 2)
			// requests /district/3.
			index += 1;

			string replyText = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/district/" + index);
				HttpResponseMessage response = await client.GetAsync(requestUrl);
				replyText = response.Content.ReadAsStringAsync().Result;


				districtList = JsonConvert.DeserializeObject<List<District>>(replyText);

				foreach (var districtRow in districtList)
				{
					// The id is appended after a dash so the district handler can recover it from
					// the item text alone.
					DistrictPicker.Items.Add(districtRow.DistrictName + "- " + districtRow.DistrictId);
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
			// Everything after the last dash is kept, so the item "Pune- 27" yields " 27", with
			// its leading space, as the path segment.
			string result = original.Substring(original.LastIndexOf('-') + 1);

			string replyText = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/city/" + result);
				HttpResponseMessage response = await client.GetAsync(requestUrl);
				replyText = response.Content.ReadAsStringAsync().Result;
				cityList = JsonConvert.DeserializeObject<List<City>>(replyText);

				// Cleared first so a new district replaces the cities instead of appending to
				// them.
				CityPicker.Items.Clear();

				foreach (var cityRow in cityList)
				{
					CityPicker.Items.Add(cityRow.SubDistrictsName);
				}
			}
			catch (Exception ex)
			{
				DisplayAlert("Notification", "Error while Fatching", "OK");
			}
		}


		private async void LoadBank()
		{
			string replyText = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				string requestUrl = string.Format("/velbeno_testing1/GetBankName");

				HttpResponseMessage response = await client.GetAsync(requestUrl);
				replyText = response.Content.ReadAsStringAsync().Result;
				bankNames = JsonConvert.DeserializeObject<List<BankName1>>(replyText);

				// The whole list is bound at once; the search box's TextChanged handler works
				// alongside this source.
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

			// Results from an earlier bank are dropped before the new request.
			bankCities?.Clear();
			bankBranches?.Clear();
			
			var selectedBank = (BankName1) e.SelectedItem;

		    selectedBankName = selectedBank.BankName;
		    // A null bank name is replaced by the literal "XYZ", which then goes into this request
		    // path and the later branch and IFSC paths.
		    if (selectedBankName == null)
		    {
		        selectedBankName = "XYZ";
		    }
		    else
		    {
                // Setting the text raises BankSearch's TextChanged handler with the chosen name.
                BankSearch.Text = selectedBankName;
		    }

			string replyText = null;
		

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				var requestPath = string.Format("/velbeno_testing1/GetBankCityName/" + selectedBankName);
				HttpResponseMessage response = await client.GetAsync(requestPath);
				replyText = response.Content.ReadAsStringAsync().Result;
				bankCities = JsonConvert.DeserializeObject<List<BankCity>>(replyText);

				BankCityList.ItemsSource = bankCities;

				// Downstream fields are reset so an IFSC or branch from the previous bank cannot
				// remain next to the new one.
				IFSCCODE.Text = "";
				BranchSearch.Text = "";
				BankCitySearch.Text = "";
			}
			catch (Exception exception)
			{
			}

			
			// These visibility swaps run even when the request failed, because the catch above is
			// empty.
			BankScroll.IsVisible = false;
			CityScroll.IsVisible = true;
		}

		private async void BankCityList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			bankBranches?.Clear();

			// selectedBankName from the previous handler is reused below.
			var selectedBankCity = (BankCity) e.SelectedItem;

			 selectedCityName = selectedBankCity.City;

             string replyText = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				// The null check on the city comes after this line, so a null city contributes an
				// empty segment here, as in "/GetBranchName/SBI/". The "XYZ" replacement reaches
				// only the IFSC request.
				var requestPath = string.Format("/velbeno_testing1/GetBranchName/" + selectedBankName + "/" + selectedCityName + "");
				HttpResponseMessage response = await client.GetAsync(requestPath);
				replyText = response.Content.ReadAsStringAsync().Result;
				bankBranches = JsonConvert.DeserializeObject<List<BankBranch>>(replyText);

				BranchList.ItemsSource = bankBranches;

				IFSCCODE.Text = "";

				 if (selectedCityName == null)
				 {
				     selectedCityName = "XYZ";
				 }
				 else
				 {
				     BankCitySearch.Text = selectedCityName;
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
			// Cleared first so that a failed request leaves the IFSC blank rather than showing the
			// previous branch's code.
			IFSCCODE.Text = "";
			var selectedBranch = (BankBranch) e.SelectedItem;

			selectedBranchName = selectedBranch.Branch;
			
			 if (selectedBranchName == null)
			 {
			     selectedBranchName = "XYZ";
			 }
			 else
			 {
			     BranchSearch.Text = selectedBranchName;
			 }

             string replyText = null;

			try
			{
				HttpClient client = new HttpClient()
				{
					BaseAddress = new Uri("http://203.0.113.10")
				};
				var requestPath = string.Format("/velbeno_testing1/GetIfsc/" + selectedBankName + "/" + selectedCityName + "/" + selectedBranchName + "");
				HttpResponseMessage response = await client.GetAsync(requestPath);
				replyText = response.Content.ReadAsStringAsync().Result;
				ifscCodes = JsonConvert.DeserializeObject<List<BankIFSC>>(replyText);

				// Each row overwrites the field, so with two rows the second IFSC is shown, and
				// with no rows the field stays blank.
				foreach (var ifscRow in ifscCodes)
				{
					IFSCCODE.Text = ifscRow.IFSC;
				}
			}
			catch (Exception exception)
			{
			}

			BranchScroll.IsVisible = false;
		}

		/// <summary>
		/// The value is percent-encoded, so "A&amp;B" becomes "A%26B" and cannot split into an
		/// extra query parameter. A null value becomes an empty string.
		/// </summary>
		private static string EscapeQueryValue(object value)
		{
			return Uri.EscapeDataString(Convert.ToString(value) ?? "");
		}

		private async void MeritAdd_OnAppearing(object sender, EventArgs e)
		{
			// The popup is removed on the post-failure, success, save-failure and fallback paths
			// below.
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			await Navigation.PushPopupAsync(loadingPage);

			// The signed-in profile is expected at primary key 1, and this read is outside the try
			// blocks.
			MeritProfileSql signedInUser = _sqLiteConnection.Get<MeritProfileSql>(1);

			JamatEntry.Text = signedInUser.JamatName;
			LastNameEntry.Text = signedInUser.LastName;
			FirstNameEntry.Text = signedInUser.FirstName;
			MiddleNameEntry.Text = signedInUser.MiddleName;

			try
			{
				var localMerits = _sqLiteConnection.Table<MeritAddsql>().ToList();
				// Rows are fetched by id i+1, so three rows are read as ids 1, 2 and 3. If an id
				// is missing, Get throws and control goes to the catch below.
				for (int count = localMerits.Count(), i = 0; i < count; i++)
				{
					var id = i;

					id += 1;
					var localMerit = _sqLiteConnection.Get<MeritAddsql>(id);

					// Flag 0 marks a row not yet sent. Setting it to 1 after the post keeps the
					// next appearance from resending it.
					if (localMerit.flag == 0)
					{
						DateTime birthDate = localMerit.DOB;
						birthDate = birthDate.Date;
						// Only the date part is sent, so 5 March 2010 becomes "03-05-2010".
						var birthDateText = birthDate.ToString("MM-dd-yyyy");


						Uri uri = new Uri($"http://203.0.113.10/Merit_Api/api/Merit1?" +
										  "LastName=" + EscapeQueryValue(localMerit.LastName) +
										  "&FirstName=" + EscapeQueryValue(localMerit.FirstName) +
										  "&MiddleName=" + EscapeQueryValue(localMerit.MiddleName) +
										  "&MotherName=" + EscapeQueryValue(localMerit.MotherName) +
										  "&EmailId=" + EscapeQueryValue(localMerit.EmailId) +
										  "&MobileNo=" + EscapeQueryValue(localMerit.MobileNo) +
										  "&DOB=" + EscapeQueryValue(birthDateText) +
										  "&Address=" + EscapeQueryValue(localMerit.Address) +
										  "&State=" + EscapeQueryValue(localMerit.State) +
										  "&District=" + EscapeQueryValue(localMerit.District) +
										  "&City=" + EscapeQueryValue(localMerit.City) +
										  "&Pincode=" + EscapeQueryValue(localMerit.Pincode) +
										  "&JamatName=" + EscapeQueryValue(localMerit.JamatName) +
										  "&AdharCardNo=" + EscapeQueryValue(localMerit.AdharCardNo) +
										  "&TelNo=" + EscapeQueryValue(localMerit.TelNo) +
										  "&BankName=" + EscapeQueryValue(localMerit.BankName) +
										  "&BankCity=" + EscapeQueryValue(localMerit.BankCity) +
										  "&BranchName=" + EscapeQueryValue(localMerit.BranchName) +
										  "&AccountNo=" + EscapeQueryValue(localMerit.AccountNo) +
										  "&IFSC=" + EscapeQueryValue(localMerit.IFSC) +
										  "&BankAccountName=" + EscapeQueryValue(localMerit.BankAccountName) +
										  "&SchoolName=" + EscapeQueryValue(localMerit.SchoolName) +
										  "&SchoolAddress=" + EscapeQueryValue(localMerit.SchoolAddress) +
										  "&Percentage=" + EscapeQueryValue(localMerit.Percentage) +
										  "&Standard=" + EscapeQueryValue(localMerit.Standard) +
										  "&Gender=" + EscapeQueryValue(localMerit.Gender) +
										  "&UserID=" + EscapeQueryValue(signedInUser.userid) + "");

						// Every field travels in the query string. The body is an ExpandoObject
						// with no members, which serializes to "{}".
						ExpandoObject expandoObj = new ExpandoObject();
						var jsonData = "";

						jsonData = JsonConvert.SerializeObject(expandoObj);

						var request = await new HttpClient().PostAsync(uri, new StringContent(jsonData, Encoding.UTF8, "application/json"));
						var value = await request.Content.ReadAsStringAsync();
						// The row is marked once the POST returns, whatever its status code.
						localMerit.flag = 1;
						_sqLiteConnection.Update(localMerit);
					}
				}
			}
			catch (Exception exception)
			{
				// Any failure while posting shows the local table and skips the server fetch and
				// rebuild.
				await Navigation.RemovePopupPageAsync(loadingPage);
				MeritEntryList.ItemsSource = _sqLiteConnection.Table<MeritAddsql>();
				return;
			}

			int fetchFailed = 0;
			try
			{
				// Fetches every merit stored on the server for this user, including the rows just
				// posted.
				Uri Uri = new Uri($"http://203.0.113.10/Merit_Api/GetMerit/{signedInUser.userid}");
				using (HttpClient client = new HttpClient())
				{
					var value = await client.GetStringAsync(Uri);
					var results = JsonConvert.DeserializeObject<GetMerit[]>(value);
					// Cleared before refilling so a repeated appearance does not duplicate
					// entries.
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
						// Dropping and recreating the table makes the local copy mirror the
						// server. Every inserted row has flag 1, so none is posted again on the
						// next appearance.
						_sqLiteConnection.DropTable<MeritAddsql>();
						_sqLiteConnection.CreateTable<MeritAddsql>();

						for (int count = GetMerits.Count(), i = 0; i < count; i++)
						{
							var serverMerit = GetMerits.ElementAt(i);

							_sqLiteConnection.Insert(new MeritAddsql
							{
								flag = 1,
								MeritListID = serverMerit.MeritListID,
								LastName = serverMerit.LastName,
								FirstName = serverMerit.FirstName,
								MiddleName = serverMerit.MiddleName,
								MotherName = serverMerit.MotherName,
								EmailId = serverMerit.EmailId,
								MobileNo = serverMerit.MobileNo,
								DOB = serverMerit.DOB,
								Address = serverMerit.Address,
								State = serverMerit.State,
								District = serverMerit.District,
								City = serverMerit.City,
								Pincode = serverMerit.Pincode,
								JamatName = serverMerit.JamatName,
								AdharCardNo = serverMerit.AdharCardNo,
								TelNo = serverMerit.TelNo,
								BankName = serverMerit.BankName,
								BankCity = serverMerit.BankCity,
								BranchName = serverMerit.BranchName,
								AccountNo = serverMerit.AccountNo,
								IFSC = serverMerit.IFSC,
								BankAccountName = serverMerit.BankAccountName,
								SchoolName = serverMerit.SchoolName,
								SchoolAddress = serverMerit.SchoolAddress,
								Standard = serverMerit.Standard,
								Percentage = serverMerit.Percentage,
								Gender = serverMerit.Gender,
								UserID = serverMerit.UserID
							});
						}

						await Navigation.RemovePopupPageAsync(loadingPage);
					}
					catch (Exception exception)
					{
						saveFailed = 1;
					}

					// The removal at the end of the try was skipped or failed, so the popup is
					// removed here instead.
					if (saveFailed == 1)
					{
						await Navigation.RemovePopupPageAsync(loadingPage);
					}
				}
			}

			catch (Exception exception)
			{
				// A network or JSON failure switches to showing the local rows.
				fetchFailed = 1;
			}

			if (fetchFailed == 1)
			{
				int fallbackFailed = 0;
				try
				{
					await Navigation.RemovePopupPageAsync(loadingPage);



					// The lazy TableQuery is bound directly as the list's source.
					TableQuery<MeritAddsql> datatable = _sqLiteConnection.Table<MeritAddsql>();
					MeritEntryList.ItemsSource = datatable;
				}
				catch (Exception exception)
				{
					fallbackFailed = 1;
				}

				if (fallbackFailed == 1)
				{
					// A second removal attempt, followed by a general alert.
					await Navigation.RemovePopupPageAsync(loadingPage);
					DisplayAlert("Error", "Something went wrong", "Ok");
				}
			}
		}
	}
}
