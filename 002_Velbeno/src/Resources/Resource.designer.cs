// What the Android build generates from the resources in Resources/ (layout/Tabbar.xml,
// layout/Toolbar.xml, values/styles.xml, drawable/icon11.png): their ids.
namespace Velbeno.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int icon11 = 0x7f020000;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f040000;
        }
    }
}
