/*
 * Hosts the Xamarin.Forms app on Android: it picks the tab bar and toolbar layouts, initializes
 * Forms, loads the shared App and then registers the circular image renderer.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Velbeno.Droid
{
    /// <summary>
    /// Rotation and resizing do not recreate the activity, so the loaded App survives them.
    /// </summary>
    [Activity(Label = "Velbeno Welfare", Icon = "@drawable/icon11", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]

    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());

            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();

        }
    }
}
