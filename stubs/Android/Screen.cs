// Stand-in for the phone's screen as the Forms Android renderers drive it: the pages on screen are
// platform-enabled and get Appearing when shown and Disappearing when covered or gone (MainPage,
// flyout detail, navigation stack with its page transitions, tabs); alerts are shown, recorded and
// answered; list views show one cell per item.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Handset
{
    /// <summary>An alert as the user saw it, and the button the user pressed (Answer: accept).</summary>
    public record Alert(string Title, string Message, string Accept, string Cancel, bool Answer);

    public static class Screen
    {
        static readonly object alertSubscriber = new object();
        static Application app;
        static List<Page> shown = new List<Page>();
        static HashSet<Page> enabled = new HashSet<Page>();
        static HashSet<Element> watched = new HashSet<Element>();
        static bool updating;

        static Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, OnAlert);
        }

        /// <summary>The page the user sees (not counting popups over it).</summary>
        public static Page Top => shown.LastOrDefault();

        /// <summary>The popups over it, the newest last.</summary>
        public static IReadOnlyList<Page> Popups => PopupNavigation.Instance.PopupStack;

        /// <summary>Every alert shown since launch, the newest last.</summary>
        public static List<Alert> Alerts { get; } = new List<Alert>();

        /// <summary>The user presses the next alert's cancel button instead of its accept button.</summary>
        public static bool CancelNextAlert { get; set; }

        internal static void Reset()
        {
            app = null;
            shown = new List<Page>();
            enabled = new HashSet<Page>();
            watched = new HashSet<Element>();
            updating = false;
            Alerts.Clear();
            CancelNextAlert = false;
            Rg.Plugins.Popup.Extensions.NavigationExtension.PopAllPopupAsync(null);
        }

        internal static void Show(Application application)
        {
            app = application;
            Watch(app);
            Changed();
        }

        /// <summary>The text a list view shows in each row: the cell made from its template for the item.</summary>
        public static List<string> Rows(ListView list) =>
            ((ITemplatedItemsView<Cell>)list).TemplatedItems.Select(cell => string.Join(" | ", Texts(cell))).ToList();

        /// <summary>The texts that an element and what it contains show, in order.</summary>
        public static IEnumerable<string> Texts(Element element)
        {
            var own = element switch
            {
                TextCell c => new[] { c.Text, c.Detail },
                Label l => new[] { l.Text ?? l.FormattedText?.ToString() },
                Button b => new[] { b.Text },
                Entry e => new[] { e.Text },
                _ => new string[0]
            };
            var inner = element is ViewCell v ? Texts(v.View) : ((IElementController)element).LogicalChildren.SelectMany(Texts);
            return own.Where(t => !string.IsNullOrEmpty(t)).Concat(inner);
        }

        static void OnAlert(Page page, AlertArguments alert)
        {
            var answer = alert.Accept != null && !CancelNextAlert;
            CancelNextAlert = false;
            Alerts.Add(new Alert(alert.Title, alert.Message, alert.Accept, alert.Cancel, answer));
            Phone.Main.Post(_ => alert.SetResult(answer), null);
        }

        static void Watch(Element element)
        {
            if (!watched.Add(element))
                return;
            element.PropertyChanged += (s, e) => Changed();
            element.ChildAdded += (s, e) => Changed();
            element.ChildRemoved += (s, e) => Changed();
            if (element is INavigationPageController navigation)
            {
                navigation.PushRequested += (s, e) => e.Task = Transition();
                navigation.PopRequested += (s, e) => e.Task = Transition();
                navigation.PopToRootRequested += (s, e) => e.Task = Transition();
            }
        }

        /// <summary>
        /// A navigation's page transition: it ends on a later turn of the main thread, so navigation
        /// calls made meanwhile queue behind it, as on a phone.
        /// </summary>
        static Task<bool> Transition()
        {
            var done = new TaskCompletionSource<bool>();
            Phone.Main.Post(_ => done.SetResult(true), null);
            return done.Task;
        }

        static void Changed()
        {
            if (updating)
                return;
            updating = true;
            Phone.Main.Post(_ => Update(), null);
        }

        /// <summary>Brings the screen up to date with the app's pages.</summary>
        static void Update()
        {
            updating = false;
            var visible = new List<Page>();
            var all = new List<Page>();
            Walk(app.MainPage, true, visible, all);
            foreach (var page in enabled.Except(all).ToList())
            {
                enabled.Remove(page);
                page.IsPlatformEnabled = false;
            }
            foreach (var page in all.Where(enabled.Add))
                page.IsPlatformEnabled = true;
            foreach (var page in Enumerable.Reverse(shown).Except(visible))
                page.SendDisappearing();
            shown = visible;
            foreach (var page in visible)
                page.SendAppearing();
        }

        /// <summary>Collects the pages the app has on screen (all) and those the user sees (visible).</summary>
        static void Walk(Page page, bool isVisible, List<Page> visible, List<Page> all)
        {
            if (page == null)
                return;
            all.Add(page);
            if (isVisible)
                visible.Add(page);
            switch (page)
            {
                case FlyoutPage flyout:
                    Watch(flyout);
                    Walk(flyout.Flyout, isVisible, visible, all);
                    Walk(flyout.Detail, isVisible, visible, all);
                    break;
                case NavigationPage navigation:
                    Watch(navigation);
                    foreach (var child in navigation.Navigation.NavigationStack)
                        Walk(child, isVisible && child == navigation.CurrentPage, visible, all);
                    break;
                case MultiPage<Page> tabs:
                    Watch(tabs);
                    foreach (var child in tabs.Children)
                        Walk(child, isVisible && child == tabs.CurrentPage, visible, all);
                    break;
            }
        }
    }
}
