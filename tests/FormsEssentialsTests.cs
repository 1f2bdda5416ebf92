/*
 * Exercises the FormsEssentials helpers against a real Forms application object: the generic
 * SQLite DataManager and its file path, the NavigationServices page and popup stacks, and the
 * PickerSearchDialogue's filter and tap. The navigation tests install a new Application as Current
 * before SetMainPage, so each one starts from its own main page.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FormsEssentials;
using FormsEssentials.Dialogue;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>
    /// The app's own library: its database, its navigation and its picker. In the "Forms app"
    /// collection, because navigation works on the one current application.
    /// </summary>
    [Collection("Forms app")]
    public class FormsEssentialsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so Forms.Init runs before every test in this
        /// class.
        /// </summary>
        public FormsEssentialsTests()
        {
            Xamarin.Forms.Forms.Init(null, null);
        }

        /// <summary>
        /// Table type registered through InitDatabaseTables. The PrimaryKey on Id is what lets
        /// InsertOrReplaceAll overwrite row 2 rather than add a second row.
        /// </summary>
        public class Row
        {
            [PrimaryKey]
            public int Id { get; set; }

            public string Name { get; set; }
        }

        [Fact]
        public void DataManagerKeepsRowsInTheWidgetsFile()
        {
            Essential.InitDatabaseTables(new[] { typeof(Row) });
            var rows = DataManager<Row>.Instance;
            // Clears any rows already in the file so the counts below hold.
            rows.DeleteAll();

            rows.InsertAll(new[] { new Row { Id = 1, Name = "Fajr" }, new Row { Id = 2, Name = "Duhr" } });
            // Row 2 already exists, so Duhr is replaced by Asr and row 3 is added, giving 1 Fajr,
            // 2 Asr, 3 Isha.
            rows.InsertOrReplaceAll(new[] { new Row { Id = 2, Name = "Asr" }, new Row { Id = 3, Name = "Isha" } });

            Assert.Equal(new[] { "1 Fajr", "2 Asr", "3 Isha" }, rows.GetAll().OrderBy(r => r.Id).Select(r => r.Id + " " + r.Name));
            // The database is SQLiteEx.db3 in the folder named by the TORRERIA_DATA environment
            // variable.
            Assert.Equal(Path.Combine(Environment.GetEnvironmentVariable("TORRERIA_DATA"), "SQLiteEx.db3"), rows.dbConn.DatabasePath);
            rows.DeleteAll();
            Assert.Empty(rows.GetAll());
        }

        [Fact]
        public async Task PagesOpenAndCloseOnTheMainPagesStack()
        {
            var app = new Application();
            Application.Current = app;
            var home = new ContentPage();
            var qibla = new ContentPage();

            await NavigationServices.SetMainPage(home, "#ffffff");
            var stack = Assert.IsType<NavigationPage>(app.MainPage);
            Assert.Equal(Color.White, stack.BarBackgroundColor);
            await NavigationServices.OpenPage(qibla, true);
            Assert.Same(qibla, stack.CurrentPage);
            await NavigationServices.ClosePage(true);
            Assert.Same(home, stack.CurrentPage);
        }

        [Fact]
        public async Task PopupsShowOverThePageUntilClosedOrTheMainPageChanges()
        {
            var app = new Application();
            Application.Current = app;
            await NavigationServices.SetMainPage(new ContentPage(), "#ffffff");
            var rating = new PopupPage();
            var download = new PopupPage();

            // Two popups are stacked, and one close removes only the top one, download, leaving
            // rating.
            await NavigationServices.OpenPopupPage(rating, true);
            await NavigationServices.OpenPopupPage(download);
            // Under the application, so the popup's dynamic resources resolve.
            Assert.Same(app, download.Parent);
            await NavigationServices.ClosePopupPage(true);
            Assert.Equal(new[] { rating }, PopupNavigation.Instance.PopupStack);
            // Setting a new main page clears every popup still open.
            await NavigationServices.SetMainPage(new ContentPage(), "#ffffff");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task PickerHandsTheTappedItemToSearch()
        {
            var settings = new PickerDialogueSettings { ListData = { "Dubai", "Sharjah", "Ajman" }, TitleText = "City" };
            string picked = null;
            settings.Search += item => picked = item;
            var dialogue = new PickerSearchDialogue(settings);
            await dialogue.Navigation.PushPopupAsync(dialogue);

            var entry = dialogue.Content.Descendants().OfType<Entry>().Single();
            var list = dialogue.Content.Descendants().OfType<ListView>().Single();
            // Of the three cities only Sharjah holds JA once case is ignored, so row 0 of the
            // filtered list is Sharjah. Tapping it hands the item to Search and takes the dialogue
            // off the popup stack.
            entry.Text = "JA";
            list.NotifyRowTapped(0, null);

            Assert.Equal("Sharjah", picked);
            Assert.DoesNotContain(dialogue, PopupNavigation.Instance.PopupStack);
        }
    }
}
