// Stand-in for the ImageCircle plugin (not served): CircleImage is a plain Image (the XAML sets no
// property of its own), and the Android renderer needs no set-up.
namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Xamarin.Forms.Image
    {
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public static class ImageCircleRenderer
    {
        public static void Init()
        {
        }
    }
}
