/*
 * Drives the running app through AppDriver, waiting on page types and comparing page instances. It
 * checks that menu rows show their pages inside the first detail navigation page, and that the
 * HOME row replaces that whole navigation page.
 */
using System;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class ShellTests
    {
        // Job 1: the app opens on the home tiles in the detail navigation page; each side-menu row opens its page.
        [Fact]
        public void StartsOnTheHomeTilesAndEachMenuRowOpensItsPage()
        {
            using var app = new AppDriver();
            var home = app.WaitForPage<profile1>();
            var main = Assert.IsType<MainPage>(Application.Current.MainPage);
            var detail = Assert.IsType<NavigationPage>(main.Detail);
            // The home tiles must be the root of the detail stack, not a page pushed onto it.
            Assert.Same(home, detail.RootPage);
            foreach (var tile in new[] { "scholarship.png", "Merit.png", "m5.png", "l7.png" })
                app.Tile(tile);

            foreach (var (row, page) in new[] { ("VIEW AND CONFIRM", typeof(Isconfirm)), ("ABOUT US", typeof(XamlExample)), ("GALLERY", typeof(ImageGallary)), ("NEWS", typeof(News)), ("MESSAGE", typeof(Message)) })
            {
                app.OpenMenu(row);
                app.WaitFor(() => app.Page.GetType() == page, page.Name);
                // The same detail instance shows that a menu row never swaps the detail itself.
                Assert.Same(detail, app.Page.Parent);
                Assert.False(main.IsPresented);
            }

            app.OpenMenu("HOME");
            app.WaitFor(() => app.Page is profile1 && app.Page != home, "a fresh home page");
            // Unlike the other rows, HOME builds a new detail navigation page with a fresh home
            // page.
            Assert.NotSame(detail, main.Detail);
            Assert.Same(app.Page, ((NavigationPage)main.Detail).RootPage);
        }
    }
}
