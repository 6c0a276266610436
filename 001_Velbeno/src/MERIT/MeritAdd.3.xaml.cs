using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using System.IO;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using static Velbeno.CitiesData;
using static Velbeno.Pincode;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace Velbeno.MERIT
{
    public partial class MeritAdd : ContentPage
    {
        private StackLayout Stck;
        private Entry Entry1;
        private Entry Entry2;
        private Entry Entry3;
        private Entry Entry4;
        private Entry Entry5;
        private Entry Entry6;
        private DatePicker DatePicker1;
        private Entry Editor1;
        private Picker Picker2;
        private Picker Picker3;
        private Picker Picker4;
        private Entry Entry7;
        private Entry Entry8;
        private Picker Picker1;
        private Entry Entry9;
        private Entry Entry10;
        private Entry sbSearch;
        private StackLayout scroll;
        private ListView BankNameee;
        private Entry cityItem;
        private StackLayout CityScroll;
        private ListView City11;
        private Entry BracnchItem;
        private StackLayout BranchScroll;
        private ListView Bracnch;
        private Entry IFSCCODE;
        private Entry Entry11;
        private Entry Entry12;
        private Entry Entry13;
        private Entry Entry14;
        private Entry Entry15;
        private Entry Entry16;
        private RelativeLayout Rel;
        private Button btn;
        private ListView ListView1;

        public MeritAdd()
        {
            InitializeComponent();

            Entry1.IsEnabled = false;

            Entry2.Text = Global.MeritFirstName;
            Entry3.Text = Global.MeritMiddleName;
            Entry4.Text = Global.MeritMotherName;
            Entry5.Text = Global.MeritEmailID;
            Entry6.Text = Global.MeritMobileNoApp;
            // Expects Global.MeritBirthDate to begin "yyyy-MM-dd". For example, "2004-07-15" gives
            // year 2004, month 7 and day 15. A null or shorter string throws here, before the page
            // is shown.
            DatePicker1.Date =
                new DateTime(
                    Convert.ToInt32(Global.MeritBirthDate.Substring(0, 4)),
                    Convert.ToInt32(Global.MeritBirthDate.Substring(5, 2)),
                    Convert.ToInt32(Global.MeritBirthDate.Substring(8, 2)));
            Editor1.Text = Global.MeritAddress;

        }
        /// <summary>
        /// Runs on every Appearing and is async void, so any exception is not caught by the caller.
        /// Picker3 is filled only after TryAccess completes, so Global.Cities must be populated by
        /// then.
        /// </summary>
        public async void MeritAdd_OnAppearing(object sender, EventArgs e)
        {
            var t = new CitiesToPicker();
            await t.TryAccess();
            foreach (var local in Global.Cities)
            {
                Picker3.Items.Add(local.City);
            }
            Entry11.Text = App.IfscCode;
            Entry12.Text = Global.MeritTelephoneNo;
            Entry13.Text = Global.MeritBankName;
            // Setting SelectedIndex fires Picker3_OnSelectedIndexChanged, which loads
            // sub-districts and opens a popup. IndexOf returns -1 when the value is not in the
            // list, which leaves the picker with no selection.
            Picker3.SelectedIndex = Picker3.Items.IndexOf(Global.MeritCityTown);
            Entry14.Text = Global.MeritInstitute;
            Entry15.Text = Global.MeritInstituteStandard;
            Entry16.Text = Global.MeritPercentage;
            if (Global.MeritGender == "Male")
            {
                Picker1.SelectedIndex = 0;
            }
            else
            {
                Picker1.SelectedIndex = 1;
            }
            Entry9.Text = Global.MeritAdharNo;
            Entry7.Text = Global.MeritPincode;
            Picker2.SelectedIndex = Picker2.Items.IndexOf(Global.MeritStateApp);
            Picker3.SelectedIndex = Picker3.Items.IndexOf(Global.MeritDistrictApp);
            Picker4.SelectedIndex = Picker4.Items.IndexOf(Global.MeritSubDistrictApp);
            Entry8.Text = Global.MeritJamatApp;
            Entry9.Text = Global.MeritAdharNo;
            Entry10.Text = Global.MeritSaves;
            Entry11.Text = Global.MeritBankIFSCCode;
            Entry12.Text = Global.MeritTelephoneNoApp;
            Entry13.Text = Global.MeritBankName;
            Entry11.Text = Global.MeritBankIFSCCode;
            Entry14.Text = Global.MeritInstitute;
            Entry15.Text = Global.MeritInstituteStandard;
            Entry16.Text = Global.MeritPercentage;
            // Clearing Picker4 here removes any sub-district items the Picker3 handler has already
            // added, and its selection drops back to -1.
            Picker4.Items.Clear();
            Entry7.Text = Global.MeritPincode;
            Picker1.SelectedIndex = Picker1.Items.IndexOf((Global.MeritGender));
        }
        /// <summary>
        /// Every change of state, including one set in code, opens a MeridAddPage popup.
        /// </summary>
        private async void Picker2_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new MeridAddPage(), true);
        }

        /// <summary>
        /// Requires SelectedIndex &gt;= 0, because Items[-1] throws. Picker4 is cleared before
        /// refilling so districts from an earlier selection do not build up.
        /// </summary>
        private async void Picker3_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            var t = new CountriesToList();
            await t.GetDistrictPicker(Picker3.Items[Picker3.SelectedIndex]);
            Picker4.Items.Clear();
            foreach (var local in Global.Countries)
            {
                Picker4.Items.Add(local.District);
            }
            await Navigation.PushPopupAsync(new MeridAddPage(), true);
        }
        private async void Picker4_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            await Navigation.PushPopupAsync(new MeridAddPage(), true);
        }
        /// <summary>
        /// Clearing the selection removes the row highlight. It also raises ItemSelected again with
        /// a null item, which this handler also handles.
        /// </summary>
        private void ListView1_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var test = (ListView)sender;
            test.SelectedItem = null;
        }

        /// <summary>
        /// A null result means the user cancelled, and nothing is recorded in that case.
        /// </summary>
        static async void AddFile()
        {
            FileData fileData = await CrossFilePicker.Current.PickFile();
            if (fileData == null)
                return; // user canceled file picking
            string contents = System.Text.Encoding.UTF8.GetString(fileData.DataArray);
            // Each picked file adds two entries to array: its decoded text first, then its path.
            array.Add(contents);
            // iii is increased before the write, so this file's thumbnail goes into the slot after
            // the previous value of iii.
            iii += 1;
            // The thumbnail is chosen by substring match on the path. A path containing "image"
            // wins even if it also contains "pdf".
            if (fileData.FilePath.Contains("image"))
            {
                images[iii] = fileData.FilePath;
            }
            else if (fileData.FilePath.Contains("pdf"))
            {
                images[iii] = "https://icons.iconarchive.com/icons/papirus-team/papirus-mimetypes/512/application-pdf-icon.png";
            }
            else if(fileData.FilePath.Contains("vnd.openxmlformats-officedocument.wordprocessingml.document"))
            {
                images[iii] = "https://files.texthelp.com/files/images/features-pages/microsoft-word.png";
            }
            else
            {
                images[iii] = "https://icons-for-free.com/iconfiles/png/512/document+documents+file+video+icon-1320184296319984229.png";
            }
            array.Add(fileData.FilePath);
            MessagingCenter.Send<object, string>(array, "FilePath", fileData.FilePath);
        }

        private async Task ForImages()
        {

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("No wae", ":( No Photo Upload available.", "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync();
            if (file == null)
                return;
            // The photo is copied into memory before the media file is disposed. imageArrayNew is
            // later sent again by OnClicked as the "PhotoPhoto" part.
            using (var memoryStream = new MemoryStream())
            {
                file.GetStream().CopyTo(memoryStream);
                file.Dispose();
                imageArrayNew = memoryStream.ToArray();
            }
            // Only the path string is read after Dispose, not the stream.
            Global.Images = file.Path;
            MessagingCenter.Send(this,"iamgeees");
            HttpClient client = new HttpClient();
            var stream = new StreamContent(new MemoryStream(imageArrayNew));
            var content = new MultipartFormDataContent();
            content.Add(stream, "file", Guid.NewGuid().ToString() + ".jpg");
            var uri = "https://www.scholarship-portal.example/OwnRestApis/api/GenericFile/PostProfilePhoto";
            var request = new HttpRequestMessage()
            {
                RequestUri = new Uri(uri),
                Method = HttpMethod.Post,
                Content = content
            };
            var response = await client.SendAsync(request);
            var contentt = await response.Content.ReadAsStringAsync();

        }

        public string Values { get; set; }
        /// <summary>
        /// Copies the form into Global before sending. Each Items[SelectedIndex] lookup throws if
        /// that picker has no selection.
        /// </summary>
        public async void OnClicked(object sender, EventArgs eventArgs)
        {
            #region Save
            App.IfscCode = Entry11.Text;
            Global.MeritFirstName = Entry2.Text;
            Global.MeritMiddleName = Entry3.Text;
            Global.MeritMotherName = Entry4.Text;
            Global.MeritGender = Picker1.Items[Picker1.SelectedIndex];
            Global.MeritBirthDate = Convert.ToString(DatePicker1.Date);
            Global.MeritAddress = Editor1.Text;
            Global.MeritStateApp = Picker2.Items[Picker2.SelectedIndex];
            App.StateFromBranch = Picker2.Items[Picker2.SelectedIndex];
            Global.MeritPincode = Convert.ToString(App.PinCode);
            Global.MeritEmailID = Entry5.Text;
            Global.MeritMobileNoApp = Entry6.Text;
            Global.MeritAadharCardCopy = App.Images;
            Global.MeritAdharNo = Entry9.Text;
            App.AdharImg = Global.UserPhoto;
            Global.MeritBankName = Entry13.Text;
            Global.MeritBankAccountNo = Entry14.Text;
            Global.MeritBankIFSCCode = Entry15.Text;
            Global.MeritBankAccountName = Entry16.Text;
            Global.MeritCityTown = Picker3.Items[Picker3.SelectedIndex];
            Global.MeritInstitute = Entry14.Text;
            Global.MeritInstituteStandard = Entry15.Text;
            Global.MeritPercentage = Entry16.Text;
            Global.MeritSaves = Entry10.Text;
            #endregion
            var http = new HttpClient();
            HttpContent content;
            var values = new Dictionary<string, string>()
                {
                        {"FirstName", Global.MeritFirstName },//entry2
                    {"MiddleName", Global.MeritMiddleName},//entry3
                    {"MotherName", Global.MeritMotherName },//entry4
                    {"Gender",Global.MeritGender},//picker1
                    {"DateOfBirth",Global.MeritBirthDate },
                    {"AddressLine1",Global.MeritAddress },
                    {"State",Convert.ToString(Global.States[Picker2.SelectedIndex].StateCode)},
                    {"District",Convert.ToString(Global.Cities[Picker3.SelectedIndex].CityClassId)},
                    {"SubDistrict",Convert.ToString(Global.Countries[Picker4.SelectedIndex].classID) },
                    {"Pincode",Entry7.Text},
                    {"EmailId",Global.MeritEmailID },
                    {"MobileNumber",Global.MeritMobileNoApp},//entry6
                    {"AdharCardFileName",Global.MeritAdharNo },//entry9
                    {"BankName",Convert.ToString(Global.MeritBankName) },
                    {"BankAccountNumber",Entry12.Text },
                    {"BankIFSCCode",Entry11.Text},
                    {"Institute",Entry13.Text },
                    {"InstituteStandard",Entry14.Text  },
                    {"Percentage",Entry15.Text },
                    {"TelephoneNumber",Entry9.Text },
                    {"AdharCard", "dsd"},
                    {"FatherName", Global.MeritFatherName },
                    {"BankAccountName",Entry8.Text },
                    {"BankBranch","Kalol" },
                    { "SelfEmploymentFileName", Global.UserPhoto},
                    {"Jamat",Global.MeritJamatApp }
                };
            // The form is sent as multipart. The URL-encoded field set is added as one more part
            // at the end.
            using (var form = new MultipartFormDataContent())
            {
                content = new FormUrlEncodedContent(values);
                // The file name is built from the gender, current time and three name fields. For
                // example, it might be "Male_<now>_A_B_C_vendor.png". Trim throws if any of those
                // entries is null.
                form.Add(new StreamContent(new MemoryStream(imageArrayNew)), "PhotoPhoto", $"{Picker1.Items[Picker1.SelectedIndex]}_{DateTime.Now.ToString()}_{Entry2.Text.Trim()}_{Entry3.Text.Trim()}_{Entry4.Text.Trim()}_vendor.png");
                // array[0] is paired with App.ArrayFile2[1].
                form.Add(new StreamContent(new MemoryStream(array[Convert.ToInt32(0)])),
                           "ListOfFileNames",
                           App.ArrayFile2[Convert.ToInt32(0) + 1]);
                // For array.Count = 3, i runs over 2 and 3. That sends array[0] and array[1],
                // named ArrayFile2[1] and ArrayFile2[2]. App.ArrayFile2 needs at least array.Count
                // entries.
                for (int i = 2; i < array.Count + 1; i++)
                {

                    form.Add(new StreamContent(new MemoryStream(array[i - 2])),
                        "ListOfFileNames",
                        App.ArrayFile2[i - 1]);

                }
                form.Add(content);
                // Clears any default headers so that only the multipart content headers go out.
                http.DefaultRequestHeaders.Clear();
                HttpResponseMessage response2;
                response2 = await http.PostAsync($"{Global.BaseURl2}AddMeritDetails_V2", form);
                var result2 = await response2.Content.ReadAsStringAsync();
                // The service replies with a JSON string. Success is recognised only by an exact
                // match of that text, and any other reply is shown as an error.
                dynamic stuff2 = (JsonConvert.DeserializeObject<dynamic>(result2));
                if (Convert.ToString(stuff2) == "Merit registration updated successfully")
                {
                    await DisplayAlert("Alert", Convert.ToString(stuff2), "OK");
                    await Navigation.PushAsync(new Meritnav());
                }
                else
                {
                    await DisplayAlert("Error", Convert.ToString(stuff2), "OK");
                }
            }
        }

        /// <summary>
        /// Builds the page in code. Fields are created before the constructor reads them, and the
        /// pickers' change handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            Appearing += MeritAdd_OnAppearing;
            Padding = Device.RuntimePlatform == Device.Android ? new Thickness(0, 20, 0, 0) : new Thickness();

            var fields = new StackLayout();
            Grid.SetRow(fields, 0);

            Entry1 = CreateEntry("Last Name", 1);
            Entry1.IsEnabled = false;
            fields.Children.Add(CreateSection(0, CreateLabel("Last Name(છેલ્લું નામ):", 0), Entry1));

            Entry2 = CreateEntry("First Name", 3);
            Entry2.IsEnabled = false;
            fields.Children.Add(CreateSection(1, CreateLabel("First Name(પ્રથમ નામ):", 2), Entry2));

            Entry3 = CreateEntry("Middle Name", 5);
            Entry3.IsEnabled = false;
            fields.Children.Add(CreateSection(2, CreateLabel("Middle Name(પિતાનું નામ):", 4), Entry3));

            Entry4 = CreateEntry("Mother Name", 7);
            fields.Children.Add(CreateSection(3, CreateLabel("Mother Name(માતા નામ):", 6), Entry4));

            Entry5 = CreateEntry("Email ID", 9);
            fields.Children.Add(CreateSection(4, CreateLabel("Email ID(ઇમેઇલ આઈડી):", 8), Entry5));

            Entry6 = CreateEntry("Mobile No", 11);
            fields.Children.Add(CreateSection(5, CreateLabel("Mobile No(મોબાઇલ નંબર):", 10), Entry6));

            DatePicker1 = new DatePicker();
            Grid.SetRow(DatePicker1, 13);
            fields.Children.Add(CreateSection(6, CreateLabel("D.O.B(જ્ન્મતારીખ):", 12), DatePicker1));

            Editor1 = new Entry { FontSize = 20 };
            Grid.SetRow(Editor1, 15);
            fields.Children.Add(CreateSection(7, CreateLabel("Address(સરનામું):", 14), Editor1));

            Picker2 = new Picker();
            Picker2.SelectedIndexChanged += Picker2_OnSelectedIndexChanged;
            Grid.SetRow(Picker2, 17);
            fields.Children.Add(CreateSection(8, CreateLabel("State(રાજ્ય):", 16), Picker2));

            Picker3 = new Picker();
            Picker3.SelectedIndexChanged += Picker3_OnSelectedIndexChanged;
            Grid.SetRow(Picker3, 19);
            fields.Children.Add(CreateSection(9, CreateLabel("District(જિલ્લા):", 18), Picker3));

            Picker4 = new Picker();
            Grid.SetRow(Picker4, 21);
            fields.Children.Add(CreateSection(10, CreateLabel("City/SubDistricts(શહેર):", 20), Picker4));

            Entry7 = new Entry { IsEnabled = false };
            Grid.SetRow(Entry7, 23);
            fields.Children.Add(CreateSection(11, CreateLabel("Jamat(જમાત):", 22), Entry7));

            Entry8 = CreateEntry("Pincode", 25);
            fields.Children.Add(CreateSection(12, CreateLabel("Pincode(પીન કોડ):", 24), Entry8));

            Picker1 = new Picker { IsEnabled = true };
            Grid.SetRow(Picker1, 27);
            Picker1.Items.Add("Male");
            Picker1.Items.Add("Female");
            fields.Children.Add(CreateSection(13, CreateLabel("Gender(લિંગ):", 26), Picker1));

            Entry9 = CreateEntry("Adhar Card No", 29);
            Entry10 = CreateEntry("Telephone No.", 31);
            fields.Children.Add(CreateSection(14,
                CreateLabel("Adhar Card No(આધાર નંબર):", 28), Entry9,
                CreateLabel("Telephone No.(ટેલીફોન નંબર):", 30), Entry10));

            sbSearch = new Entry { Placeholder = "Search" };
            BankNameee = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = CreateTextTemplate("bankname") };
            BankNameee.ItemSelected += BankNameee_OnSelectedIndexChanged;
            scroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            scroll.Children.Add(BankNameee);
            fields.Children.Add(CreateSection(15, CreateLabel("Bank Name(બેન્ક નામ):", 32), sbSearch, scroll));

            cityItem = new Entry { Placeholder = "Search" };
            City11 = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = CreateTextTemplate("City") };
            City11.ItemSelected += City11_OnSelectedIndexChanged;
            CityScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            CityScroll.Children.Add(City11);
            fields.Children.Add(CreateSection(16, CreateLabel("City(શહેર) :", 34), cityItem, CityScroll));

            BracnchItem = new Entry { Placeholder = "Search" };
            Bracnch = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = CreateTextTemplate("Branchclass") };
            Bracnch.ItemSelected += Bracnch_OnSelectedIndexChanged;
            BranchScroll = new StackLayout { HeightRequest = 500, IsVisible = false };
            BranchScroll.Children.Add(Bracnch);
            fields.Children.Add(CreateSection(17, CreateLabel("Branch Name(શાખાનું નામ):", 36), BracnchItem, BranchScroll));

            IFSCCODE = new Entry { IsEnabled = false, FontSize = 20 };
            Grid.SetRow(IFSCCODE, 39);
            fields.Children.Add(CreateSection(18, CreateLabel("Bank IFSC Code(બેન્ક IFSC કોડ):", 38), IFSCCODE));

            Entry11 = CreateEntry("Bank Account No", 41);
            fields.Children.Add(CreateSection(19, CreateLabel("Bank Account No(બેંક ખાતા નંબર):", 40), Entry11));

            Entry12 = CreateEntry("Bank Account Name", 43);
            fields.Children.Add(CreateSection(20, CreateLabel("Bank Account Name(બેન્ક એકાઉન્ટ નામ):", 42), Entry12));

            Entry13 = CreateEntry("Institute/Board Name", 45);
            fields.Children.Add(CreateSection(21, CreateLabel("Institute/Board Name(સંસ્થા/બોર્ડ નામ):", 44), Entry13));

            Entry14 = CreateEntry("Institute/Board Address", 47);
            fields.Children.Add(CreateSection(22, CreateLabel("Institute/Board Address(સંસ્થા/બોર્ડ સરનામું)", 46), Entry14));

            Entry15 = CreateEntry("Standard", 49);
            fields.Children.Add(CreateSection(23, CreateLabel("Standard(ધોરણ):", 48), Entry15));

            Entry16 = CreateEntry("percentage", 51);
            Entry16.Keyboard = Keyboard.Numeric;
            fields.Children.Add(CreateSection(24, CreateLabel("percentage(ટકાવારી):", 50), Entry16));

            var grid = new Grid();
            RelativeLayout.SetWidthConstraint(grid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(grid, Constraint.RelativeToParent(parent => parent.Height));
            grid.Children.Add(fields);

            Stck = new StackLayout { IsEnabled = true, Spacing = 30 };
            Stck.Children.Add(grid);

            btn = new Button
            {
                Text = "SAVE AND UPDATE",
                IsVisible = true,
                BackgroundColor = Color.FromHex("#62AC46")
            };
            btn.Clicked += OnClicked;
            Rel = new RelativeLayout { IsEnabled = true, HorizontalOptions = LayoutOptions.CenterAndExpand };
            Rel.Children.Add(btn);
            Stck.Children.Add(Rel);

            ListView1 = new ListView { HasUnevenRows = true, ItemTemplate = new DataTemplate(typeof(ViewCell)) };
            ListView1.ItemSelected += ListView1_OnItemSelected;
            var listHolder = new StackLayout();
            listHolder.Children.Add(ListView1);
            Stck.Children.Add(new ScrollView { Content = listHolder });

            Content = new ScrollView { Content = Stck };
        }

        /// <summary>
        /// Sets the Grid row as an attached property. It only affects layout when the label sits
        /// directly in a Grid.
        /// </summary>
        private static Label CreateLabel(string text, int row)
        {
            var label = new Label { Text = text, FontSize = 20 };
            Grid.SetRow(label, row);
            return label;
        }

        private static Entry CreateEntry(string placeholder, int row)
        {
            var entry = new Entry { Placeholder = placeholder, FontSize = 20 };
            Grid.SetRow(entry, row);
            return entry;
        }

        /// <summary>
        /// Views are added in argument order, so a label is passed before its control.
        /// </summary>
        private static StackLayout CreateSection(int row, params View[] views)
        {
            var section = new StackLayout();
            Grid.SetRow(section, row);
            foreach (var view in views)
            {
                section.Children.Add(view);
            }
            return section;
        }

        /// <summary>
        /// Each row binds its text to the named property of the item, for example "bankname".
        /// </summary>
        private static DataTemplate CreateTextTemplate(string path)
        {
            return new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, path);
                return cell;
            });
        }

    }

}
