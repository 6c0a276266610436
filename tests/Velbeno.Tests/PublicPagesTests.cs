/*
 * Drives the app's public pages through AppDriver without logging in: the ABOUT US accordion, the
 * gallery web view, and the NEWS and MESSAGE lists, both online and with the network off. Each
 * test makes its own AppDriver in a using declaration, so it is disposed when the test ends. A
 * test opens a page from the side menu, waits for it and for any popup to close, then checks
 * controls found by name. The gallery test also downloads the web view's URL and its images over
 * HTTP, outside the app, to check what the backend serves.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Handset;
using Xamarin.Forms;
using Xunit;

namespace Velbeno.Tests
{
    public class PublicPagesTests
    {
        // Job 2: ABOUT US shows one header per year; tapping a header shows its text, tapping again hides it.
        [Fact]
        public void AboutUsTogglesEachYearsText()
        {
            using var app = new AppDriver();
            app.OpenMenu("ABOUT US");
            app.WaitForPage<XamlExample>();
            // The headers are collected once and reused, so the later checks read
            // AssosiatedContent from these same button objects.
            var headers = app.Find<Accordion>("HistoryAccordion").Descendants().OfType<AccordionButton>().ToList();
            // Assert.Equal compares position by position, so 1993 must come before 1953, as the
            // accordion lays them out.
            Assert.Equal(new[] { "1993", "1953", "1965", "1968", "1986", "1999", "2002", "2005" }, headers.Select(h => h.Text));
            Assert.All(headers, h => Assert.False(h.AssosiatedContent.IsVisible));
            app.Press("1953");
            // Index 1 is the 1953 header in the order asserted above.
            app.WaitFor(() => headers[1].AssosiatedContent.IsVisible, "the 1953 text");
            Assert.Contains("Rs. 64,000.00", Screen.Texts(headers[1].AssosiatedContent).Single());
            // Exactly one content is visible, so opening 1953 left every other year closed.
            Assert.Single(headers, h => h.AssosiatedContent.IsVisible);
            app.Press("1953");
            app.WaitFor(() => !headers[1].AssosiatedContent.IsVisible, "the 1953 text hidden");
        }

        // Job 3: GALLERY shows the backend's gallery page with its photos; the gallery tile with the network off says "No Internet".
        [Fact]
        public void GalleryShowsTheBackendsPageOrNoInternet()
        {
            using var app = new AppDriver();
            app.OpenMenu("GALLERY");
            app.WaitForPage<ImageGallary>();
            var url = new Uri(Assert.IsType<UrlWebViewSource>(app.Find<WebView>("Browser").Source).Url);
            Assert.Equal("/Trust_Student_Portal/PhotoGallary.aspx", url.AbsolutePath);
            // Running the request on a pool thread lets .Result block without its continuation
            // needing the test thread.
            var html = Task.Run(() => new HttpClient().GetStringAsync(url)).Result;
            Assert.Contains("<h2>Photo Gallery</h2>", html);
            // Each src is resolved against the page URL, so relative paths become absolute; only
            // double-quoted src right after "<img " is matched.
            var photos = Regex.Matches(html, "<img src=\"([^\"]+)\"").Select(m => new Uri(url, m.Groups[1].Value)).ToList();
            Assert.Equal(2, photos.Count);
            // A PNG file starts with byte 0x89 followed by the ASCII letters PNG, so bytes 1 to 3
            // must read "PNG".
            Assert.All(photos, photo => Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(Task.Run(() => new HttpClient().GetByteArrayAsync(photo)).Result, 1, 3)));

            app.Back();
            app.WaitForPage<profile1>();
            // The network goes off only after returning to profile1, so the tile opens
            // ImageGallary with no connection.
            app.Network = false;
            app.TapTile("l7.png");
            app.WaitForPage<ImageGallary>();
            Assert.Equal("No Internet", app.WaitForAlert().Message);
            // A null Source shows that no URL was loaded after the alert.
            Assert.Null(app.Find<WebView>("Browser").Source);
        }

        // Job 4: NEWS lists the backend's news, also when shown again (back from MESSAGE); tapping one shows its description.
        [Fact]
        public void NewsListsTheBackendsNewsAndShowsOne()
        {
            using var app = new AppDriver();
            app.OpenMenu("NEWS");
            app.WaitForPage<News>();
            // Going to MESSAGE and back makes News appear a second time; each wait for no popup
            // lets that page's load finish before rows are read.
            app.OpenMenu("MESSAGE");
            app.WaitForPage<Message>();
            app.WaitForNoPopup();
            app.Back();
            app.WaitForPage<News>();
            app.WaitForNoPopup();
            Assert.Equal(new[] { "Scholarship forms open", "Merit awards ceremony", "Mediclaim help desk" }, app.Rows("NewsList"));
            app.SelectRow("NewsList", "Merit awards ceremony");
            var alert = app.WaitForAlert();
            Assert.Equal(("NEWS", "The merit awards ceremony will be held at the community hall on 15 August."), (alert.Title, alert.Message));
        }

        // Job 5: MESSAGE lists the backend's messages; tapping one shows its description.
        [Fact]
        public void MessagesListsTheBackendsMessagesAndShowsOne()
        {
            using var app = new AppDriver();
            app.OpenMenu("MESSAGE");
            app.WaitForPage<Message>();
            app.WaitForNoPopup();
            Assert.Equal(new[] { "Upload your documents", "Office closed" }, app.Rows("MessageList"));
            app.SelectRow("MessageList", "Office closed");
            var alert = app.WaitForAlert();
            Assert.Equal(("MESSAGE", "The trust office is closed on public holidays."), (alert.Title, alert.Message));
        }

        // Jobs 4 and 5 offline: each page takes down its spinner and says "Something Went wrong".
        [Fact]
        public void NewsAndMessagesOfflineSaySomethingWentWrong()
        {
            using var app = new AppDriver();
            app.Network = false;
            // The same steps run for both pages, and the list name is chosen from the menu row.
            foreach (var row in new[] { "NEWS", "MESSAGE" })
            {
                app.OpenMenu(row);
                Assert.Equal("Something Went wrong", app.WaitForAlert().Message);
                app.WaitForNoPopup();
                // An empty list shows that the failed load added no rows.
                Assert.Empty(app.Rows(row == "NEWS" ? "NewsList" : "MessageList"));
            }
        }
    }
}
