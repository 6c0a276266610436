// Stand-in for tapping the app's icon on a phone: starts the backend replacement where the phone's
// proxy route points, boots the Android head as Android does (creates MainActivity, runs its
// OnCreate), waits until the app is idle and prints what the screen shows: the home page and the
// side menu's rows.
using System;
using System.Linq;
using Handset;
using Velbeno.Droid;
using Xamarin.Forms;

Backend.BackendServer.Start(new Uri(Phone.Proxy).Port);
Phone.Launch<MainActivity>();
Phone.WaitIdle(TimeSpan.FromMilliseconds(500));

var home = Screen.Top;
Console.WriteLine($"Home page: {home.GetType().FullName} {home.Title}".TrimEnd());
var tiles = home.Descendants().OfType<Image>().Where(image => image.GestureRecognizers.Any());
Console.WriteLine("Tiles: " + string.Join(", ", tiles.Select(image => ((FileImageSource)image.Source).File)));
var menu = ((FlyoutPage)Application.Current.MainPage).Flyout;
Console.WriteLine($"Side menu \"{menu.Title}\": " + string.Join(", ", Screen.Rows(menu.Descendants().OfType<ListView>().First())));
