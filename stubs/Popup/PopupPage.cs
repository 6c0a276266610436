// Stand-in for Rg.Plugins.Popup (not served): the popup page type and the navigation calls the app
// makes. A popup is a page shown over the current one until it is removed.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<Pages.PopupPage> PopupStack { get; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Contracts;
    using Rg.Plugins.Popup.Pages;

    /// <summary>The popups now shown, the newest last.</summary>
    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        internal readonly List<PopupPage> Shown = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => Shown;
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        static List<PopupPage> Shown => ((PopupNavigation)PopupNavigation.Instance).Shown;

        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            Shown.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>Removing a popup that is not shown (never pushed, or removed already) throws.</summary>
        public static Task RemovePopupPageAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            if (!Shown.Remove(page))
                throw new System.InvalidOperationException("The page has not been pushed yet or has been removed already");
            page.SendDisappearing();
            return Task.CompletedTask;
        }

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
        {
            while (Shown.Count > 0)
                RemovePopupPageAsync(sender, Shown[Shown.Count - 1], animate);
            return Task.CompletedTask;
        }
    }
}
