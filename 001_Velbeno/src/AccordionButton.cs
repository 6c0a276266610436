/*
 * A Button that fills its row horizontally and stores an Expand flag and a linked ContentView,
 * without acting on either itself.
 */
using Xamarin.Forms;

namespace Velbeno
{
    public class AccordionButton : Button
    {
        /// <summary>
        /// Backing store for Expand; setting it changes nothing on screen.
        /// </summary>
        private bool mExpand;

        public AccordionButton()
        {
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.BorderColor = Color.Black;
            this.BorderRadius = 5;
            this.BorderWidth = 0;
        }

        public bool Expand
        {
            get { return mExpand; }
            set { mExpand = value; }
        }

        public ContentView AssosiatedContent
        { get; set; }

    }
}
