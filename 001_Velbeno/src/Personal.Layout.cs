using Plugin.FilePicker.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using System.Net.Http;
using System.Net.Http.Headers;
using Velbeno;
using Newtonsoft.Json.Linq;
using Plugin.FilePicker;
using Plugin.Media;

namespace Velbeno
{
	public partial class Personal : TabbedPage
	{
        private ContentPage Page1;
        private Entry Entry1;
        private Entry Entry2;
        private Entry Entry3;
        private Entry Entry4;
        private Entry Entry5;
        private Label Emailisvalid;
        private Entry Entry6;
        private DatePicker DatePicker1;
        private Picker Picker4;
        private ContentPage Page2;
        private Entry Editor1;
        private Entry Entry7;
        private Entry Entry8;
        private Picker Picker1;
        private Picker Picker2;
        private Picker Picker3;
        private Entry Entry9;
        private Picker Picker5;
        private ContentPage Page3;
        private Entry Jamat;
        private Picker Picker7;
        private Picker Picker8;
        private Picker Picker9;
        private Entry Entry12;
        private Entry Entry10;
        private Entry Entry11;
        private Button btn;
        private Label Label11;

        private void InitializeComponent()
        {
            Appearing += Personal_OnAppearing;

            // Personal details tab
            Entry1 = new Entry { IsEnabled = false, Placeholder = "Last Name", FontSize = 20 };
            Entry2 = new Entry { IsEnabled = false, Placeholder = "First Name", FontSize = 20 };
            Entry3 = new Entry { Placeholder = "Middle Name", IsEnabled = false, FontSize = 20 };
            Entry4 = new Entry { Placeholder = "Mother Name", FontSize = 20 };
            Entry5 = new Entry { Placeholder = "Email-ID", FontSize = 20 };
            Entry5.TextChanged += Entry5_OnTextChanged;
            Emailisvalid = new Label { FontSize = 20 };
            Entry6 = new Entry { Placeholder = "Mobile No", FontSize = 20 };
            DatePicker1 = new DatePicker();
            Picker4 = new Picker { IsEnabled = true };
            Picker4.Items.Add("Male");
            Picker4.Items.Add("Female");

            var personalGrid = CreateFormGrid();
            AddToGrid(personalGrid, CreateLabel("Last Name(છેલ્લું નામ):"), 0);
            AddToGrid(personalGrid, Entry1, 1);
            AddToGrid(personalGrid, CreateLabel("First Name(પ્રથમ નામ):"), 2);
            AddToGrid(personalGrid, Entry2, 3);
            AddToGrid(personalGrid, CreateLabel("Middle Name(પિતાનું નામ):"), 4);
            AddToGrid(personalGrid, Entry3, 5);
            AddToGrid(personalGrid, CreateLabel("Mother Name(માતા નામ):"), 6);
            AddToGrid(personalGrid, Entry4, 7);
            AddToGrid(personalGrid, CreateLabel("Email-ID(ઇમેઇલ આઈડી)"), 8);
            AddToGrid(personalGrid, Entry5, 9);
            AddToGrid(personalGrid, Emailisvalid, 10);
            AddToGrid(personalGrid, CreateLabel("Mobile No(મોબાઇલ નંબર):"), 11);
            AddToGrid(personalGrid, Entry6, 12);
            AddToGrid(personalGrid, CreateLabel("D.O.B(જ્ન્મતારીખ):"), 13);
            AddToGrid(personalGrid, DatePicker1, 14);
            AddToGrid(personalGrid, CreateLabel("Gender(લિંગ):"), 15);
            AddToGrid(personalGrid, Picker4, 16);

            var nextButton1 = CreateButton("NEXT");
            nextButton1.Clicked += move2;

            Page1 = CreateTabPage("Personal Details", personalGrid, CreateButtonLayout(nextButton1));
            if (Device.OS == TargetPlatform.Android)
            {
                Page1.Padding = new Thickness(0, 20, 0, 0);
            }

            // Address tab
            Editor1 = new Entry();
            Editor1.TextChanged += Editor1_OnTextChanged;
            Entry7 = new Entry { Placeholder = "Landmark", FontSize = 20 };
            Entry8 = new Entry { Placeholder = "Area", FontSize = 20 };
            Picker1 = new Picker();
            Picker1.SelectedIndexChanged += Picker1_OnSelectedIndexChanged;
            Picker2 = new Picker();
            Picker2.SelectedIndexChanged += Picker2_OnSelectedIndexChanged;
            Picker3 = new Picker();
            Entry9 = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Pincode", FontSize = 20 };
            Picker5 = new Picker();
            Picker5.Items.Add("Yes");
            Picker5.Items.Add("No");

            var addressGrid = CreateFormGrid();
            AddToGrid(addressGrid, CreateLabel("Address(સરનામું):"), 0);
            AddToGrid(addressGrid, Editor1, 1);
            AddToGrid(addressGrid, CreateLabel("Landmark(લેન્ડમાર્ક):"), 2);
            AddToGrid(addressGrid, Entry7, 3);
            AddToGrid(addressGrid, CreateLabel("Area(વિસ્તાર):"), 4);
            AddToGrid(addressGrid, Entry8, 5);
            AddToGrid(addressGrid, CreateLabel("State(રાજ્ય):"), 6);
            AddToGrid(addressGrid, Picker1, 7);
            AddToGrid(addressGrid, CreateLabel("District(જિલ્લા):"), 8);
            AddToGrid(addressGrid, Picker2, 9);
            AddToGrid(addressGrid, CreateLabel("City/SubDistricts(શહેર):"), 10);
            AddToGrid(addressGrid, Picker3, 11);
            AddToGrid(addressGrid, CreateLabel("Pincode(પીન કોડ):"), 12);
            AddToGrid(addressGrid, Entry9, 13);
            AddToGrid(addressGrid, CreateLabel("Rented Residence(ભાડે નિવાસ):"), 14);
            AddToGrid(addressGrid, Picker5, 15);

            var nextButton2 = CreateButton("NEXT");
            nextButton2.Clicked += move3;

            Page2 = CreateTabPage("Address", addressGrid, CreateButtonLayout(nextButton2));

            // Other details tab
            Jamat = new Entry { IsEnabled = false };
            Picker7 = new Picker();
            Picker7.Items.Add("Yes");
            Picker7.Items.Add("No");
            Picker8 = new Picker();
            Picker8.Items.Add("Divorced");
            Picker8.Items.Add("orphan");
            Picker9 = new Picker();
            Picker9.Items.Add("Yes");
            Picker9.Items.Add("No");
            Entry12 = new Entry { Placeholder = "Specify Any", FontSize = 20 };
            Entry10 = new Entry { Placeholder = "Aadhar Card No", FontSize = 20 };
            Entry11 = new Entry { Placeholder = "Telephone No", FontSize = 20 };

            var otherGrid = CreateFormGrid();
            otherGrid.RowSpacing = 10;
            AddToGrid(otherGrid, CreateLabel("Jamat(જમાત):"), 0);
            AddToGrid(otherGrid, Jamat, 1);
            AddToGrid(otherGrid, CreateLabel("If Single Parent   :"), 2);
            AddToGrid(otherGrid, Picker7, 3);
            AddToGrid(otherGrid, CreateLabel("If Single Parent YES  :"), 4);
            AddToGrid(otherGrid, Picker8, 5);
            AddToGrid(otherGrid, CreateLabel("If Handicapped(જો વિકલાંગ):"), 6);
            AddToGrid(otherGrid, Picker9, 7);
            AddToGrid(otherGrid, CreateLabel("If Handicapped YES(જો વિકલાંગ હા):"), 8);
            AddToGrid(otherGrid, Entry12, 9);
            AddToGrid(otherGrid, CreateLabel("Aadhar Card No(આધાર કાર્ડ નંબર):"), 10);
            AddToGrid(otherGrid, Entry10, 11);
            AddToGrid(otherGrid, CreateLabel("Telephone No(ટેલીફોન નંબર):"), 12);
            AddToGrid(otherGrid, Entry11, 13);

            btn = CreateButton("Save AND Continue");
            btn.Clicked += ButtonUpdate_OnClicked;
            Label11 = new Label { IsVisible = false };

            Page3 = CreateTabPage("Other's Details", otherGrid, CreateButtonLayout(btn, Label11));

            Children.Add(Page1);
            Children.Add(Page2);
            Children.Add(Page3);
        }

        private static Label CreateLabel(string text)
        {
            return new Label { Text = text, FontSize = 20 };
        }

        private static Button CreateButton(string text)
        {
            return new Button { Text = text, BackgroundColor = Color.FromHex("#62AC46") };
        }

        private static Grid CreateFormGrid()
        {
            var grid = new Grid();
            RelativeLayout.SetWidthConstraint(grid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(grid, Constraint.RelativeToParent(parent => parent.Height));
            return grid;
        }

        private static void AddToGrid(Grid grid, View view, int row)
        {
            Grid.SetRow(view, row);
            grid.Children.Add(view);
        }

        private static RelativeLayout CreateButtonLayout(params View[] views)
        {
            var layout = new RelativeLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            foreach (var view in views)
            {
                ((System.Collections.Generic.ICollection<View>)layout.Children).Add(view);
            }
            return layout;
        }

        private static ContentPage CreateTabPage(string title, Grid grid, RelativeLayout buttons)
        {
            var stack = new StackLayout { Spacing = 30 };
            stack.Children.Add(grid);
            stack.Children.Add(buttons);
            return new ContentPage
            {
                Title = title,
                Content = new ScrollView { Content = stack }
            };
        }

        /// <summary>
        /// NEXT handler on the first tab. It moves to the Address tab unless the required-field
        /// check raises the alert.
        /// </summary>
        private void move2(object sender, EventArgs e)
        {
            // The terms are joined with &&, so the alert appears only when every one of them is
            // blank at once. SelectedIndex.ToString() gives "-1" when nothing is picked.
            if (String.IsNullOrWhiteSpace(Entry1.Text) && String.IsNullOrWhiteSpace(Entry2.Text) && String.IsNullOrWhiteSpace(Picker4.SelectedIndex.ToString()) &&
            String.IsNullOrWhiteSpace(DatePicker1.Date.ToString()) && String.IsNullOrWhiteSpace(Entry5.Text) && String.IsNullOrWhiteSpace(Entry6.Text))
            {
                // This alert is not awaited, so the handler returns straight away and stays on the
                // current tab.
                DisplayAlert("Alert", "Please Fill Required Fields", "Ok");
            }
            else
            {
                this.CurrentPage = Page2;
            }
        }

        /// <summary>
        /// NEXT handler on the Address tab. It moves on to the last tab.
        /// </summary>
        private void move3(object sender, EventArgs e)
        {
            // As in move2, the terms are joined with &&, and each SelectedIndex term becomes "-1"
            // rather than blank when nothing is picked.
            if (String.IsNullOrWhiteSpace(Editor1.Text) && String.IsNullOrWhiteSpace(Picker1.SelectedIndex.ToString()) &&
            String.IsNullOrWhiteSpace(Picker2.SelectedIndex.ToString()) && String.IsNullOrWhiteSpace(Entry9.Text) && String.IsNullOrWhiteSpace(Picker3.SelectedIndex.ToString())
            )
            {
                DisplayAlert("Alert", "please fill all required fields", "Ok");
            }
            else
            {
                // A rented-residence answer left unpicked defaults to index 1, which is "No", so
                // the packet always carries a value for it once this tab is passed.
                if (Picker5.SelectedIndex < 0)
                {
                    Picker5.SelectedIndex = 1;
                }
                this.CurrentPage = Page3;
            }
        }
        /// <summary>
        /// Validation runs on every keystroke, and the result shows in the Emailisvalid label.
        /// </summary>
        private void Entry5_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            IsValidEmail(Entry5.Text);
        }
        public bool isemailchecked = false;
        /// <summary>
        /// Sets Emailisvalid.Text as a side effect on every path, and returns whether the address
        /// passed. The label messages are in Gujarati, with provider names in Gujarati script.
        /// </summary>
        public bool IsValidEmail(string email)
        {
            // This runs first so that the Split('@') below always yields at least two parts.
            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
            {
                Emailisvalid.Text = "કૃપા કરીને માન્ય ઇમેઇલ દાખલ કરો";
                return false;
            }
            // With more than one '@', only the text between the first and second '@' is treated as
            // the domain part.
            string[] mailarray = email.Split('@');
            string username = mailarray[0];
            string rightside = mailarray[1];
            // The dot count of the domain part is used only by the "more than 3 labels" rule
            // further down.
            string[] mailarray1 = rightside.Split('.');
            // Domain parts that match one of these words are rejected with the generic message.
            string[] goodarray = { "space","quote","nopass"   };
            if (rightside == "gmail")
            {
                // For gmail, the name part must be 6 to 30 characters, with no space and no "..".
                // For example, "abcde" (5 characters) fails and "abcdef" passes.
                if (username.Length < 6 || username.Length > 30 || (username.Contains(" ") == true) || username.Contains("..") == true)
                {
                    Emailisvalid.Text = "ગુગલ it's invalid!";
                    return false;
                }
                else
                {
                    Emailisvalid.Text = "ગુગલ is valid!";
                    return true;
                }
            }

            else if (rightside == "yahoo")
            {
                // For yahoo, the name part must be 4 to 32 characters, with no space, no
                // underscore and no "..".
                if (username.Length < 4 || username.Length > 32 || (username.Contains(" ") == true) || (username.Contains("_") == true) || username.Contains("..") == true)
                {
                    Emailisvalid.Text = "યાહુ it's invalid!";
                    return false;
                }
                else
                {
                    Emailisvalid.Text = "યાહુ is valid!";
                    return true;
                }
            }

            else if (rightside == "rediffmail")
            {
                // For rediffmail, the name part must be 4 to 25 characters, with no space, no ".."
                // and no uppercase letter.
                if (username.Length < 4 || username.Length > 25 || (username.Contains(" ") == true) || username.Contains("..") == true || (username.Any(char.IsUpper)) == true)
                {
                    Emailisvalid.Text = "રાઇડિફમેલ it's invalid!";
                    return false;
                }
                else
                {
                    Emailisvalid.Text = "રાઇડિફમેલ is valid!";
                    return true;
                }
            }

            else if (rightside == "lmao" || rightside == "lele" || rightside == "miumium" || rightside == "yopmail")
            {
                Emailisvalid.Text = "તે માન્ય નથી";
                return false;
            }
            else if (mailarray1.Count() > 3)
            {
                Emailisvalid.Text = "આ માન્ય નથી";
                return false;
            }
            else if (goodarray.Contains(rightside))
            {
                Emailisvalid.Text = "કૃપા કરીને માન્ય ઇમેઇલ દાખલ કરો";
                return false;
            }
            else
            {
                Emailisvalid.Text = "માન્ય";
                return true;
            }
        }

        /// <summary>
        /// Refills the district picker whenever the state changes. Items.Clear() resets the
        /// district selection, which raises Picker2's change handler with no selected item. That
        /// handler ignores it.
        /// </summary>
        private void Picker1_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The null check covers the moment the selection is cleared as well as the start,
            // before any state has been picked.
            if (Picker1.SelectedItem != null)
            {
                // The match is on trimmed text and is case-sensitive, so an item must read exactly
                // "Gujarat".
                if (Picker1.SelectedItem.ToString().Trim() == "Gujarat")
                {
                    // Clearing before adding keeps lists from different states from being mixed.
                    Picker2.Items.Clear();
                    Picker2.IsEnabled = true;
                    // Some names appear more than once in this list. Picker2's handler matches by
                    // text, so any copy of a name leads to the same city list.
                    Picker2.Items.Add("Ahmedabad");
                    Picker2.Items.Add("Amreli");
                    Picker2.Items.Add("Anand");
                    Picker2.Items.Add("Aravalli");
                    Picker2.Items.Add("Bapu Nagar");
                    Picker2.Items.Add("Banaskantha");
                    Picker2.Items.Add("Bharuch");
                    Picker2.Items.Add("Bhavnagar");
                    Picker2.Items.Add("Bhuj");
                    Picker2.Items.Add("Bodeli");
                    Picker2.Items.Add("Botad");
                    Picker2.Items.Add("Chhota Udepur");
                    Picker2.Items.Add("Dahod");
                    Picker2.Items.Add("Dang");
                    Picker2.Items.Add("Deesa");
                    Picker2.Items.Add("Devbhumi Dwarka");
                    Picker2.Items.Add("Dhandhuka");
                    Picker2.Items.Add("Dhanera");
                    Picker2.Items.Add("Dharampur");
                    Picker2.Items.Add("Dholka");
                    Picker2.Items.Add("Dhoraji");
                    Picker2.Items.Add("Dhrangadhra");
                    Picker2.Items.Add("Dohad");
                    Picker2.Items.Add("Dwarka");
                    Picker2.Items.Add("Unjha");
                    Picker2.Items.Add("Wankaner");
                    Picker2.Items.Add("Gandhinagar");
                    Picker2.Items.Add("Gir Somnath");
                    Picker2.Items.Add("Godhra");
                    Picker2.Items.Add("Gondal");
                    Picker2.Items.Add("Halol");
                    Picker2.Items.Add("Halwad");
                    Picker2.Items.Add("Himatnagar");
                    Picker2.Items.Add("Jasdan");
                    Picker2.Items.Add("Jhalawad");
                    Picker2.Items.Add("Jambusar");
                    Picker2.Items.Add("Jamnagar");
                    Picker2.Items.Add("Jetpur");
                    Picker2.Items.Add("Kadi");
                    Picker2.Items.Add("Kalol");
                    Picker2.Items.Add("Kapadvanj");
                    Picker2.Items.Add("Keshod");
                    Picker2.Items.Add("Khambhat");
                    Picker2.Items.Add("Kheda");
                    Picker2.Items.Add("Khedbrahma");
                    Picker2.Items.Add("Kheralu");
                    Picker2.Items.Add("Kodinar");
                    Picker2.Items.Add("Kutch");
                    Picker2.Items.Add("Limdi");
                    Picker2.Items.Add("Lunawada");
                    Picker2.Items.Add("Mahemdabad");
                    Picker2.Items.Add("Mahesana");
                    Picker2.Items.Add("Mahuva");
                    Picker2.Items.Add("Mandvi");
                    Picker2.Items.Add("Mehsana");
                    Picker2.Items.Add("Mithapur");
                    Picker2.Items.Add("Modasa");
                    Picker2.Items.Add("Morbi");
                    Picker2.Items.Add("Nadiad");
                    Picker2.Items.Add("Naliya");
                    Picker2.Items.Add("Nandurbar");
                    Picker2.Items.Add("Navsari");
                    Picker2.Items.Add("Nakhatrana");
                    Picker2.Items.Add("Panchmahal");
                    Picker2.Items.Add("Palanpur");
                    Picker2.Items.Add("Palitana");
                    Picker2.Items.Add("Pardi");
                    Picker2.Items.Add("Patan");
                    Picker2.Items.Add("Porbandar");
                    Picker2.Items.Add("Radhanpur");
                    Picker2.Items.Add("Rajkot");
                    Picker2.Items.Add("Rajpipla");
                    Picker2.Items.Add("Rapar");
                    Picker2.Items.Add("Sabarkantha");
                    Picker2.Items.Add("Sanand");
                    Picker2.Items.Add("Santrampur");
                    Picker2.Items.Add("Sanchor");
                    Picker2.Items.Add("Bardoli");
                    Picker2.Items.Add("Savarkundla");
                    Picker2.Items.Add("Shehera");
                    Picker2.Items.Add("Siddhapur");
                    Picker2.Items.Add("Sihore");
                    Picker2.Items.Add("Jambughoda");
                    Picker2.Items.Add("Modasa");
                    Picker2.Items.Add("Idar");
                    Picker2.Items.Add("Songadh");
                    Picker2.Items.Add("Surat");
                    Picker2.Items.Add("Surendranagar");
                    Picker2.Items.Add("Talaja");
                    Picker2.Items.Add("Talala");
                    Picker2.Items.Add("Tankara");
                    Picker2.Items.Add("Thangadh");
                    Picker2.Items.Add("Tharad");
                    Picker2.Items.Add("Umar Gam");
                    Picker2.Items.Add("Umbargam");
                    Picker2.Items.Add("Unjha");
                    Picker2.Items.Add("Upleta");
                    Picker2.Items.Add("Vadgam");
                    Picker2.Items.Add("Vadodara");
                    Picker2.Items.Add("Valsad");
                    Picker2.Items.Add("Vansda");
                    Picker2.Items.Add("Vapi");
                    Picker2.Items.Add("Vav");
                    Picker2.Items.Add("Vejalpur");
                    Picker2.Items.Add("Veraval");
                    Picker2.Items.Add("Vijapur");
                    Picker2.Items.Add("Vinchchiya");
                    Picker2.Items.Add("Visnagar");
                    Picker2.Items.Add("Vyara");
                    Picker2.Items.Add("Wadhwan");
                    Picker2.Items.Add("Waghodia");
                    Picker2.Items.Add("Zalod");
                    Picker2.Items.Add("Porbandar");
                    Picker2.Items.Add("Rajkot");
                    Picker2.Items.Add("Surendranagar");
                    Picker2.Items.Add("Gir Somnath");
                    Picker2.Items.Add("Junagadh");
                    Picker2.Items.Add("Amreli");
                    Picker2.Items.Add("Bhavnagar");
                    Picker2.Items.Add("Anand");
                    Picker2.Items.Add("Kheda");
                    Picker2.Items.Add("Mehsana");
                    Picker2.Items.Add("Valsad");
                    Picker2.Items.Add("Dang");
                    Picker2.Items.Add("Vadodara");
                    Picker2.Items.Add("Bharuch");
                    Picker2.Items.Add("Panchmahal");
                    Picker2.Items.Add("Sabarkantha");
                    Picker2.Items.Add("Aravalli");
                    Picker2.Items.Add("Narmada");
                    Picker2.Items.Add("Banaskantha");
                    Picker2.Items.Add("Patan");
                    Picker2.Items.Add("Botad");
                    Picker2.Items.Add("Dahod");
                    Picker2.Items.Add("Chhota Udepur");
                    Picker2.Items.Add("Mansa");
                    Picker2.Items.Add("Vapi");
                }
                else if (Picker1.SelectedItem.ToString().Trim() == "Maharashtra")
                {
                    Picker2.Items.Clear();
                    Picker2.IsEnabled = true;
                    Picker2.Items.Add("Mumbai");
                    Picker2.Items.Add("Thane");
                    Picker2.Items.Add("Pune");
                    Picker2.Items.Add("Nashik");
                    Picker2.Items.Add("Sangli");
                    Picker2.Items.Add("Bhandara");
                    Picker2.Items.Add("Nagpur");
                    Picker2.Items.Add("Navi Mumbai");
                }
                else
                {
                    // For any other state the district list is left empty. The city picker keeps
                    // whatever items it already had, because clearing this list reports a null
                    // selection, and Picker2's handler ignores null.
                    Picker2.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Fills the city/sub-district picker from the chosen district. A district name with no
        /// branch here falls through to the final else branch and leaves the city picker empty.
        /// </summary>
        private void Picker2_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The null check covers the selection being reset when the district list is cleared by
            // a state change.
            if (Picker2.SelectedItem != null)
            {
                // Branches compare the trimmed text exactly, so the spelling must match the entry
                // added in Picker1's handler.
                if (Picker2.SelectedItem.ToString().Trim() == "Porbandar")
                {
                    // Every branch clears the list before adding, so lists from different
                    // districts never mix.
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Porbandar City");
                    Picker3.Items.Add("Kutiyana");
                    Picker3.Items.Add("Ranavav");
                    Picker3.Items.Add("Madhavpur");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Rajkot")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Rajkot City");
                    Picker3.Items.Add("Jetpur");
                    Picker3.Items.Add("Jasdan");
                    Picker3.Items.Add("Junagadh");
                    Picker3.Items.Add("Dhoraji");
                    Picker3.Items.Add("Kotda Sangani");
                    Picker3.Items.Add("Upleta");
                    Picker3.Items.Add("Gondal");
                    Picker3.Items.Add("Paddhari");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Surendranagar")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Surendranagar");
                    Picker3.Items.Add("Chotila");
                    Picker3.Items.Add("Dhrangadhra");
                    Picker3.Items.Add("Wankaner");
                    Picker3.Items.Add("Halvad");
                    Picker3.Items.Add("Limbdi");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Gir Somnath")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Veraval");
                    Picker3.Items.Add("Talala");
                    Picker3.Items.Add("Kodinar");
                    Picker3.Items.Add("Sutrapada");
                    Picker3.Items.Add("Una");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Junagadh")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Junagadh City");
                    Picker3.Items.Add("Veraval");
                    Picker3.Items.Add("Vanthali");
                    Picker3.Items.Add("Sutrapada");
                    Picker3.Items.Add("Kodinar");
                    Picker3.Items.Add("Talala");
                    Picker3.Items.Add("Visavadar");
                    Picker3.Items.Add("Mendarda");
                    Picker3.Items.Add("Una");
                    Picker3.Items.Add("Malia Hatina");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Amreli")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Amreli");
                    Picker3.Items.Add("Dhari");
                    Picker3.Items.Add("Bagasra");
                    Picker3.Items.Add("Kunkaval");
                    Picker3.Items.Add("Lathi");
                    Picker3.Items.Add("Rajula");
                    Picker3.Items.Add("Jafrabad");
                    // A name may appear twice in a list. Both copies are picked and sent the same
                    // way, because the packet takes the selected item's text.
                    Picker3.Items.Add("Dhari");
                    Picker3.Items.Add("Babra");
                    Picker3.Items.Add("Ruvapari");
                    Picker3.Items.Add("Khambha");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Bhavnagar")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Bhavnagar");
                    Picker3.Items.Add("Gariadhar");
                    Picker3.Items.Add("Mehuva");
                    Picker3.Items.Add("Palitana");
                    Picker3.Items.Add("Sihor");
                    Picker3.Items.Add("Vallabhipur");
                    Picker3.Items.Add("Vartej");
                    Picker3.Items.Add("Gadhada");
                    Picker3.Items.Add("Paliyad");
                    Picker3.Items.Add("Umrala");
                    Picker3.Items.Add("Ghogha");
                    Picker3.Items.Add("Jesar");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Anand")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Anand");
                    Picker3.Items.Add("Bhalej");
                    Picker3.Items.Add("Khambhat");
                    Picker3.Items.Add("Petlad");
                    Picker3.Items.Add("Sojitra");
                    Picker3.Items.Add("Peer Khijar");
                    Picker3.Items.Add("Mahisagar");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Kheda")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Nadiad");
                    Picker3.Items.Add("Kapadvanj");
                    Picker3.Items.Add("Mahudha");
                    Picker3.Items.Add("Matar");
                    Picker3.Items.Add("Kheda");
                    Picker3.Items.Add("Balasinor");
                    Picker3.Items.Add("Thasra");
                    Picker3.Items.Add("Kathlal");
                    Picker3.Items.Add("Vadatal");
                    Picker3.Items.Add("Mahemdavad");
                    Picker3.Items.Add("Virpur");
                    Picker3.Items.Add("Galteshwar");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Mehsana")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Mehsana");
                    Picker3.Items.Add("Becharaji");
                    Picker3.Items.Add("Kadi");
                    Picker3.Items.Add("Kheralu");
                    Picker3.Items.Add("Vadnagar");
                    Picker3.Items.Add("Visnagar");
                    Picker3.Items.Add("Vijapur");
                    Picker3.Items.Add("Unjha");
                    Picker3.Items.Add("Kalol");
                    Picker3.Items.Add("Satlasana");
                    Picker3.Items.Add("Mansa");
                    Picker3.Items.Add("Jotana");
                    Picker3.Items.Add("Gozariya");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Valsad")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Valsad");
                    Picker3.Items.Add("Pardi");
                    Picker3.Items.Add("Kaprada");
                    Picker3.Items.Add("Umbergaon");
                    Picker3.Items.Add("Dharampur");
                    Picker3.Items.Add("Ahirgam");
                    Picker3.Items.Add("Vapi (part)");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Dang")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Ahwa");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Vadodara")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Vadodara");
                    Picker3.Items.Add("Bodeli");
                    Picker3.Items.Add("Chhota Udaipur");
                    Picker3.Items.Add("Dabhoi");
                    Picker3.Items.Add("Nasvadi");
                    Picker3.Items.Add("Sankheda");
                    Picker3.Items.Add("Savli");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Bharuch")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Bharuch");
                    Picker3.Items.Add("Ankleshwar");
                    Picker3.Items.Add("Jambusar");
                    Picker3.Items.Add("Amod");
                    Picker3.Items.Add("Valia");
                    Picker3.Items.Add("Hansot");
                    Picker3.Items.Add("Jhagadia");
                    Picker3.Items.Add("Vagra");
                    Picker3.Items.Add("Zaghad");
                    Picker3.Items.Add("Netrang");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Panchmahal")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Godhra");
                    Picker3.Items.Add("Morwa Hadaf");
                    Picker3.Items.Add("Halol");
                    Picker3.Items.Add("Shehra");
                    Picker3.Items.Add("Kalol");
                    Picker3.Items.Add("Ghoghamba");
                    Picker3.Items.Add("Santrampur");
                    Picker3.Items.Add("Jambughoda");
                    Picker3.Items.Add("Kadana");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Patan")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Patan");
                    Picker3.Items.Add("Santalpur");
                    Picker3.Items.Add("Radhanpur");
                    Picker3.Items.Add("Chansma");
                    Picker3.Items.Add("Sami");
                    Picker3.Items.Add("Harij");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Botad")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Botad");
                    Picker3.Items.Add("Gadhada");
                    Picker3.Items.Add("Vallabhipur");
                    Picker3.Items.Add("Barwala");
                    Picker3.Items.Add("Ranpur");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Aravalli")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Bhiloda");
                    Picker3.Items.Add("Modasa");
                    Picker3.Items.Add("Bayad");
                    Picker3.Items.Add("Dhansura");
                    Picker3.Items.Add("Meghraj");
                    Picker3.Items.Add("Malpur");
                    Picker3.Items.Add("Bhiloda");
                    Picker3.Items.Add("Modasa");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Narmada")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Rajpipla");
                    Picker3.Items.Add("Sagbara");
                    Picker3.Items.Add("Dediapada");
                    Picker3.Items.Add("Nandod");
                    Picker3.Items.Add("Tilkwada");
                    Picker3.Items.Add("Garudeshwar");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Banaskantha")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Palanpur");
                    Picker3.Items.Add("Vadgam");
                    Picker3.Items.Add("Dhanera");
                    Picker3.Items.Add("Deesa");
                    Picker3.Items.Add("Tharad");
                    Picker3.Items.Add("Vav");
                    Picker3.Items.Add("Deodar");
                    Picker3.Items.Add("Dantewada");
                    Picker3.Items.Add("Danta");
                    Picker3.Items.Add("Amirgadh Deodar");
                    Picker3.Items.Add("Lakhani");
                    Picker3.Items.Add("Dharampur");
                    Picker3.Items.Add("Amirgadh");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Sabarkantha")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Himatnagar");
                    Picker3.Items.Add("Idar");
                    Picker3.Items.Add("Prantij");
                    Picker3.Items.Add("Malpur");
                    Picker3.Items.Add("Modasa");
                    Picker3.Items.Add("Bayad");
                    Picker3.Items.Add("Meghraj");
                    Picker3.Items.Add("Khedbrahma");
                    Picker3.Items.Add("Bhiloda");
                    Picker3.Items.Add("Talod");
                    Picker3.Items.Add("Vijaynagar");
                    Picker3.Items.Add("Vadalli");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Bapu Nagar")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Bapu Nagar");
                }
                else if (Picker2.SelectedItem.ToString().Trim() == "Navsari")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Navsari");
                    Picker3.Items.Add("Vansda");
                    Picker3.Items.Add("Chikhli");
                    Picker3.Items.Add("Gandevi");
                    Picker3.Items.Add("Jalalpore");
                    Picker3.Items.Add("Bilimora");
                    Picker3.Items.Add("Khergam");
                }

                else if (Picker2.SelectedItem.ToString().Trim() == "Ahmedabad")
                {
                    Picker3.Items.Clear();
                    Picker3.IsEnabled = true;
                    Picker3.Items.Add("Ahmedabad City");
                    Picker3.Items.Add("Sanand");
                    Picker3.Items.Add("Viramgam");
                    Picker3.Items.Add("Dholka");
                    Picker3.Items.Add("Detroj");
                    Picker3.Items.Add("Bavla");
                    Picker3.Items.Add("Dholera");
                    Picker3.Items.Add("Dhandhuka");
                    Picker3.Items.Add("Mandal");
                    Picker3.Items.Add("Kanjari");
                    Picker3.Items.Add("Ranpur");
                    Picker3.Items.Add("Golagram");
                    Picker3.Items.Add("Umiyati");
                    Picker3.Items.Add("Babra");
                    Picker3.Items.Add("Chandola");
                    Picker3.Items.Add("Babra");
                    Picker3.Items.Add("Babriya");
                    Picker3.Items.Add("Sakora");
                }
                else
                {
                    // A district that is selected but has no list of its own ends up with an empty
                    // city picker.
                    Picker3.Items.Clear();
                }
            }
        }
    }
}
