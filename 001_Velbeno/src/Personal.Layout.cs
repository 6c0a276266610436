/*
 * Builds a three-tab form entirely in code (personal details, address and other details) and
 * handles the logic inside the page. Each tab is a ContentPage holding a scrollable grid, with
 * each label on one row and its control on the next, plus a button row beneath. The NEXT buttons
 * move the TabbedPage's CurrentPage to the following tab, and the address tab's button also fills
 * in a default for the rented-residence picker. Email text is checked on every keystroke, and the
 * verdict is written to a label under the entry. Choosing a state rebuilds the district list, and
 * choosing a district rebuilds the city list, both from hard-coded names matched by exact trimmed
 * text. Every control is a private field that InitializeComponent must populate before any handler
 * can run.
 */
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
        /// <summary>
        /// The three ContentPage fields are the tabs, added to Children in the order personal,
        /// address, other. The NEXT handlers assign them straight to CurrentPage to move the user
        /// forward.
        /// </summary>
        private ContentPage PersonalDetailsTab;
        private Entry LastNameEntry;
        private Entry FirstNameEntry;
        private Entry MiddleNameEntry;
        private Entry MotherNameEntry;
        private Entry EmailEntry;
        /// <summary>
        /// Written only by IsValidEmail. It sits on the grid row directly below EmailEntry and
        /// shows the latest validation message.
        /// </summary>
        private Label EmailCheckLabel;
        private Entry MobileNoEntry;
        private DatePicker BirthDatePicker;
        /// <summary>
        /// Items are added as "Male" then "Female", so SelectedIndex is 0 or 1 once chosen, and -1
        /// before any choice.
        /// </summary>
        private Picker GenderPicker;
        private ContentPage AddressTab;
        private Entry AddressEntry;
        private Entry LandmarkEntry;
        private Entry AreaEntry;
        /// <summary>
        /// InitializeComponent adds no items to this picker. Its change handler reads the chosen
        /// text and rebuilds DistrictPicker from it.
        /// </summary>
        private Picker StatePicker;
        /// <summary>
        /// Its contents depend entirely on the current StatePicker choice. Picking an entry drives
        /// the rebuild of CityPicker.
        /// </summary>
        private Picker DistrictPicker;
        /// <summary>
        /// Filled only by DistrictPicker's change handler. InitializeComponent subscribes no change
        /// handler to it, so clearing its items triggers nothing further in this class.
        /// </summary>
        private Picker CityPicker;
        private Entry PincodeEntry;
        /// <summary>
        /// Items are "Yes" then "No". AddressNextButton_OnClicked sets index 1 when the user leaves
        /// it unpicked.
        /// </summary>
        private Picker RentedResidencePicker;
        private ContentPage OtherDetailsTab;
        private Entry Jamat;
        private Picker SingleParentPicker;
        private Picker SingleParentReasonPicker;
        private Picker HandicappedPicker;
        private Entry HandicapDetailEntry;
        private Entry AadharCardEntry;
        private Entry TelephoneEntry;
        private Button SaveButton;
        /// <summary>
        /// Created hidden and placed in the same button layout as SaveButton. InitializeComponent
        /// gives it no text.
        /// </summary>
        private Label StudentIdLabel;

        /// <summary>
        /// Creates every control field, wires its handlers, and assembles the three tabs. Each grid
        /// puts one view per row in column 0, so a label's row number is always one less than its
        /// control's; reusing a row index would stack two views in the same cell. The Appearing
        /// handler is subscribed first, and the tabs are added to Children last, which fixes the
        /// tab order. On Android the personal tab gets 20 units of top padding. Handlers read the
        /// fields directly, so this must run before any of them fires.
        /// </summary>
        private void InitializeComponent()
        {
            Appearing += Personal_OnAppearing;

            // Personal details tab
            LastNameEntry = new Entry { IsEnabled = false, Placeholder = "Last Name", FontSize = 20 };
            FirstNameEntry = new Entry { IsEnabled = false, Placeholder = "First Name", FontSize = 20 };
            MiddleNameEntry = new Entry { Placeholder = "Middle Name", IsEnabled = false, FontSize = 20 };
            MotherNameEntry = new Entry { Placeholder = "Mother Name", FontSize = 20 };
            EmailEntry = new Entry { Placeholder = "Email-ID", FontSize = 20 };
            EmailEntry.TextChanged += EmailEntry_OnTextChanged;
            EmailCheckLabel = new Label { FontSize = 20 };
            MobileNoEntry = new Entry { Placeholder = "Mobile No", FontSize = 20 };
            BirthDatePicker = new DatePicker();
            GenderPicker = new Picker { IsEnabled = true };
            GenderPicker.Items.Add("Male");
            GenderPicker.Items.Add("Female");

            var personalGrid = CreateFormGrid();
            AddToGrid(personalGrid, CreateLabel("Last Name(છેલ્લું નામ):"), 0);
            AddToGrid(personalGrid, LastNameEntry, 1);
            AddToGrid(personalGrid, CreateLabel("First Name(પ્રથમ નામ):"), 2);
            AddToGrid(personalGrid, FirstNameEntry, 3);
            AddToGrid(personalGrid, CreateLabel("Middle Name(પિતાનું નામ):"), 4);
            AddToGrid(personalGrid, MiddleNameEntry, 5);
            AddToGrid(personalGrid, CreateLabel("Mother Name(માતા નામ):"), 6);
            AddToGrid(personalGrid, MotherNameEntry, 7);
            AddToGrid(personalGrid, CreateLabel("Email-ID(ઇમેઇલ આઈડી)"), 8);
            AddToGrid(personalGrid, EmailEntry, 9);
            AddToGrid(personalGrid, EmailCheckLabel, 10);
            AddToGrid(personalGrid, CreateLabel("Mobile No(મોબાઇલ નંબર):"), 11);
            AddToGrid(personalGrid, MobileNoEntry, 12);
            AddToGrid(personalGrid, CreateLabel("D.O.B(જ્ન્મતારીખ):"), 13);
            AddToGrid(personalGrid, BirthDatePicker, 14);
            AddToGrid(personalGrid, CreateLabel("Gender(લિંગ):"), 15);
            AddToGrid(personalGrid, GenderPicker, 16);

            var personalDetailsNextButton = CreateButton("NEXT");
            personalDetailsNextButton.Clicked += PersonalDetailsNextButton_OnClicked;

            PersonalDetailsTab = CreateTabPage("Personal Details", personalGrid, CreateButtonLayout(personalDetailsNextButton));
            if (Device.OS == TargetPlatform.Android)
            {
                PersonalDetailsTab.Padding = new Thickness(0, 20, 0, 0);
            }

            // Address tab
            AddressEntry = new Entry();
            AddressEntry.TextChanged += AddressEntry_OnTextChanged;
            LandmarkEntry = new Entry { Placeholder = "Landmark", FontSize = 20 };
            AreaEntry = new Entry { Placeholder = "Area", FontSize = 20 };
            StatePicker = new Picker();
            StatePicker.SelectedIndexChanged += StatePicker_OnSelectedIndexChanged;
            DistrictPicker = new Picker();
            DistrictPicker.SelectedIndexChanged += DistrictPicker_OnSelectedIndexChanged;
            CityPicker = new Picker();
            PincodeEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = "Pincode", FontSize = 20 };
            RentedResidencePicker = new Picker();
            RentedResidencePicker.Items.Add("Yes");
            RentedResidencePicker.Items.Add("No");

            var addressGrid = CreateFormGrid();
            AddToGrid(addressGrid, CreateLabel("Address(સરનામું):"), 0);
            AddToGrid(addressGrid, AddressEntry, 1);
            AddToGrid(addressGrid, CreateLabel("Landmark(લેન્ડમાર્ક):"), 2);
            AddToGrid(addressGrid, LandmarkEntry, 3);
            AddToGrid(addressGrid, CreateLabel("Area(વિસ્તાર):"), 4);
            AddToGrid(addressGrid, AreaEntry, 5);
            AddToGrid(addressGrid, CreateLabel("State(રાજ્ય):"), 6);
            AddToGrid(addressGrid, StatePicker, 7);
            AddToGrid(addressGrid, CreateLabel("District(જિલ્લા):"), 8);
            AddToGrid(addressGrid, DistrictPicker, 9);
            AddToGrid(addressGrid, CreateLabel("City/SubDistricts(શહેર):"), 10);
            AddToGrid(addressGrid, CityPicker, 11);
            AddToGrid(addressGrid, CreateLabel("Pincode(પીન કોડ):"), 12);
            AddToGrid(addressGrid, PincodeEntry, 13);
            AddToGrid(addressGrid, CreateLabel("Rented Residence(ભાડે નિવાસ):"), 14);
            AddToGrid(addressGrid, RentedResidencePicker, 15);

            var addressNextButton = CreateButton("NEXT");
            addressNextButton.Clicked += AddressNextButton_OnClicked;

            AddressTab = CreateTabPage("Address", addressGrid, CreateButtonLayout(addressNextButton));

            // Other details tab
            Jamat = new Entry { IsEnabled = false };
            SingleParentPicker = new Picker();
            SingleParentPicker.Items.Add("Yes");
            SingleParentPicker.Items.Add("No");
            SingleParentReasonPicker = new Picker();
            SingleParentReasonPicker.Items.Add("Divorced");
            SingleParentReasonPicker.Items.Add("orphan");
            HandicappedPicker = new Picker();
            HandicappedPicker.Items.Add("Yes");
            HandicappedPicker.Items.Add("No");
            HandicapDetailEntry = new Entry { Placeholder = "Specify Any", FontSize = 20 };
            AadharCardEntry = new Entry { Placeholder = "Aadhar Card No", FontSize = 20 };
            TelephoneEntry = new Entry { Placeholder = "Telephone No", FontSize = 20 };

            var otherGrid = CreateFormGrid();
            otherGrid.RowSpacing = 10;
            AddToGrid(otherGrid, CreateLabel("Jamat(જમાત):"), 0);
            AddToGrid(otherGrid, Jamat, 1);
            AddToGrid(otherGrid, CreateLabel("If Single Parent   :"), 2);
            AddToGrid(otherGrid, SingleParentPicker, 3);
            AddToGrid(otherGrid, CreateLabel("If Single Parent YES  :"), 4);
            AddToGrid(otherGrid, SingleParentReasonPicker, 5);
            AddToGrid(otherGrid, CreateLabel("If Handicapped(જો વિકલાંગ):"), 6);
            AddToGrid(otherGrid, HandicappedPicker, 7);
            AddToGrid(otherGrid, CreateLabel("If Handicapped YES(જો વિકલાંગ હા):"), 8);
            AddToGrid(otherGrid, HandicapDetailEntry, 9);
            AddToGrid(otherGrid, CreateLabel("Aadhar Card No(આધાર કાર્ડ નંબર):"), 10);
            AddToGrid(otherGrid, AadharCardEntry, 11);
            AddToGrid(otherGrid, CreateLabel("Telephone No(ટેલીફોન નંબર):"), 12);
            AddToGrid(otherGrid, TelephoneEntry, 13);

            SaveButton = CreateButton("Save AND Continue");
            SaveButton.Clicked += ButtonUpdate_OnClicked;
            StudentIdLabel = new Label { IsVisible = false };

            OtherDetailsTab = CreateTabPage("Other's Details", otherGrid, CreateButtonLayout(SaveButton, StudentIdLabel));

            Children.Add(PersonalDetailsTab);
            Children.Add(AddressTab);
            Children.Add(OtherDetailsTab);
        }

        /// <summary>
        /// Labels use the same 20-point size that most entries use, so each caption matches the
        /// control beneath it.
        /// </summary>
        private static Label CreateLabel(string text)
        {
            return new Label { Text = text, FontSize = 20 };
        }

        private static Button CreateButton(string text)
        {
            // Every button in the form gets the same background colour from this one hex value.
            return new Button { Text = text, BackgroundColor = Color.FromHex("#62AC46") };
        }

        private static Grid CreateFormGrid()
        {
            var grid = new Grid();
            // These width and height constraints are attached properties, and they take effect
            // only when a RelativeLayout lays out the grid.
            RelativeLayout.SetWidthConstraint(grid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(grid, Constraint.RelativeToParent(parent => parent.Height));
            return grid;
        }

        private static void AddToGrid(Grid grid, View view, int row)
        {
            // Only the row is set, so the column stays 0 and every view spans the grid's single
            // column.
            Grid.SetRow(view, row);
            grid.Children.Add(view);
        }

        private static RelativeLayout CreateButtonLayout(params View[] views)
        {
            // CenterAndExpand centers the button row horizontally within the tab's StackLayout.
            var layout = new RelativeLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            // Views are added in the order passed. The cast to ICollection<View> calls the plain
            // Add, not RelativeLayout's own Children.Add overloads that take bounds or constraint
            // arguments, so each view gets no explicit position or size.
            foreach (var view in views)
            {
                ((System.Collections.Generic.ICollection<View>)layout.Children).Add(view);
            }
            return layout;
        }

        private static ContentPage CreateTabPage(string title, Grid grid, RelativeLayout buttons)
        {
            // Spacing of 30 separates the grid from the button row below it.
            var stack = new StackLayout { Spacing = 30 };
            stack.Children.Add(grid);
            stack.Children.Add(buttons);
            // Wrapping the stack in a ScrollView lets a tab that is taller than the screen scroll
            // instead of being cut off.
            return new ContentPage
            {
                Title = title,
                Content = new ScrollView { Content = stack }
            };
        }

        /// <summary>
        /// Checks the personal fields before moving to the address tab. The alert needs every term
        /// to be blank at once. GenderPicker.SelectedIndex.ToString() gives "-1" or a digit, and
        /// the date's string form is not empty, so those two terms are false.
        /// </summary>
        private void PersonalDetailsNextButton_OnClicked(object sender, EventArgs e)
        {
            if (String.IsNullOrWhiteSpace(LastNameEntry.Text) && String.IsNullOrWhiteSpace(FirstNameEntry.Text) && String.IsNullOrWhiteSpace(GenderPicker.SelectedIndex.ToString()) &&
            String.IsNullOrWhiteSpace(BirthDatePicker.Date.ToString()) && String.IsNullOrWhiteSpace(EmailEntry.Text) && String.IsNullOrWhiteSpace(MobileNoEntry.Text))
            {
                // DisplayAlert returns a Task that is not awaited here. The handler ends right
                // after showing the dialog and stays on the current tab.
                DisplayAlert("Alert", "Please Fill Required Fields", "Ok");
            }
            else
            {
                // Setting CurrentPage selects the address tab in code, just as tapping its header
                // would.
                this.CurrentPage = AddressTab;
            }
        }

        private void AddressNextButton_OnClicked(object sender, EventArgs e)
        {
            // As in PersonalDetailsNextButton_OnClicked, the terms are joined with &&, and each SelectedIndex term becomes "-1"
            // rather than blank when nothing is picked.
            if (String.IsNullOrWhiteSpace(AddressEntry.Text) && String.IsNullOrWhiteSpace(StatePicker.SelectedIndex.ToString()) &&
            String.IsNullOrWhiteSpace(DistrictPicker.SelectedIndex.ToString()) && String.IsNullOrWhiteSpace(PincodeEntry.Text) && String.IsNullOrWhiteSpace(CityPicker.SelectedIndex.ToString())
            )
            {
                DisplayAlert("Alert", "please fill all required fields", "Ok");
            }
            else
            {
                // Checked only when the address checks pass. An unpicked rented-residence picker
                // still reports -1 at this point.
                if (RentedResidencePicker.SelectedIndex < 0)
                {
                    // Index 1 is "No", the second item added in InitializeComponent. For example,
                    // a user who never touches the picker leaves this tab with "No" selected.
                    RentedResidencePicker.SelectedIndex = 1;
                }
                // The other-details tab is the last one, and its Save button has its own handler
                // instead of a NEXT button.
                this.CurrentPage = OtherDetailsTab;
            }
        }
        /// <summary>
        /// Validation runs on every keystroke, and the result shows in the EmailCheckLabel label.
        /// </summary>
        private void EmailEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The bool result is discarded. Updating EmailCheckLabel is the only visible effect of
            // each keystroke, and the text comes from EmailEntry.Text rather than from the event
            // arguments.
            IsValidEmail(EmailEntry.Text);
        }
        public bool isemailchecked = false;
        /// <summary>
        /// Sets EmailCheckLabel.Text as a side effect on every path, and returns whether the address
        /// passed. The label messages are in Gujarati, with provider names in Gujarati script.
        /// </summary>
        public bool IsValidEmail(string email)
        {
            // A null, empty or @-less string fails here before any splitting. For example, "abc"
            // shows the generic message and returns false.
            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
            {
                EmailCheckLabel.Text = "કૃપા કરીને માન્ય ઇમેઇલ દાખલ કરો";
                return false;
            }
            // Splits on every '@'. Only parts 0 and 1 are read, so "a@b@c" gives username "a" and
            // domainPart "b", and "abc@" gives an empty domainPart.
            string[] emailParts = email.Split('@');
            string username = emailParts[0];
            string domainPart = emailParts[1];
            // Dot-separated labels of the domain part. For example, "mail.co.in" gives 3 labels
            // and "a.b.c.d" gives 4.
            string[] domainLabels = domainPart.Split('.');
            // Matched against the whole domain part, and only after the provider branches and the
            // label-count check have not returned.
            string[] blockedDomains = { "space","quote","nopass"   };
            // The comparison is exact and case-sensitive against all text after the first '@'.
            // Only a domain part of exactly "gmail" enters this branch, so "gmail.com" or "Gmail"
            // fall through to the later checks.
            if (domainPart == "gmail")
            {
                // The username must be 6 to 30 characters with no space and no "..". For example,
                // "abc12" (5 characters) is rejected, and "abc.def" (7 characters) passes.
                if (username.Length < 6 || username.Length > 30 || (username.Contains(" ") == true) || username.Contains("..") == true)
                {
                    EmailCheckLabel.Text = "ગુગલ it's invalid!";
                    return false;
                }
                else
                {
                    EmailCheckLabel.Text = "ગુગલ is valid!";
                    return true;
                }
            }

            else if (domainPart == "yahoo")
            {
                // The username must be 4 to 32 characters, and this branch also rejects any
                // underscore. For example, "ab_cd" fails, and "abcd" passes.
                if (username.Length < 4 || username.Length > 32 || (username.Contains(" ") == true) || (username.Contains("_") == true) || username.Contains("..") == true)
                {
                    EmailCheckLabel.Text = "યાહુ it's invalid!";
                    return false;
                }
                else
                {
                    EmailCheckLabel.Text = "યાહુ is valid!";
                    return true;
                }
            }

            else if (domainPart == "rediffmail")
            {
                // The username must be 4 to 25 characters, and any uppercase letter fails it. For
                // example, "Abcd" is rejected, and "abcd" passes.
                if (username.Length < 4 || username.Length > 25 || (username.Contains(" ") == true) || username.Contains("..") == true || (username.Any(char.IsUpper)) == true)
                {
                    EmailCheckLabel.Text = "રાઇડિફમેલ it's invalid!";
                    return false;
                }
                else
                {
                    EmailCheckLabel.Text = "રાઇડિફમેલ is valid!";
                    return true;
                }
            }

            else if (domainPart == "lmao" || domainPart == "lele" || domainPart == "miumium" || domainPart == "yopmail")
            {
                // These four exact domain parts are rejected whatever the username is.
                EmailCheckLabel.Text = "તે માન્ય નથી";
                return false;
            }
            else if (domainLabels.Count() > 3)
            {
                // More than three labels fails. For example, "x.y.z.w" has 4 labels and is
                // rejected, while "mail.co.in" has 3 and moves on to the blocked-domain check.
                EmailCheckLabel.Text = "આ માન્ય નથી";
                return false;
            }
            else if (blockedDomains.Contains(domainPart))
            {
                // Rejects a domain part that exactly equals one of the three blockedDomains
                // entries, with the same message as the missing-'@' case.
                EmailCheckLabel.Text = "કૃપા કરીને માન્ય ઇમેઇલ દાખલ કરો";
                return false;
            }
            else
            {
                // Any address that reached here passes. The username is not checked on this path,
                // so "@x.com" returns true.
                EmailCheckLabel.Text = "માન્ય";
                return true;
            }
        }

        /// <summary>
        /// Refills the district picker whenever the state changes. Items.Clear() resets the
        /// district selection, which raises DistrictPicker's change handler with no selected item. That
        /// handler ignores it.
        /// </summary>
        private void StatePicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is chosen. That includes right after this picker's
            // own items are cleared, so such a change is skipped.
            if (StatePicker.SelectedItem != null)
            {
                // Matches the trimmed text of the chosen item, so an item with stray spaces around
                // "Gujarat" still matches.
                if (StatePicker.SelectedItem.ToString().Trim() == "Gujarat")
                {
                    // Clearing first keeps the previous state's districts from piling up with the
                    // new ones.
                    DistrictPicker.Items.Clear();
                    // Both named-state branches enable the picker. The final else only clears it
                    // and leaves IsEnabled as it was.
                    DistrictPicker.IsEnabled = true;
                    // Some names appear more than once in this list. DistrictPicker's handler matches by
                    // text, so any copy of a name leads to the same city list.
                    DistrictPicker.Items.Add("Ahmedabad");
                    DistrictPicker.Items.Add("Amreli");
                    DistrictPicker.Items.Add("Anand");
                    DistrictPicker.Items.Add("Aravalli");
                    DistrictPicker.Items.Add("Bapu Nagar");
                    DistrictPicker.Items.Add("Banaskantha");
                    DistrictPicker.Items.Add("Bharuch");
                    DistrictPicker.Items.Add("Bhavnagar");
                    // Entries with no branch in DistrictPicker's handler, this one among them,
                    // make that handler clear CityPicker without adding anything.
                    DistrictPicker.Items.Add("Bhuj");
                    DistrictPicker.Items.Add("Bodeli");
                    DistrictPicker.Items.Add("Botad");
                    DistrictPicker.Items.Add("Chhota Udepur");
                    DistrictPicker.Items.Add("Dahod");
                    DistrictPicker.Items.Add("Dang");
                    DistrictPicker.Items.Add("Deesa");
                    DistrictPicker.Items.Add("Devbhumi Dwarka");
                    DistrictPicker.Items.Add("Dhandhuka");
                    DistrictPicker.Items.Add("Dhanera");
                    DistrictPicker.Items.Add("Dharampur");
                    DistrictPicker.Items.Add("Dholka");
                    DistrictPicker.Items.Add("Dhoraji");
                    DistrictPicker.Items.Add("Dhrangadhra");
                    DistrictPicker.Items.Add("Dohad");
                    DistrictPicker.Items.Add("Dwarka");
                    DistrictPicker.Items.Add("Unjha");
                    DistrictPicker.Items.Add("Wankaner");
                    DistrictPicker.Items.Add("Gandhinagar");
                    DistrictPicker.Items.Add("Gir Somnath");
                    DistrictPicker.Items.Add("Godhra");
                    DistrictPicker.Items.Add("Gondal");
                    DistrictPicker.Items.Add("Halol");
                    DistrictPicker.Items.Add("Halwad");
                    DistrictPicker.Items.Add("Himatnagar");
                    DistrictPicker.Items.Add("Jasdan");
                    DistrictPicker.Items.Add("Jhalawad");
                    DistrictPicker.Items.Add("Jambusar");
                    DistrictPicker.Items.Add("Jamnagar");
                    DistrictPicker.Items.Add("Jetpur");
                    DistrictPicker.Items.Add("Kadi");
                    DistrictPicker.Items.Add("Kalol");
                    DistrictPicker.Items.Add("Kapadvanj");
                    DistrictPicker.Items.Add("Keshod");
                    DistrictPicker.Items.Add("Khambhat");
                    DistrictPicker.Items.Add("Kheda");
                    DistrictPicker.Items.Add("Khedbrahma");
                    DistrictPicker.Items.Add("Kheralu");
                    DistrictPicker.Items.Add("Kodinar");
                    DistrictPicker.Items.Add("Kutch");
                    DistrictPicker.Items.Add("Limdi");
                    DistrictPicker.Items.Add("Lunawada");
                    DistrictPicker.Items.Add("Mahemdabad");
                    DistrictPicker.Items.Add("Mahesana");
                    DistrictPicker.Items.Add("Mahuva");
                    DistrictPicker.Items.Add("Mandvi");
                    DistrictPicker.Items.Add("Mehsana");
                    DistrictPicker.Items.Add("Mithapur");
                    DistrictPicker.Items.Add("Modasa");
                    DistrictPicker.Items.Add("Morbi");
                    DistrictPicker.Items.Add("Nadiad");
                    DistrictPicker.Items.Add("Naliya");
                    DistrictPicker.Items.Add("Nandurbar");
                    DistrictPicker.Items.Add("Navsari");
                    DistrictPicker.Items.Add("Nakhatrana");
                    DistrictPicker.Items.Add("Panchmahal");
                    DistrictPicker.Items.Add("Palanpur");
                    DistrictPicker.Items.Add("Palitana");
                    DistrictPicker.Items.Add("Pardi");
                    DistrictPicker.Items.Add("Patan");
                    DistrictPicker.Items.Add("Porbandar");
                    DistrictPicker.Items.Add("Radhanpur");
                    DistrictPicker.Items.Add("Rajkot");
                    DistrictPicker.Items.Add("Rajpipla");
                    DistrictPicker.Items.Add("Rapar");
                    DistrictPicker.Items.Add("Sabarkantha");
                    DistrictPicker.Items.Add("Sanand");
                    DistrictPicker.Items.Add("Santrampur");
                    DistrictPicker.Items.Add("Sanchor");
                    DistrictPicker.Items.Add("Bardoli");
                    DistrictPicker.Items.Add("Savarkundla");
                    DistrictPicker.Items.Add("Shehera");
                    DistrictPicker.Items.Add("Siddhapur");
                    DistrictPicker.Items.Add("Sihore");
                    DistrictPicker.Items.Add("Jambughoda");
                    DistrictPicker.Items.Add("Modasa");
                    DistrictPicker.Items.Add("Idar");
                    DistrictPicker.Items.Add("Songadh");
                    DistrictPicker.Items.Add("Surat");
                    DistrictPicker.Items.Add("Surendranagar");
                    DistrictPicker.Items.Add("Talaja");
                    DistrictPicker.Items.Add("Talala");
                    DistrictPicker.Items.Add("Tankara");
                    DistrictPicker.Items.Add("Thangadh");
                    DistrictPicker.Items.Add("Tharad");
                    DistrictPicker.Items.Add("Umar Gam");
                    DistrictPicker.Items.Add("Umbargam");
                    DistrictPicker.Items.Add("Unjha");
                    DistrictPicker.Items.Add("Upleta");
                    DistrictPicker.Items.Add("Vadgam");
                    DistrictPicker.Items.Add("Vadodara");
                    DistrictPicker.Items.Add("Valsad");
                    DistrictPicker.Items.Add("Vansda");
                    DistrictPicker.Items.Add("Vapi");
                    DistrictPicker.Items.Add("Vav");
                    DistrictPicker.Items.Add("Vejalpur");
                    DistrictPicker.Items.Add("Veraval");
                    DistrictPicker.Items.Add("Vijapur");
                    DistrictPicker.Items.Add("Vinchchiya");
                    DistrictPicker.Items.Add("Visnagar");
                    DistrictPicker.Items.Add("Vyara");
                    DistrictPicker.Items.Add("Wadhwan");
                    DistrictPicker.Items.Add("Waghodia");
                    DistrictPicker.Items.Add("Zalod");
                    DistrictPicker.Items.Add("Porbandar");
                    DistrictPicker.Items.Add("Rajkot");
                    DistrictPicker.Items.Add("Surendranagar");
                    DistrictPicker.Items.Add("Gir Somnath");
                    // This is the only "Junagadh" district entry, and DistrictPicker's handler has
                    // a branch for it. "Junagadh" also appears as a city under Rajkot.
                    DistrictPicker.Items.Add("Junagadh");
                    DistrictPicker.Items.Add("Amreli");
                    DistrictPicker.Items.Add("Bhavnagar");
                    DistrictPicker.Items.Add("Anand");
                    DistrictPicker.Items.Add("Kheda");
                    DistrictPicker.Items.Add("Mehsana");
                    DistrictPicker.Items.Add("Valsad");
                    DistrictPicker.Items.Add("Dang");
                    DistrictPicker.Items.Add("Vadodara");
                    DistrictPicker.Items.Add("Bharuch");
                    DistrictPicker.Items.Add("Panchmahal");
                    DistrictPicker.Items.Add("Sabarkantha");
                    DistrictPicker.Items.Add("Aravalli");
                    DistrictPicker.Items.Add("Narmada");
                    DistrictPicker.Items.Add("Banaskantha");
                    DistrictPicker.Items.Add("Patan");
                    DistrictPicker.Items.Add("Botad");
                    DistrictPicker.Items.Add("Dahod");
                    DistrictPicker.Items.Add("Chhota Udepur");
                    DistrictPicker.Items.Add("Mansa");
                    DistrictPicker.Items.Add("Vapi");
                }
                else if (StatePicker.SelectedItem.ToString().Trim() == "Maharashtra")
                {
                    // None of these district names has a branch in DistrictPicker's handler.
                    // Picking any of them reaches that handler's final else, which empties
                    // CityPicker.
                    DistrictPicker.Items.Clear();
                    DistrictPicker.IsEnabled = true;
                    DistrictPicker.Items.Add("Mumbai");
                    DistrictPicker.Items.Add("Thane");
                    DistrictPicker.Items.Add("Pune");
                    DistrictPicker.Items.Add("Nashik");
                    DistrictPicker.Items.Add("Sangli");
                    DistrictPicker.Items.Add("Bhandara");
                    DistrictPicker.Items.Add("Nagpur");
                    DistrictPicker.Items.Add("Navi Mumbai");
                }
                else
                {
                    // For any other state the district list is left empty. The city picker keeps
                    // whatever items it already had, because clearing this list reports a null
                    // selection, and DistrictPicker's handler ignores null.
                    DistrictPicker.Items.Clear();
                }
            }
        }

        private void DistrictPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Null when nothing is chosen, as happens after StatePicker's handler clears this
            // list. In that case CityPicker keeps its old items. Some city lists below repeat a
            // name, for example in Amreli, Aravalli and Ahmedabad, and each copy shows as its own
            // row.
            if (DistrictPicker.SelectedItem != null)
            {
                // Branches compare the trimmed text exactly, so the spelling must match the entry
                // added in StatePicker's handler.
                if (DistrictPicker.SelectedItem.ToString().Trim() == "Porbandar")
                {
                    // Each branch clears before adding so that the chosen district's cities
                    // replace the previous list. It then enables the picker before filling it.
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Porbandar City");
                    CityPicker.Items.Add("Kutiyana");
                    CityPicker.Items.Add("Ranavav");
                    CityPicker.Items.Add("Madhavpur");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Rajkot")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Rajkot City");
                    CityPicker.Items.Add("Jetpur");
                    CityPicker.Items.Add("Jasdan");
                    // A city list may name places that also exist as districts. Picking this entry
                    // in CityPicker triggers nothing, because CityPicker has no change handler.
                    CityPicker.Items.Add("Junagadh");
                    CityPicker.Items.Add("Dhoraji");
                    CityPicker.Items.Add("Kotda Sangani");
                    CityPicker.Items.Add("Upleta");
                    CityPicker.Items.Add("Gondal");
                    CityPicker.Items.Add("Paddhari");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Surendranagar")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Surendranagar");
                    CityPicker.Items.Add("Chotila");
                    CityPicker.Items.Add("Dhrangadhra");
                    CityPicker.Items.Add("Wankaner");
                    CityPicker.Items.Add("Halvad");
                    CityPicker.Items.Add("Limbdi");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Gir Somnath")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Veraval");
                    CityPicker.Items.Add("Talala");
                    CityPicker.Items.Add("Kodinar");
                    CityPicker.Items.Add("Sutrapada");
                    CityPicker.Items.Add("Una");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Junagadh")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Junagadh City");
                    CityPicker.Items.Add("Veraval");
                    CityPicker.Items.Add("Vanthali");
                    CityPicker.Items.Add("Sutrapada");
                    CityPicker.Items.Add("Kodinar");
                    CityPicker.Items.Add("Talala");
                    CityPicker.Items.Add("Visavadar");
                    CityPicker.Items.Add("Mendarda");
                    CityPicker.Items.Add("Una");
                    CityPicker.Items.Add("Malia Hatina");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Amreli")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Amreli");
                    CityPicker.Items.Add("Dhari");
                    CityPicker.Items.Add("Bagasra");
                    CityPicker.Items.Add("Kunkaval");
                    CityPicker.Items.Add("Lathi");
                    CityPicker.Items.Add("Rajula");
                    CityPicker.Items.Add("Jafrabad");
                    // Second "Dhari" in this list, so it shows as two separate rows with identical
                    // text.
                    CityPicker.Items.Add("Dhari");
                    CityPicker.Items.Add("Babra");
                    CityPicker.Items.Add("Ruvapari");
                    CityPicker.Items.Add("Khambha");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Bhavnagar")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Bhavnagar");
                    CityPicker.Items.Add("Gariadhar");
                    CityPicker.Items.Add("Mehuva");
                    CityPicker.Items.Add("Palitana");
                    CityPicker.Items.Add("Sihor");
                    CityPicker.Items.Add("Vallabhipur");
                    CityPicker.Items.Add("Vartej");
                    CityPicker.Items.Add("Gadhada");
                    CityPicker.Items.Add("Paliyad");
                    CityPicker.Items.Add("Umrala");
                    CityPicker.Items.Add("Ghogha");
                    CityPicker.Items.Add("Jesar");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Anand")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Anand");
                    CityPicker.Items.Add("Bhalej");
                    CityPicker.Items.Add("Khambhat");
                    CityPicker.Items.Add("Petlad");
                    CityPicker.Items.Add("Sojitra");
                    CityPicker.Items.Add("Peer Khijar");
                    CityPicker.Items.Add("Mahisagar");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Kheda")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Nadiad");
                    CityPicker.Items.Add("Kapadvanj");
                    CityPicker.Items.Add("Mahudha");
                    CityPicker.Items.Add("Matar");
                    CityPicker.Items.Add("Kheda");
                    CityPicker.Items.Add("Balasinor");
                    CityPicker.Items.Add("Thasra");
                    CityPicker.Items.Add("Kathlal");
                    CityPicker.Items.Add("Vadatal");
                    CityPicker.Items.Add("Mahemdavad");
                    CityPicker.Items.Add("Virpur");
                    CityPicker.Items.Add("Galteshwar");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Mehsana")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Mehsana");
                    CityPicker.Items.Add("Becharaji");
                    CityPicker.Items.Add("Kadi");
                    CityPicker.Items.Add("Kheralu");
                    CityPicker.Items.Add("Vadnagar");
                    CityPicker.Items.Add("Visnagar");
                    CityPicker.Items.Add("Vijapur");
                    CityPicker.Items.Add("Unjha");
                    CityPicker.Items.Add("Kalol");
                    CityPicker.Items.Add("Satlasana");
                    CityPicker.Items.Add("Mansa");
                    CityPicker.Items.Add("Jotana");
                    CityPicker.Items.Add("Gozariya");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Valsad")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Valsad");
                    CityPicker.Items.Add("Pardi");
                    CityPicker.Items.Add("Kaprada");
                    CityPicker.Items.Add("Umbergaon");
                    CityPicker.Items.Add("Dharampur");
                    CityPicker.Items.Add("Ahirgam");
                    CityPicker.Items.Add("Vapi (part)");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Dang")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    // This district's branch adds a single city.
                    CityPicker.Items.Add("Ahwa");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Vadodara")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Vadodara");
                    CityPicker.Items.Add("Bodeli");
                    CityPicker.Items.Add("Chhota Udaipur");
                    CityPicker.Items.Add("Dabhoi");
                    CityPicker.Items.Add("Nasvadi");
                    CityPicker.Items.Add("Sankheda");
                    CityPicker.Items.Add("Savli");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Bharuch")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Bharuch");
                    CityPicker.Items.Add("Ankleshwar");
                    CityPicker.Items.Add("Jambusar");
                    CityPicker.Items.Add("Amod");
                    CityPicker.Items.Add("Valia");
                    CityPicker.Items.Add("Hansot");
                    CityPicker.Items.Add("Jhagadia");
                    CityPicker.Items.Add("Vagra");
                    CityPicker.Items.Add("Zaghad");
                    CityPicker.Items.Add("Netrang");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Panchmahal")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Godhra");
                    CityPicker.Items.Add("Morwa Hadaf");
                    CityPicker.Items.Add("Halol");
                    CityPicker.Items.Add("Shehra");
                    CityPicker.Items.Add("Kalol");
                    CityPicker.Items.Add("Ghoghamba");
                    CityPicker.Items.Add("Santrampur");
                    CityPicker.Items.Add("Jambughoda");
                    CityPicker.Items.Add("Kadana");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Patan")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Patan");
                    CityPicker.Items.Add("Santalpur");
                    CityPicker.Items.Add("Radhanpur");
                    CityPicker.Items.Add("Chansma");
                    CityPicker.Items.Add("Sami");
                    CityPicker.Items.Add("Harij");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Botad")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Botad");
                    CityPicker.Items.Add("Gadhada");
                    CityPicker.Items.Add("Vallabhipur");
                    CityPicker.Items.Add("Barwala");
                    CityPicker.Items.Add("Ranpur");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Aravalli")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Bhiloda");
                    CityPicker.Items.Add("Modasa");
                    CityPicker.Items.Add("Bayad");
                    CityPicker.Items.Add("Dhansura");
                    CityPicker.Items.Add("Meghraj");
                    CityPicker.Items.Add("Malpur");
                    // "Bhiloda" and "Modasa" were already added above. This list therefore holds
                    // each of them twice, giving eight rows for six names.
                    CityPicker.Items.Add("Bhiloda");
                    CityPicker.Items.Add("Modasa");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Narmada")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Rajpipla");
                    CityPicker.Items.Add("Sagbara");
                    CityPicker.Items.Add("Dediapada");
                    CityPicker.Items.Add("Nandod");
                    CityPicker.Items.Add("Tilkwada");
                    CityPicker.Items.Add("Garudeshwar");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Banaskantha")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Palanpur");
                    CityPicker.Items.Add("Vadgam");
                    CityPicker.Items.Add("Dhanera");
                    CityPicker.Items.Add("Deesa");
                    CityPicker.Items.Add("Tharad");
                    CityPicker.Items.Add("Vav");
                    CityPicker.Items.Add("Deodar");
                    CityPicker.Items.Add("Dantewada");
                    CityPicker.Items.Add("Danta");
                    CityPicker.Items.Add("Amirgadh Deodar");
                    CityPicker.Items.Add("Lakhani");
                    CityPicker.Items.Add("Dharampur");
                    CityPicker.Items.Add("Amirgadh");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Sabarkantha")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Himatnagar");
                    CityPicker.Items.Add("Idar");
                    CityPicker.Items.Add("Prantij");
                    CityPicker.Items.Add("Malpur");
                    CityPicker.Items.Add("Modasa");
                    CityPicker.Items.Add("Bayad");
                    CityPicker.Items.Add("Meghraj");
                    CityPicker.Items.Add("Khedbrahma");
                    CityPicker.Items.Add("Bhiloda");
                    CityPicker.Items.Add("Talod");
                    CityPicker.Items.Add("Vijaynagar");
                    CityPicker.Items.Add("Vadalli");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Bapu Nagar")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    // The city list here is just the district's own name.
                    CityPicker.Items.Add("Bapu Nagar");
                }
                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Navsari")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Navsari");
                    CityPicker.Items.Add("Vansda");
                    CityPicker.Items.Add("Chikhli");
                    CityPicker.Items.Add("Gandevi");
                    CityPicker.Items.Add("Jalalpore");
                    CityPicker.Items.Add("Bilimora");
                    CityPicker.Items.Add("Khergam");
                }

                else if (DistrictPicker.SelectedItem.ToString().Trim() == "Ahmedabad")
                {
                    CityPicker.Items.Clear();
                    CityPicker.IsEnabled = true;
                    CityPicker.Items.Add("Ahmedabad City");
                    CityPicker.Items.Add("Sanand");
                    CityPicker.Items.Add("Viramgam");
                    CityPicker.Items.Add("Dholka");
                    CityPicker.Items.Add("Detroj");
                    CityPicker.Items.Add("Bavla");
                    CityPicker.Items.Add("Dholera");
                    CityPicker.Items.Add("Dhandhuka");
                    CityPicker.Items.Add("Mandal");
                    CityPicker.Items.Add("Kanjari");
                    CityPicker.Items.Add("Ranpur");
                    CityPicker.Items.Add("Golagram");
                    CityPicker.Items.Add("Umiyati");
                    CityPicker.Items.Add("Babra");
                    CityPicker.Items.Add("Chandola");
                    // "Babra" is added a second time here. It also appears as a city under Amreli.
                    CityPicker.Items.Add("Babra");
                    CityPicker.Items.Add("Babriya");
                    CityPicker.Items.Add("Sakora");
                }
                else
                {
                    // Any district without a branch ends here, for example "Bhuj" or any
                    // Maharashtra entry. The city list is emptied, and IsEnabled keeps whatever
                    // value it had.
                    CityPicker.Items.Clear();
                }
            }
        }
    }
}
