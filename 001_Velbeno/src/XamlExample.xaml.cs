/*
 * Builds a page that shows a history timeline in an accordion control named HistoryAccordion. The
 * constructor loads the XAML and then calls GetSampleData. That method creates eight year-headed
 * sections, each holding a StackLayout with one large text label, and also wraps the page's
 * current Content in a vertical ScrollView. The returned list becomes the accordion's DataSource
 * before DataBind is called. The nested SimpleObject and ListDataViewCell types form a
 * text-and-value row model and the cell that shows it; GetSampleData uses them to build two
 * ListViews wired to tap handlers.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class XamlExample : ContentPage
	{
		public XamlExample ()
		{
			// Must run first: it creates HistoryAccordion from the XAML, and the next lines would fail on a
			// null field without it.
			InitializeComponent();
			// GetSampleData runs after InitializeComponent, so when it reassigns Content it wraps
			// the tree the XAML has just built rather than a page with no content yet.
			HistoryAccordion.DataSource = GetSampleData ();
			// Called only once the full list is assigned, so the binding step sees all eight
			// sections returned by GetSampleData.
			HistoryAccordion.DataBind();
		}
        /// <summary>
        /// Row model for the ListViews: TextValue is the shown text and DataValue an extra string
        /// carried with it. Both are plain auto-properties with no change notification, so edits
        /// made after binding are not pushed to a cell.
        /// </summary>
        public class SimpleObject
        {
            public string TextValue
            {
                get;
                set;
            }
            public string DataValue
            {
                get;
                set;
            }
        }
        /// <summary>
        /// Used through DataTemplate(typeof(ListDataViewCell)), so the list creates one instance
        /// per item through this parameterless constructor and sets that item as the cell's
        /// BindingContext.
        /// </summary>
        public class ListDataViewCell : ViewCell
        {
            public ListDataViewCell()
            {
                Label labelText = new Label
                {
                    Font = Font.SystemFontOfSize(NamedSize.Small),
                    TextColor = Color.Blue,
                };
                // Binding paths are plain strings matched against SimpleObject's property names at
                // run time; renaming TextValue or DataValue without changing these strings still
                // compiles but leaves the label empty.
                labelText.SetBinding(Label.TextProperty, new Binding("TextValue"));
                // ClassId is not displayed, so DataValue travels with the label and can be read
                // back from the view; the row for ObjectNo-3, for example, gets ClassId "3".
                labelText.SetBinding(Label.ClassIdProperty, new Binding("DataValue"));
                // Horizontal stack with 12 units of padding left and right and 8 top and bottom
                // around the single label.
                StackLayout cellLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(12, 8, 12, 8),
                    Children =
                    {
                        labelText
                    }
                };
                // Setting View is what makes this layout the cell's visible content.
                View = cellLayout;
            }
        }
        /// <summary>
        /// Builds and returns the accordion sections, but it also changes the page by wrapping
        /// Content in a ScrollView, so where it is called matters.
        /// </summary>
        public List<AccordionSource> GetSampleData()
        {
            // Sections go into this list in the order they are added; the header text plays no
            // part in that order.
            List<AccordionSource> accordionsources = new List<AccordionSource>();

            List<SimpleObject> objects = new List<SimpleObject>();
            // Six rows, with i running from 0 to 5: TextValue goes from ObjectNo-0 to ObjectNo-5,
            // and DataValue holds the same index as a string, "0" to "5".
            for (int i = 0; i < 6; i++)
            {
                SimpleObject item = new SimpleObject
                {
                    TextValue = ("ObjectNo-" + i),
                    DataValue = i.ToString(),
                };
                objects.Add(item);
            }
            ListView sampleList = new ListView();
            sampleList.ItemsSource = objects;
            // Both ListViews use the same cell template, so each row shows its TextValue and
            // carries its DataValue in ClassId.
            sampleList.ItemTemplate = new DataTemplate(typeof(ListDataViewCell));
            sampleList.ItemTapped += SampleList_OnItemTapped;

            // Five rows: the first carries DataValue "1" and the other four all carry "2", so
            // DataValue does not single out one row here.
            List<SimpleObject> personRows = new List<SimpleObject>();
            SimpleObject sravikumar = new SimpleObject
            {
                TextValue = "K Arun Mehta",
                DataValue = "1",
            };
            personRows.Add(sravikumar);
            SimpleObject Father = new SimpleObject
            {
                TextValue = "Father",
                DataValue = "2",
            };
            personRows.Add(Father);
            SimpleObject Trainer = new SimpleObject
            {
                TextValue = "Trainer",
                DataValue = "2",
            };
            personRows.Add(Trainer);
            SimpleObject Consultant = new SimpleObject
            {
                TextValue = "Consultant",
                DataValue = "2",
            };
            personRows.Add(Consultant);
            SimpleObject Architect = new SimpleObject
            {
                TextValue = "Architect",
                DataValue = "2",
            };
            personRows.Add(Architect);
            ListView personList = new ListView();
            personList.ItemsSource = personRows;
            personList.ItemTemplate = new DataTemplate(typeof(ListDataViewCell));
            personList.ItemTapped += PersonList_OnItemTapped; ;





            // Each history block is a StackLayout holding one label at font size 20, and that
            // layout becomes a section's ContentItems below.
            StackLayout history1993 = new StackLayout
            { 
                Children =
                {
                    new Label
                    {
                        Text = "The Velbeno Educational & Welfare Society, established at Calcutta by renowned Sir Adamjee Haji Dawood who remained to his death a 'father figure' in the Educational transformation of the Community.",
                        FontSize = 20 
                    }, 
                } 
            };
            // Replaces the page's Content with a vertical ScrollView whose child is the previous
            // Content. The right-hand Content is read before the new value is stored, so the
            // existing XAML-built layout moves inside the scroller and can scroll when it is
            // taller than the screen.
            Content = new ScrollView {
                Content = Content,
                Orientation = ScrollOrientation.Vertical
            };
            // The remaining blocks follow the same pattern as history1993, and each is paired
            // below with the section whose header text matches its year.
            StackLayout history1953 = new StackLayout
            {
                Children =
                {
                    new Label
                    {
                        Text = "Office of The Velbeno Educational & Welfare Society, shifted to Bombay from where it started its present operations. An amount of Rs. 64,000.00 was distributed by way of scholarships to needy Velbeno students, a figure that has progressively increased over the years.",
                        FontSize = 20
                    },
                }
            };
            StackLayout history1965 = new StackLayout
            {
                Children =
                {
                    new Label
                    {
                        Text = "The Velbeno Educational & Welfare Society completed construction of 7 buildings in Jogeshwari, a suburb of Bombay, to accommodate 184 Velbeno families. It is known as 'Ismail Noorani Velbeno Colony'.",
                        FontSize = 20
                    },
                }
            };
            StackLayout history1968 = new StackLayout
            {
                Children =
                {
                    new Label
                    {
                        Text = "The Velbeno Educational & Welfare Society started two full fledged High Schools for Boys and Girls known as the Rashid Karim Noorani High School for Boys and Girls in memory of late 'Rashid', where children are inducted at Kindergarten level and leave after completion of High School ( S. S. C. ). Both Schools are recognized by the Government of Maharashtra and receive grants from it. It is indeed a matter of pride that both of them have been adjudged as the 'Best' amongst 'Urdu Schools' in Mumbai and in that capacity been entitled to receive additional special grants. The Principals of both Schools have also been adjudged as the 'Best Head Master' and 'Best Head Mistress' respectively. The Schools are managed through the Bombay Memons Education Society, an associate of The Velbeno Educational & Welfare Society.",
                        FontSize = 20
                    },
                }
            };
            StackLayout history1986 = new StackLayout
            {
                Children =
                {
                    new Label
                    {
                        Text = "Velbeno Educational & Welfare Society started a composite High School known as Shaikh High School, dedicated to the memory of 'Ruksanabai Shaikh' in Mumbra, which also provides education from Kindergarten to S. S. C. level. It is considered to be a leading High School of Mumbra.",
                        FontSize = 20
                    },
                }
            };
            StackLayout history1999 = new StackLayout
            {
                Children =
                {
                    new Label
                    {
                        Text = "The Velbeno Educational & Welfare Society inaugurated the 'Salim Yakub Dalal Technical Institute' at Kausa, out of a munificent donation by Anwar S. Dalal to commemorate his illustrious father who at one time served the Society as President. The cost incurred in establishing the 'S Y D T I ' was Rs. 20 million, including Rs. 5 million for equipment alone.",
                        FontSize = 20
                    },
                }
            };
            StackLayout history2002 = new StackLayout
            {
                Children =
                {
                    new Label
                    {
                        Text = "'Salim Yakub Dalal Private Industrial Training Institute' is affiliated to the DGET - Directorate General Employment & Training, New Delhi. It is conducting various employment oriented courses including I T I trades of the Government of India such as COPA - Computer Operator & Programming Assistant, Draughtsman - Civil, Draughtsman - Mechanical, Electrician, Fitter, Mechanic Motor Vehicle, Welder ( Gas & Electric ) to benefit a greater number of students.",
                        FontSize = 20
                    },
                }
            };
            StackLayout history2005 = new StackLayout
            {
                Children =
                {
                    new Label
                    {
                        Text = "The School building housing the Rashid High School for Girls, that had become structurally unsafe, was reconstructed.",
                        FontSize = 20
                    },
                }
            };
            // All eight sections share black header text and the same header background color
            // given as a hex string; only HeaderText and the content block differ between them.
            AccordionSource section1993 = new AccordionSource
            {
                HeaderText = "1993",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history1993,
            };
            accordionsources.Add(section1993);
            AccordionSource section1953 = new AccordionSource
            {
                HeaderText = "1953",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history1953,
            };
            accordionsources.Add(section1953);
            AccordionSource section1965 = new AccordionSource
            {
                HeaderText = "1965",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history1965,
            };
            accordionsources.Add(section1965);
            AccordionSource section1968 = new AccordionSource
            {
                HeaderText = "1968",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history1968,
            };
            accordionsources.Add(section1968);
            AccordionSource section1986 = new AccordionSource
            {
                HeaderText = "1986",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history1986,
            };
            accordionsources.Add(section1986);
            AccordionSource section1999 = new AccordionSource
            {
                HeaderText = "1999",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history1999,
            };
            accordionsources.Add(section1999);
            AccordionSource section2002 = new AccordionSource
            {
                HeaderText = "2002",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history2002,
            };
            accordionsources.Add(section2002);
            AccordionSource section2005 = new AccordionSource
            {
                HeaderText = "2005",
                HeaderTextColor = Color.Black,
                HeaderBackGroundColor = Color.FromHex("#62AC46"),
                ContentItems = history2005,
            };
            accordionsources.Add(section2005);

            // The list holds eight sections in insertion order: 1993, 1953, 1965, 1968, 1986,
            // 1999, 2002, 2005.
            return accordionsources;
        }

        private void PersonList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        private void SampleList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
    }
}
