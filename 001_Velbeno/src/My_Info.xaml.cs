/*
 * Shows a student's profile page and keeps a local copy of it for offline use. When the page
 * appears, it first loads the profile photo. Then, if the device reports a connection, it fetches
 * personal and family details from two web endpoints keyed by the student id, fills the labels and
 * stores their text as one cached row. Without a connection it refills the labels from that cached
 * row. The photo comes from bytes cached in a local row, downloaded and cached first when that row
 * is empty. Tapping the photo uploads a picked image as JSON, and on a success reply it rewrites
 * both local rows and shows the new picture.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SQLite;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class My_Info : ContentPage
    {
        /// <summary>
        /// Set once by the constructor and appended as-is to both detail request URIs.
        /// </summary>
        string STUD_ID;
        /// <summary>
        /// One connection from the dependency service, shared by the constructor and all handlers
        /// for the profile, photo and signed-in user tables.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;

        public My_Info(string stud_id)
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            string tableName = "Stud_profile";

            // GetTableInfo returns the table's column list, so an empty result means the table
            // does not exist yet. It is created only then, and later pages reuse it.
            var tables = _sqLiteConnection.GetTableInfo(tableName);
            if (!tables.Any())
            {
                _sqLiteConnection.CreateTable<XamarinForms.SQLite.Stud_profile>();
            }
            STUD_ID = stud_id;
        }

        /// <summary>
        /// The photo is awaited before the network check, so a photo failure lands in the outer
        /// catch and no details are shown.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            try
            {
                await img_load();
                var networkConnection = DependencyService.Get<INetworkConnection>();
                networkConnection.CheckNetworkConnection();
                var status = networkConnection.IsConnected ? "You are Connected" : "You are Not Connected";
                // This comparison is true exactly when IsConnected was true.
                if (status == "You are Connected")
                {
                    Uri personalUri = new Uri("http://203.0.113.10/velbeno_testing1/GetPersonal/" +STUD_ID);

                    using (var personalClient = new HttpClient()) //Get Stud Personal details
                    {
                        var personalJson = await personalClient.GetStringAsync(personalUri);

                        // The labels end up holding the last row of the array. An empty array
                        // leaves them unchanged, and the cache then stores whatever text they
                        // already held.
                        GetPersonal[] personalRows = JsonConvert.DeserializeObject<GetPersonal[]>(personalJson);
                        foreach (var s in personalRows)
                        {
                            // The name is built as first, last, then middle, so "A", "B", "C"
                            // shows as "A B C".
                            FullNameLabel.Text = s.Fname + " " + s.Lname + " " + s.Mname;
                            Full_Name.Text = s.Fname + " " + s.Lname + " " + s.Mname;
                            Dob.Text = s.DOB;
                            Gender.Text = s.gender;
                            Mother_Name.Text = s.Mother_Name;
                            Email.Text = s.emailId;
                            Mob.Text = s.MobNo;
                            jmt.Text = s.Jamat;
                            Addrs.Text = s.address;
                        }

                        // Requested only after the personal request succeeded. A failure in either
                        // request goes to the outer catch, so the cache write below is skipped.
                        Uri familyUri = new Uri("http://203.0.113.10/velbeno_testing1/GetFamily/" + STUD_ID);
                        using (var familyClient = new HttpClient()) //Get Stud Family details
                        {
                            var familyJson = await familyClient.GetStringAsync(familyUri);

                            GetFamily[] familyRows = JsonConvert.DeserializeObject<GetFamily[]>(familyJson);
                            foreach (var f in familyRows)
                            {
                                // The father's name label is filled from the Mname field of the
                                // family row.
                                Fthr_Name.Text = f.Mname;
                                f_addrs.Text = f.Father_Add;
                                f_email.Text = f.Father_Email;
                                f_no.Text = f.Father_Mob;
                                f_occ.Text = f.Father_Occ;

                                Mthr_Name.Text = f.Mother_Name;
                                m_Addrs.Text = f.Mother_Add;
                                m_email.Text = f.Mother_Email;
                                m_NO.Text = f.Mother_Mob;
                                m_Occ.Text = f.Mother_occ;
                            }


                        }

                        //Save the Profile data in Database
                        _sqLiteConnection.InsertOrReplace(new XamarinForms.SQLite.Stud_profile
                        {
                            ID = 1,
                            Full_Name = Full_Name.Text,
                            Mother_Name =Mother_Name.Text,
                            Email_ID =Email.Text,
                            Mobile_No =Mob.Text,
                            D_O_B =Dob.Text,
                            Gender =Gender.Text,
                            Address =Addrs.Text,
                            Jamat =jmt.Text,
                            Father_name =Fthr_Name.Text,
                            F_Addrs =f_addrs.Text,
                            F_Email =f_email.Text,
                            f_No =f_no.Text,
                            F_occ =f_occ.Text,
                            Mthr_name =Mthr_Name.Text,
                            M_Addrs =m_Addrs.Text,
                            M_Email =m_email.Text,
                            M_No =m_NO.Text,
                            M_occ =m_Occ.Text
                        });

                    }
                   
                    // The cache write above uses the fixed key 1 with InsertOrReplace, so each
                    // online load overwrites a single row instead of adding one. The offline
                    // branch reads that same key back.
                    DetailsScroll.IsVisible = true;
                    LoadingIndicator.IsRunning = false;
                    LoadingIndicator.IsVisible = false;
                    LoadingLabel.IsVisible = false;
                }
                else
                {
                    try
                    {
                        
                        // Get throws when no row with key 1 exists, as on a first run without a
                        // connection. That is handled by the inner catch below. FullNameLabel is
                        // not set in this branch, only Full_Name.
                        var profile = _sqLiteConnection.Get<XamarinForms.SQLite.Stud_profile>(1);
                            Full_Name.Text = profile.Full_Name;
                            Dob.Text = profile.D_O_B;
                            Gender.Text = profile.Gender;
                            Mother_Name.Text = profile.Mother_Name;
                            Email.Text = profile.Email_ID;
                            Mob.Text = profile.Mobile_No;
                            jmt.Text = profile.Jamat;
                            Addrs.Text = profile.Address;

                            Fthr_Name.Text = profile.Father_name;
                            f_addrs.Text = profile.F_Addrs;
                            f_email.Text = profile.F_Email;
                            f_no.Text = profile.f_No;
                            f_occ.Text = profile.F_occ;

                            Mthr_Name.Text = profile.Mthr_name;
                            m_Addrs.Text = profile.M_Addrs;
                            m_email.Text = profile.M_Email;
                            m_NO.Text = profile.M_No;
                            m_Occ.Text = profile.M_occ;


                        DetailsScroll.IsVisible = true;
                        LoadingIndicator.IsRunning = false;
                        LoadingIndicator.IsVisible = false;
                        LoadingLabel.IsVisible = false;
                    }
                    catch (Exception ex)
                    {
                        // Hides the loading controls, alerts, and takes the page off the
                        // navigation stack, so the user cannot stay on a page with empty details.
                        LoadingIndicator.IsRunning = false;
                        LoadingIndicator.IsVisible = false;
                        LoadingLabel.IsVisible = false;
                        await DisplayAlert("Error", "No Internet", "Ok");
                        this.Navigation.RemovePage(this);
                    }

                }
            }
            catch
            {
                // Catches failures from the photo load, either request, JSON parsing and the cache
                // write, then leaves the page the same way as the offline failure.
                LoadingIndicator.IsRunning = false;
                LoadingIndicator.IsVisible = false;
                LoadingLabel.IsVisible = false;
                await DisplayAlert("Error", "Something went wrong", "Ok");
                this.Navigation.RemovePage(this);
            }

        }

        /// <summary>
        /// Reads the row with key 4. When its bytes are null, it downloads the photo named by the
        /// signed-in user's Image field and stores the bytes in that row, so later calls skip the
        /// download. Both rows it reads must exist, or Get throws to the caller.
        /// </summary>
        public async Task img_load()   //Load the profile pic from the local Database or the server
        {
            var photoRow = _sqLiteConnection.Get<XamarinForms.SQLite.TodoItem>(4);
            if (photoRow.DBytes == null)
            {
                using (HttpClient client = new HttpClient())
                {
                    var signedInUser = _sqLiteConnection.Get<XamarinForms.SQLite.TrustProfile>(1);
                    // A null Image becomes an empty string, and EscapeDataString percent-encodes
                    // characters such as spaces in the file name, so "my pic.jpg" becomes
                    // "my%20pic.jpg".
                    byte[] bytes = await client.GetByteArrayAsync("http://203.0.113.10/Trust_Student_Portal/Photo/" + Uri.EscapeDataString(signedInUser.Image ?? "")); //Get Trust Student Image

                    // Update writes to the existing key 4 row; it does not insert one.
                    _sqLiteConnection.Update(new XamarinForms.SQLite.TodoItem
                    {
                        ID = 4,
                        DBytes = bytes
                    });

                    ImageSource photoSource = null;

                    // The factory builds a new MemoryStream over the same bytes each time it runs,
                    // so the image can be read again.
                    photoSource = ImageSource.FromStream(() => new System.IO.MemoryStream(bytes));
                    
                    await Task.Delay(100);
                    img.Source = photoSource;
                    photoSource = null;

                    photoRow = null;
                }
            }
            else
            {
                byte[] photoBytes = photoRow.DBytes;
                ImageSource photoSource = null;

                // Same stream factory as the download path, but over the cached bytes.
                photoSource = ImageSource.FromStream(() => new System.IO.MemoryStream(photoBytes));

                await Task.Delay(100);
                img.Source = photoSource;

                photoSource = null;
                photoRow = null;
            }
        }

        /// <summary>
        /// Shows a loading popup first. The code removes it on cancel, on both reply outcomes, and
        /// in the catch.
        /// </summary>
        private async void EditPhoto_OnTapped(object sender, EventArgs e) ////This function is used to Update the Profile pic
        {
                var loadingPage = new LoadingPopupPage();

                await this.Navigation.PushPopupAsync(loadingPage, true);
            try
            {
                MediaFile file = null;
                file =  await CrossMedia.Current.PickPhotoAsync(null);  //Select Pic file
                if (file == null)
                {
                    await this.Navigation.RemovePopupPageAsync(loadingPage, true);
                    return;
                }
                // Takes the text after the last slash, so "/storage/pics/me.jpg" gives "me.jpg". A
                // path without a slash gives index -1 + 1 = 0, which keeps the whole path.
                string fileName = file.Path.Substring(file.Path.LastIndexOf('/') + 1);
                                                                        //Show the File Path in an alert
                await DisplayAlert("File Location", file.Path, "OK");   
                
                LoadingIndicator.IsRunning = true;
                
                // Supplies the username that prefixes the server file name, and the fields copied
                // back in the row update below.
                var signedInUser = _sqLiteConnection.Get<XamarinForms.SQLite.TrustProfile>(1);  //Get the Trust Student Id,Image

                var stream = file.GetStream();                          
               
                var binaryReader = new System.IO.BinaryReader(stream);
                // Reads the whole file into memory in one call, using the stream length as the
                // byte count.
                byte[] bytes = binaryReader.ReadBytes((int)stream.Length);

                
                UpdatePic obj = new UpdatePic();                //update the Pic in Server
                obj.databyte = bytes;
                // For user "sam" and file "me.jpg" this gives "sam_me.jpg". The same value is
                // written to the local Image field below, which img_load uses for downloads.
                obj.imageName = signedInUser.username + "_" + fileName;
                obj.Username = signedInUser.username;

                string json = "";
                json = JsonConvert.SerializeObject(obj);
                Uri r = new Uri("http://203.0.113.10/velbeno_testing1/api/UpdateprofilePic/");
                // Sends the JSON body with content type "text/json". The HTTP status is not
                // checked; only the reply text decides the outcome.
                var response = await new HttpClient().PutAsync(r, new StringContent(json, Encoding.UTF8, "text/json"));
               
                string data = await response.Content.ReadAsStringAsync();
                // Any reply body containing "Updated" counts as success.
                if(data.Contains("Updated"))
                {
                    // Replaces the cached photo bytes, so the next page appearance shows the new
                    // image without downloading it.
                    _sqLiteConnection.Update(new XamarinForms.SQLite.TodoItem       //Update the Profile Image in Database
                    {
                        ID = 4,
                        DBytes = bytes
                    });
                    // Update writes every mapped column of row 1, so each field is copied from the
                    // row read earlier. A column left out here would be overwritten with its
                    // default value.
                    _sqLiteConnection.Update(new XamarinForms.SQLite.TrustProfile    //Update the Profile Image in Database
                    {
                        ID = 1,
                        userid = signedInUser.userid,
                        username = signedInUser.username,
                        password = signedInUser.password,
                        Image =signedInUser.username+"_"+fileName,
                        IsConfirm = signedInUser.IsConfirm,
                        Stud_Id =signedInUser.Stud_Id,
                        Fname = signedInUser.Fname,
                        Lname = signedInUser.Lname,
                    });
                    await DisplayAlert("Notification", "Profile Pic Is Updated", "OK");

                    ImageSource photoSource = null;
                    // This source reopens the picked file each time it is read, instead of using
                    // the byte array.
                    photoSource = ImageSource.FromStream(() => file.GetStream());
                    img.Source = photoSource;

                    await this.Navigation.RemovePopupPageAsync(loadingPage, true);
                }
                else
                {
                    // The popup is removed before the alert so the alert is not hidden behind it.
                    await this.Navigation.RemovePopupPageAsync(loadingPage, true);
                    await DisplayAlert("Notification", "Error please Try Again", "OK");
                }
                

            }
            catch(Exception ex)
            {
                await DisplayAlert("Notification", "Error  please Try Again", "OK");
                await this.Navigation.RemovePopupPageAsync(loadingPage, true);

            }

            }
    }

   
}
