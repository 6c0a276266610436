/*
 * Keeps a local SQLite table of medicine rows in step with a remote API and lets the user add new
 * rows. When the page appears, it re-posts rows whose flag is 0 and marks each one 1 when the
 * server replies with the success text. It then downloads the user's list, shows it and rebuilds
 * the local table from that list plus any rows still unsynced; if the download fails, the list
 * shows the local table instead. Saving posts the entry fields and stores the row locally, with
 * flag 1 on success or flag 0 when the request throws. Every request carries the ID_Increment of
 * the SqlMediclaim row with key 1.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;


namespace Velbeno.Mediclaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicineMed : TabbedPage
    {
        /// <summary>
        /// One connection, taken from the platform service, shared by the constructor and every
        /// handler.
        /// </summary>
        private readonly SQLite.SQLiteConnection _sqLiteConnection;
        /// <summary>
        /// Holds the downloaded list bound to MedicineList; it is cleared before each refill so the
        /// rows are not repeated.
        /// </summary>
        public ObservableCollection<GETmedicine> ScStds { get; set; }
        public MedicineMed()
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
            ScStds = new ObservableCollection<GETmedicine>();

            // An empty column list means the table does not exist yet, so it is created only then.
            var tableInfo = _sqLiteConnection.GetTableInfo("MEDmedicine");
            if (tableInfo.Any() == false)
            {
                _sqLiteConnection.CreateTable<MEDmedicine>();
            }

        }

        private async void MedicineMed_OnAppearing(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            // Selecting a list item disables these fields, so they are enabled again each time the
            // page appears.
            SaveButton.IsEnabled = true;
            Medicinename.IsEnabled = true;
            Disease.IsEnabled = true;
            Amount.IsEnabled = true;
            Quantity.IsEnabled = true;

            // A SqlMediclaim row with key 1 must exist; this call sits outside every try block
            // below.
            var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);

            try
            {
          
                var storedMedicines = _sqLiteConnection.Table<MEDmedicine>().ToList();

                // Rows are read back by key i+1, which assumes keys match their list positions;
                // any exception ends the loop through the empty catch, and rows not yet sent keep
                // flag 0 until the next appearance.
                for (var i = 0; i <= storedMedicines.Count(); i++)
                {
                    var id = i;
                    id += 1;
                    var medicine = _sqLiteConnection.Get<MEDmedicine>(id);

                    if (medicine.flag == 0)
                    {
                        // Segments go in the order disease, name, quantity, amount, user id, the
                        // same order that SaveButton_OnClicked uses.
                        var medicineUri = new Uri(
                            "http://203.0.113.10/Mediclaim_Api/Medicine/" + PathSegment(medicine.Dieseas) + "/" + PathSegment(medicine.MedicineName) + "/" + PathSegment(medicine.Quantity) + "/" + PathSegment(medicine.Amount) + "/" + signedInUser.ID_Increment);

                        // The body is the empty JSON object "{}"; all data travels in the URL
                        // path.
                        dynamic emptyBody = new ExpandoObject();
                        var conn = "";
                        conn = JsonConvert.SerializeObject(emptyBody);
                        var httpClient = new System.Net.Http.HttpClient();
                        var response = await httpClient.PostAsync(medicineUri, new StringContent(conn, Encoding.UTF8, "application/json"));
                        var responseString = await response.Content.ReadAsStringAsync();

                        // The reply must match the JSON-quoted string exactly, quotes included;
                        // any other reply leaves flag 0 so the row is tried again later.
                        if (responseString == "\"Updated Successfully\"")
                        {
                            medicine.flag = 1;
                            _sqLiteConnection.Update(medicine);
                        }

                    }

                }

            }
            catch (Exception)
            {
                          
            }


            try
            {

                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GETmedicine/" +
                                  signedInUser.ID_Increment);

                using (var client = new System.Net.Http.HttpClient())
                {

                    var responseJsonText = await client.GetStringAsync(uri);

                    var result = JsonConvert.DeserializeObject<GETmedicine[]>(responseJsonText);

                    // The collection is refilled in place, so a bound list sees the changes.
                    ScStds.Clear();
                    foreach (var item in result)
                    {
                        ScStds.Add(item);
                    }
                    MedicineList.ItemsSource = ScStds;

                    try
                    {
                        // Unsynced rows are read before the drop, which would delete them, and are
                        // added back after the server rows.
                        var unsynced = _sqLiteConnection.Table<MEDmedicine>().Where(x => x.flag == 0).ToList();
                        _sqLiteConnection.DropTable<MEDmedicine>();
                        _sqLiteConnection.CreateTable<MEDmedicine>();
                        // For example, 3 server rows and 1 unsynced local row leave 4 rows: 3 with
                        // flag 1 and 1 with flag 0.
                        for (var i = 0; i < ScStds.Count(); i++)
                        {
                            var serverMedicine = ScStds.ElementAt(i);

                            _sqLiteConnection.Insert(new MEDmedicine()
                            {
                                flag = 1,
                                StudID = signedInUser.ID_Increment,
                                MedicineID = serverMedicine.MedicineID,
                                Amount = serverMedicine.Amount,
                                Dieseas = serverMedicine.Dieseas,
                                MedicineName = serverMedicine.MedicineName,
                                Quantity = serverMedicine.Quantity,
                            });
                        }
                        _sqLiteConnection.InsertAll(unsynced);

                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                    catch (Exception)
                    {
                        // The loading popup is closed even when rebuilding the local table fails.
                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                }

            }
            catch (Exception e1)
            {
                try
                {
                    // Download failed, so the list is bound to the local rows: the last server
                    // copy plus anything unsynced.
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    var storedMedicines = _sqLiteConnection.Table<MEDmedicine>();
                    MedicineList.ItemsSource = storedMedicines;
                }
                catch (Exception e2)
                {
                    // Reached only if the fallback itself throws.
                    DisplayAlert("Error","Something went wrong","Ok");

                }

            }


        }
        void MedicineList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A selected row is shown read-only, so entry and saving are switched off.
            SaveButton.IsEnabled = false;
            Medicinename.IsEnabled = false;
            Disease.IsEnabled = false;
            Amount.IsEnabled = false;
            Quantity.IsEnabled = false;



            if (e == null)
                return;
            try
            {
                // Rows are GETmedicine when the list holds server data; in the offline fallback
                // they are MEDmedicine, the cast throws and the catch reads the same fields from
                // the local type.
                var data = (GETmedicine)e.SelectedItem;


                Disease.Text = data.Dieseas;
                Quantity.Text = data.Quantity;
                Medicinename.Text = data.MedicineName;
                Amount.Text = data.Amount.ToString();
            }
            catch (Exception storedRowTapped)
            {
                var data = (MEDmedicine)e.SelectedItem;

              
                    Disease.Text = data.Dieseas;
                    Quantity.Text = data.Quantity;
                    Medicinename.Text = data.MedicineName;
                    Amount.Text = data.Amount.ToString();
           
                

              
            }

 
        }
        private static string PathSegment(object value)
        {
            // A null value becomes an empty string, and escaping stops spaces or slashes from
            // breaking the path, e.g. "Cough syrup" becomes "Cough%20syrup".
            return Uri.EscapeDataString(Convert.ToString(value) ?? "");
        }

        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);



            // Blank fields get the text "NULL", and a blank amount gets "0", so that no URL
            // segment is empty.
            if (Disease.Text == "" || Disease.Text == null)
            {
                Disease.Text = "NULL";
            }
            if (Quantity.Text == "" || Quantity.Text == null)
            {
                Quantity.Text = "NULL";
            }
            if (Medicinename.Text == "" || Medicinename.Text == null)
            {
                Medicinename.Text = "NULL";
            }
            if (Amount.Text == "" || Amount.Text == null)
            {
                Amount.Text = 0.ToString();
            }


            try
            {
                // Values are trimmed for the URL only; the local row below stores the untrimmed
                // field text.
                var medicineUri = new Uri(
                    "http://203.0.113.10/Mediclaim_Api/Medicine/" + PathSegment(Disease.Text.Trim()) +"/"+ PathSegment(Medicinename.Text.Trim()) + "/"+ PathSegment(Quantity.Text.Trim())+ "/"+ PathSegment(Amount.Text.Trim()) + "/" + signedInUser.ID_Increment);

                       
               
       

                dynamic emptyBody = new ExpandoObject();
                var conn = "";


                conn = JsonConvert.SerializeObject(emptyBody);


                var httpClient = new System.Net.Http.HttpClient();
                var response = await httpClient.PostAsync(medicineUri, new StringContent(conn, Encoding.UTF8, "application/json"));
                var responseString = await response.Content.ReadAsStringAsync();

              


                string replyText = responseString;

                await Navigation.RemovePopupPageAsync(loadingPage);
                if (replyText == "\"Updated Successfully\"")
                {

                    // Stored with flag 1 because the server already holds this row.
                    _sqLiteConnection.Insert(new MEDmedicine()
                    {
                        flag = 1,
                        StudID = signedInUser.ID_Increment,
                        Amount = double.TryParse(Amount.Text, out var amount) ? amount : 0,
                        Dieseas = Disease.Text,
                        MedicineName = Medicinename.Text,
                        Quantity = Quantity.Text,
                
                    });


                    bool answer = await DisplayAlert("Notification", replyText, "OK", "CANCEL");
                    if (answer)
                    {
                        // Choosing OK closes this page; CANCEL keeps it open for another entry.
                        this.Navigation.RemovePage(this);
                    }

                }
                else
                {

                    // Any other reply stores nothing locally.
                    this.DisplayAlert("Notification", "please fill all the fields AND check your Internet", "ok");
                }

            }
            catch (Exception e1)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);

                // When the request throws, the row is kept with flag 0 so that the next
                // OnAppearing posts it again, and the user sees the same message as on success.
                _sqLiteConnection.Insert(new MEDmedicine()
                {
                    flag = 0,
                    StudID = signedInUser.ID_Increment,
                    Amount = double.TryParse(Amount.Text, out var amount) ? amount : 0,
                    Dieseas = Disease.Text,
                    MedicineName = Medicinename.Text,
                    Quantity = Quantity.Text,
                });
                bool answer = await DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                if (answer)
                {

                    this.Navigation.RemovePage(this);

                }

            }

         
           

        }
    }
}
