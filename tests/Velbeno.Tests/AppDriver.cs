// The tests' driver: one fresh run of the app on the phone stand-in (stubs/Android), booted through
// MainActivity.OnCreate with a fresh backend replacement, driven as a user would. Everything runs on
// the test's thread, which is the app's main thread; waits are on conditions, never on fixed time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Handset;
using Microsoft.AspNetCore.Builder;
using Velbeno.Droid;
using Xamarin.Forms;
using Xunit;

// The app and Forms hold static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velbeno.Tests
{
    public sealed class AppDriver : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        readonly SynchronizationContext before = SynchronizationContext.Current;
        readonly string root = Directory.CreateTempSubdirectory("velbeno-run-").FullName;
        readonly WebApplication backend;
        int alertsRead;

        /// <summary>
        /// Starts a fresh run: new private and storage folders, network on, nothing picked, the
        /// backend on a free port behind the phone's proxy route, and the app launched.
        /// </summary>
        public AppDriver()
        {
            Phone.Files = Path.Combine(root, "files");
            Phone.Storage = Path.Combine(root, "storage");
            Phone.Network = true;
            Phone.Pick = null;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            backend = Task.Run(() => Backend.BackendServer.Start(port)).Result;
            Phone.Proxy = "http://127.0.0.1:" + port;
            Phone.Launch<MainActivity>();
        }

        /// <summary>The page the user sees.</summary>
        public Page Page => Screen.Top;

        /// <summary>The phone's network (what ConnectivityManager reports; off: no HTTP gets out).</summary>
        public bool Network { get => Phone.Network; set => Phone.Network = value; }

        /// <summary>The file the user picks in the next gallery or file chooser; null: cancels.</summary>
        public string PickFile { get => Phone.Pick; set => Phone.Pick = value; }

        /// <summary>The folder that stands for the phone's external storage.</summary>
        public string Storage => Phone.Storage;

        /// <summary>Runs the app until the condition holds; throws on a crash or after 20 s.</summary>
        public void WaitFor(Func<bool> condition, string what = "the condition") => Phone.WaitFor(condition, Timeout, what);

        public T WaitForPage<T>() where T : Page
        {
            WaitFor(() => Page is T, typeof(T).Name);
            return (T)Page;
        }

        /// <summary>Runs the app until no popup (e.g. the loading spinner) is shown.</summary>
        public void WaitForNoPopup() => WaitFor(() => Screen.Popups.Count == 0, "no popup");

        /// <summary>The next alert not yet read (waits for it); the user has answered it already.</summary>
        public Alert WaitForAlert()
        {
            WaitFor(() => Screen.Alerts.Count > alertsRead, "an alert");
            return Screen.Alerts[alertsRead++];
        }

        /// <summary>How the user answers the next alert: accept (the default) or cancel.</summary>
        public void AnswerNextAlert(bool accept) => Screen.CancelNextAlert = !accept;

        /// <summary>Opens the side menu and taps its row with this title.</summary>
        public void OpenMenu(string title)
        {
            var main = (FlyoutPage)Application.Current.MainPage;
            main.IsPresented = true;
            SelectRow(main.Flyout.Descendants().OfType<ListView>().First(), title);
        }

        /// <summary>
        /// The element with this name on the page on screen or the pages holding it: its x:Name, or
        /// for pages built in code, the page's field of that name. Throws if there is none.
        /// </summary>
        public T Find<T>(string name) where T : Element =>
            Lookup<T>(name) ?? throw new InvalidOperationException($"No {typeof(T).Name} '{name}' on {Page}");

        /// <summary>A tile: an element by name, an image by its file name (e.g. "scholarship.png"), or a label by its text.</summary>
        public View Tile(string name) =>
            Lookup<View>(name) ?? Page.Descendants().OfType<Image>().FirstOrDefault(image => (image.Source as FileImageSource)?.File == name)
            ?? (View)Page.Descendants().OfType<Label>().FirstOrDefault(label => label.Text == name)
            ?? throw new InvalidOperationException($"No tile '{name}' on {Page}");

        /// <summary>Taps a tile: the tap gesture of the tile or of the nearest element holding it.</summary>
        public void TapTile(string name)
        {
            for (var element = (Element)Tile(name); element != null; element = element.Parent)
                if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
                {
                    tap.SendTapped(view);
                    return;
                }
            throw new InvalidOperationException($"Tile '{name}' has no tap on {Page}");
        }

        /// <summary>Types text into an entry (or editor) by name.</summary>
        public void Type(string name, string text) => Find<InputView>(name).Text = text;

        /// <summary>Presses a button by x:Name or by its text, or else a toolbar item by its text.</summary>
        public void Press(string nameOrText)
        {
            var button = Lookup<Button>(nameOrText) ?? Page.Descendants().OfType<Button>().FirstOrDefault(b => b.Text == nameOrText);
            if (button != null)
            {
                button.SendClicked();
                return;
            }
            var item = Scope().OfType<Page>().SelectMany(page => page.ToolbarItems).FirstOrDefault(t => t.Text == nameOrText)
                ?? throw new InvalidOperationException($"No button or toolbar item '{nameOrText}' on {Page}");
            ((IMenuItemController)item).Activate();
        }

        /// <summary>Picks the item with this text in a picker by name.</summary>
        public void Pick(string pickerName, string item)
        {
            var picker = Find<Picker>(pickerName);
            var index = picker.Items.IndexOf(item);
            if (index < 0)
                throw new InvalidOperationException($"Picker '{pickerName}' has no '{item}' (has: {string.Join(", ", picker.Items)})");
            picker.SelectedIndex = index;
        }

        /// <summary>Switches the tabbed page on screen to its tab with this title.</summary>
        public void SelectTab(string title)
        {
            var tabs = Scope().OfType<TabbedPage>().First();
            tabs.CurrentPage = tabs.Children.FirstOrDefault(tab => tab.Title == title)
                ?? throw new InvalidOperationException($"No tab '{title}' on {tabs}");
        }

        /// <summary>What a list view by name shows, one string per row (its texts joined by " | ").</summary>
        public List<string> Rows(string listName) => Screen.Rows(Find<ListView>(listName));

        /// <summary>Taps the first row of a list view by name whose texts contain this text.</summary>
        public void SelectRow(string listName, string text) => SelectRow(Find<ListView>(listName), text);

        /// <summary>The bytes of the picture that an image by name shows (a picture from a stream).</summary>
        public byte[] Shown(string imageName)
        {
            using var bytes = new MemoryStream();
            ((StreamImageSource)Find<Image>(imageName).Source).Stream(CancellationToken.None).Result.CopyTo(bytes);
            return bytes.ToArray();
        }

        /// <summary>Covers the page on screen with ABOUT US from the side menu, then goes back: the page appears again.</summary>
        public void Reappear()
        {
            var page = Page;
            OpenMenu("ABOUT US");
            WaitForPage<XamlExample>();
            Back();
            WaitFor(() => Page == page, "the page again");
            WaitForNoPopup();
        }

        /// <summary>The hardware back button.</summary>
        public void Back() => Application.Current.MainPage.SendBackButtonPressed();

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(before);
            Task.Run(() => backend.DisposeAsync().AsTask()).Wait();
            Directory.Delete(root, true);
        }

        static void SelectRow(ListView list, string text)
        {
            var index = Screen.Rows(list).FindIndex(row => row.Contains(text));
            if (index < 0)
                throw new InvalidOperationException($"No row '{text}' in the list (has: {string.Join("; ", Screen.Rows(list))})");
            var controller = (IListViewController)list;
            controller.NotifyRowTapped(index, ((ITemplatedItemsView<Cell>)list).TemplatedItems[index]);
        }

        T Lookup<T>(string name) where T : Element =>
            Scope().Select(element => element.FindByName(name) as T
                ?? element.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(element) as T)
            .FirstOrDefault(found => found != null);

        /// <summary>The page on screen and the elements holding it.</summary>
        IEnumerable<Element> Scope()
        {
            for (Element element = Page; element != null; element = element.Parent)
                yield return element;
        }
    }
}
