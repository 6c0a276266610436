using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using XamarinForms.SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Family : TabbedPage
    {
        readonly global::SQLite.SQLiteConnection _sqLiteConnection;

        public ObservableCollection<GetFamily> GetFamilies { get; set; }

        public string p1, p2, p3, p5, p6, p7;

        public int B, A, C, f_occ, M_occ, House;

        public Family ()
		{
			InitializeComponent ();
		    _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
		    var userDetails = _sqLiteConnection.Get<TrustProfile>(1);
		    Label11.Text = userDetails.Stud_Id;
		    _sqLiteConnection.CreateTable<famly11>();
		    GetFamilies = new ObservableCollection<GetFamily>();
		    var userDetails5 = _sqLiteConnection.Get<ISCONFIRM>(1);
		    if (userDetails5.value == 1)
		    {
		        btn.IsVisible = false;
		    }
        }

        private void Move2(object sender, EventArgs e)
        {
            CurrentPage = Page2;
        }

        private void Move3(object sender, EventArgs e)
        {
            CurrentPage = Page3;
        }

        private void Move4(object sender, EventArgs e)
        {
            CurrentPage = Page4;
        }

        private async void Update(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            var fn = Entry1.Text;
            if (fn == "" ^ fn == null)
            {
                Entry1.Text = "NULL";
            }
            var fadd = Entry2.Text;
            if (fadd == "" ^ fadd == null)
            {
                Entry2.Text = "NULL";
            }
            var fmob = Entry3.Text;
            if (fmob == "" ^ fmob == null)
            {
                Entry3.Text = "NULL";
            }
            var femail = Entry4.Text;
            if (femail == "" ^ femail == null)
            {
                Entry4.Text = "NULL";
            }
            var moname = Entry5.Text;
            if (moname == "" ^ moname == null)
            {
                Entry5.Text = "NULL";
            }
            var moadd = Entry6.Text;
            if (moadd == "" ^ moadd == null)
            {
                Entry6.Text = "NULL";
            }
            var momob = Entry7.Text;
            if (momob == "" ^ momob == null)
            {
                Entry7.Text = "NULL";
            }
            var moemail = Entry8.Text;
            if (moemail == "" ^ moemail == null)
            {
                Entry8.Text = "NULL";
            }
            var nofdep = Entry9.Text;
            if (nofdep == "" ^ nofdep == null)
            {
                Entry9.Text = 0.ToString();
            }
            var nofnon = Entry10.Text;
            if (nofnon == "" ^ nofnon == null)
            {
                Entry10.Text = 0.ToString();
            }
            var notal = Entry11.Text;
            if (notal == "" ^ notal == null)
            {
                Entry11.Text = 0.ToString();
            }
            var qual = Entry12.Text;
            if (qual == "" ^ qual == null)
            {
                Entry12.Text = 0.ToString();
            }
            var nopersp = Entry13.Text;
            if (nopersp == "" ^ nopersp == null)
            {
                Entry13.Text = 0.ToString();
            }
            var anninc = Entry14.Text;
            if (anninc == "" ^ anninc == null)
            {
                Entry14.Text = 0.ToString();
            }
            var iwhouse = Entry15.Text;
            if (iwhouse == "" ^ iwhouse == null)
            {
                Entry15.Text = 0.ToString();
            }
            var eletbillam = Entry16.Text;
            if (eletbillam == "" ^ eletbillam == null)
            {
                Entry16.Text = 0.ToString();
            }
            p5 = Picker1.SelectedIndex == -1 ? Picker1.Title : Picker1.SelectedIndex.ToString();
            p6 = Picker2.SelectedIndex == -1 ? Picker2.Title : Picker2.SelectedIndex.ToString();
            p7 = Picker3.SelectedIndex == -1 ? Picker3.Title : Picker3.SelectedIndex.ToString();
            _sqLiteConnection.Update(new famly11
            {
                ID = 1,
                Father_Name = Entry1.Text,
                F_Address = Entry2.Text,
                F_Mobile = Entry3.Text,
                F_EmailId = Entry4.Text,
                F_Occupation = p5,
                Mother_Name = Entry5.Text,
                M_Address = Entry6.Text,
                M_Mobile = Entry7.Text,
                M_EmailId = Entry8.Text,
                M_Occupation = p6,
                No_Of_Dependencies = Entry9.Text,
                No_of_Non_Dependencies = Entry10.Text,
                Total = Entry11.Text,
                Members_Educated_till_10th = Entry12.Text,
                Member_Currently_Persuing_Education = Entry13.Text,
                Annual_Family_Income = Entry14.Text,
                House_Own = p7,
                If_House_Rented_per_Month = Entry15.Text,
                Electricity_Bill_Amt_Month = Entry16.Text,
            });
            try
            {
                var uri =
                    new Uri("http://203.0.113.10/velbeno_testing1/family/" + PathSegment(Label11.Text) + "/" + PathSegment(Entry1.Text) + "/" +
                            PathSegment(p5) + "/" + PathSegment(Entry2.Text) + "/" + PathSegment(Entry3.Text) + "/" + PathSegment(Entry4.Text) + "/" + PathSegment(Entry5.Text) + "/" +
                            PathSegment(p6) + "/" + PathSegment(Entry6.Text) + "/" + PathSegment(Entry7.Text) + "/" + PathSegment(Entry8.Text) + "/" + PathSegment(Entry9.Text) + "/" + PathSegment(Entry10.Text) + "/" + PathSegment(Entry11.Text) + "/" + PathSegment(Entry12.Text) + "/" + PathSegment(Entry13.Text) + "/" + PathSegment(Entry14.Text) + "/" + PathSegment(p7) + 
                            "/" + PathSegment(Entry15.Text) + "/" + PathSegment(Entry16.Text));
                dynamic expando = new System.Dynamic.ExpandoObject();
                var abc = "";
                abc = JsonConvert.SerializeObject(expando);
                var response = await new HttpClient().PutAsync(uri, new StringContent(abc, System.Text.Encoding.UTF8, "application/json"));
                var response5 = await response.Content.ReadAsStringAsync();
                if (response5 == "\"Updated Successfully\"")
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    var a = await
                        DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                    if (a.ToString() == "True")
                    {
                        Navigation.RemovePage(this);
                    }
                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                }
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                var a = await
                    DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                if (a.ToString() == "True")
                {
                    Navigation.RemovePage(this);
                }
            }
            
        }

        private void Entry10_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Entry10.Text == "")
            {
                B = 0;
            }
            else
            {
                int.TryParse(Entry10.Text, out B);
            }
            int.TryParse(Entry9.Text, out A);
            C = (A + B);
            Entry11.Text = C.ToString();
        }

        private void Entry9_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Entry9.Text == "")
            {
                A = 0;
            }
            else
            {
                int.TryParse(Entry9.Text, out A);
            }
            int.TryParse(Entry10.Text, out B);
            C = (A + B);
            Entry11.Text = C.ToString();
        }

        private async void Family_OnAppearing(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            try
            {
                var userDetails = _sqLiteConnection.Get<famly11>(1);
                var uri =
                    new Uri("http://203.0.113.10/velbeno_testing1/family/" + PathSegment(Label11.Text) + "/" + PathSegment(userDetails.Father_Name) + "/" +
                            PathSegment(userDetails.F_Occupation) + "/" + PathSegment(userDetails.F_Address) + "/" + PathSegment(userDetails.F_Mobile) + "/" +
                            PathSegment(userDetails.F_EmailId) + "/" + PathSegment(userDetails.Mother_Name) + "/" + PathSegment(userDetails.M_Occupation) + "/" +
                            PathSegment(userDetails.M_Address) + "/" + PathSegment(userDetails.M_Mobile) + "/" + PathSegment(userDetails.M_EmailId) + "/" + PathSegment(userDetails.No_Of_Dependencies) + "/" + PathSegment(userDetails.No_of_Non_Dependencies) + "/"
                            + PathSegment(userDetails.Total) + "/" + PathSegment(userDetails.Members_Educated_till_10th) + "/" +
                            PathSegment(userDetails.Member_Currently_Persuing_Education) + "/" +
                            PathSegment(userDetails.Annual_Family_Income) + "/" + PathSegment(userDetails.House_Own) + "/" +
                            PathSegment(userDetails.If_House_Rented_per_Month) + "/" +
                            PathSegment(userDetails.Electricity_Bill_Amt_Month));
                dynamic expando = new System.Dynamic.ExpandoObject();
                var abc = "";
                abc = JsonConvert.SerializeObject(expando);
                var response = await new HttpClient().PutAsync(uri, new StringContent(abc, System.Text.Encoding.UTF8, "application/json"));
                var response5 = await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                
            }
            try
            {
                var uri =
                    new Uri("http://203.0.113.10/velbeno_testing1/GetFamily/" + Label11.Text);
                using (var client = new HttpClient())
                {
                    var response = await client.GetStringAsync(uri);
                    var postItems1 = JsonConvert.DeserializeObject<GetFamily[]>(response);
                    foreach (var GetFamily in postItems1)
                    {
                        GetFamilies.Add(GetFamily);
                        Entry1.Text = GetFamily.Mname;
                        Entry2.Text = GetFamily.Father_Add;
                        Entry3.Text = GetFamily.Father_Mob;
                        Entry4.Text = GetFamily.Father_Email;
                        if (GetFamily.Father_Occ == null ^ GetFamily.Father_Occ == "Select Any")
                        {
                            Picker1.Title = "Select Any";
                        }
                        else
                        {
                            Picker1.SelectedIndex = Convert.ToInt32(GetFamily.Father_Occ);
                        }
                        Entry5.Text = GetFamily.Mother_Name;
                        Entry6.Text = GetFamily.Mother_Add;
                        Entry7.Text = GetFamily.Mother_Mob;
                        Entry8.Text = GetFamily.Mother_Email;
                        if (GetFamily.Mother_occ == null ^ GetFamily.Mother_occ == "Select Any")
                        {
                            Picker2.Title = "Select Any";
                        }
                        else
                        {
                            Picker2.SelectedIndex = Convert.ToInt32(GetFamily.Mother_occ);
                        }
                        Entry9.Text = GetFamily.No_of_Eaerning_Person.ToString();
                        Entry10.Text = GetFamily.No_of_Non_Earning_Person.ToString();
                        Entry12.Text = GetFamily.Qual_10th.ToString();
                        Entry13.Text = GetFamily.No_of_Person_Curr_Persuing_Edu.ToString();
                        Entry14.Text = GetFamily.Annual_income.ToString();
                        if (GetFamily.House_Own == null ^ GetFamily.House_Own == "Select Any")
                        {
                            Picker3.Title = "Select Any";
                        }
                        else
                        {
                            Picker3.SelectedIndex = Convert.ToInt32(GetFamily.House_Own);
                        }
                        Entry15.Text = GetFamily.Rent_Per_Month.ToString();
                        Entry16.Text = GetFamily.Elect_BillAmt.ToString();
                        
                        if (GetFamily.Father_Occ == null ^ GetFamily.Father_Occ == "Select Any")
                        {
                            f_occ = -1;
                        }
                        else
                        {
                            f_occ = Picker1.SelectedIndex;
                        }
                        if (GetFamily.Mother_occ == null ^ GetFamily.Mother_occ == "Select Any")
                        {
                            M_occ = -1;
                        }
                        else
                        {
                            M_occ = Picker2.SelectedIndex;
                        }
                        if (GetFamily.House_Own == null ^ GetFamily.House_Own == "Select Any")
                        {
                            House = -1;
                        }
                        else
                        {
                            House = Picker3.SelectedIndex;
                        }
                    }
                }
                _sqLiteConnection.Insert(new famly11
                {
                    Father_Name = Entry1.Text,
                    F_Address = Entry2.Text,
                    F_Mobile = Entry3.Text,
                    F_EmailId = Entry4.Text,
                    F_Occupation = f_occ.ToString(),
                    Mother_Name = Entry5.Text,
                    M_Address = Entry6.Text,
                    M_Mobile = Entry7.Text,
                    M_EmailId = Entry8.Text,
                    M_Occupation = M_occ.ToString(),
                    No_Of_Dependencies = Entry9.Text,
                    No_of_Non_Dependencies = Entry10.Text,
                    Total = Entry11.Text,
                    Members_Educated_till_10th = Entry12.Text,
                    Member_Currently_Persuing_Education = Entry13.Text,
                    Annual_Family_Income = Entry14.Text,
                    House_Own = House.ToString(),
                    If_House_Rented_per_Month = Entry15.Text,
                    Electricity_Bill_Amt_Month = Entry16.Text,
                });
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception)
            {
                try
                {

                    var userDetails = _sqLiteConnection.Get<famly11>(1);
                    Entry1.Text = userDetails.Father_Name;
                    Entry2.Text = userDetails.F_Address;
                    Entry3.Text = userDetails.F_Mobile;
                    Entry4.Text = userDetails.F_EmailId;
                    Picker1.SelectedIndex = int.TryParse(userDetails.F_Occupation, out var f) ? f : -1;
                    Entry5.Text = userDetails.Mother_Name;
                    Entry6.Text = userDetails.M_Address;
                    Entry7.Text = userDetails.M_Mobile;
                    Entry8.Text = userDetails.M_EmailId;
                    Picker2.SelectedIndex = int.TryParse(userDetails.M_Occupation, out var m) ? m : -1;
                    Entry9.Text = userDetails.No_Of_Dependencies;
                    Entry10.Text = userDetails.No_of_Non_Dependencies;
                    Entry11.Text = userDetails.Total;
                    Entry12.Text = userDetails.Members_Educated_till_10th;
                    Entry13.Text = userDetails.Member_Currently_Persuing_Education;
                    Entry14.Text = userDetails.Annual_Family_Income;
                    Picker3.SelectedIndex = int.TryParse(userDetails.House_Own, out var h) ? h : -1;
                    Entry15.Text = userDetails.If_House_Rented_per_Month;
                    Entry16.Text = userDetails.Electricity_Bill_Amt_Month;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
                catch (Exception)
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await this.DisplayAlert("Error", "Something went wrong", "Ok");
               }
            }
        }

        private static string PathSegment(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }
    }
}
