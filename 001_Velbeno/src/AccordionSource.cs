/*
 * Plain holder for one header's text and colours plus the View shown under it.
 */
using System;
using Xamarin.Forms;

namespace Velbeno
{
    public class AccordionSource
    {
        public String HeaderText { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color HeaderBackGroundColor { get; set; }
        public View ContentItems { get; set; }

    }
}
