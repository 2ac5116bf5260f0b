/*
 * Runs the plug-in through its host-facing calls and its working form, and checks loading,
 * translated texts, the start-and-stop cycle, logging, the settings dialog, listing parsing and
 * the user models. Each test body is posted to one STA thread that runs a Windows Forms message
 * loop, so awaits inside the body resume on that thread, as they would in the host. Pages are HTML
 * written to the temp folder and loaded by file URL. Private controls are read by reflection
 * through Field. Test parallelisation is off, so the bodies queue on the single UI thread in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's menu form as the plug-in sees it.</summary>
public class TestMenu
{
    /// <summary>
    /// Holds the last count the plug-in passed to UpdateAccount, so a test can read back what was
    /// reported.
    /// </summary>
    public string Count;
    public void UpdateAccount(Account account, string count) => Count = count;
}

public class PluginTests
{
    /// <summary>The one thread with a Windows Forms message loop that runs the plug-in, as the host's does.</summary>
    static readonly SynchronizationContext Ui = StartUi();

    /// <summary>
    /// Starts a background STA thread, installs a Windows Forms synchronization context on it and
    /// runs its message loop there. Because it is a background thread, it does not keep the test
    /// process alive.
    /// </summary>
    static SynchronizationContext StartUi()
    {
        SynchronizationContext context = null;
        var ready = new ManualResetEventSlim();
        var thread = new Thread(() =>
        {
            // The context is created on the loop thread itself, because posts to it run on the
            // thread that created it.
            SynchronizationContext.SetSynchronizationContext(context = new WindowsFormsSynchronizationContext());
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        // The apartment state can only be set before Start. Windows Forms controls need STA.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        // Without this wait, the static initializer could return the context while it is still
        // null.
        ready.Wait();
        return context;
    }

    /// <summary>
    /// Blocks the xUnit thread twice, up to 60 seconds each time: first until the posted body has
    /// started and handed back its task, then until that task ends. A failed assertion faults the
    /// task, and Wait rethrows it as an AggregateException, which fails the test.
    /// </summary>
    static void OnUiThread(Func<Task> test)
    {
        Task run = null;
        Ui.Post(state => run = test(), null);
        Assert.True(SpinWait.SpinUntil(() => run != null, 60000) && run.Wait(60000), "the test did not end");
    }

    /// <summary>
    /// Reads a private instance field declared on the owner's runtime type. Private fields of base
    /// classes are not found. A wrong name gives a null FieldInfo and so a NullReferenceException,
    /// and a wrong T gives an InvalidCastException.
    /// </summary>
    static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    /// <summary>
    /// Checks the condition and yields 50 ms between checks, so the UI thread keeps pumping
    /// messages. After 300 false checks, about 15 seconds, the assertion fails.
    /// </summary>
    static async Task Until(Func<bool> done)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < 300, "timed out");
            await Task.Delay(50);
        }
    }

    /// <summary>
    /// Overwrites any earlier file of that name and returns its file: URL, which the browser reads
    /// from disk.
    /// </summary>
    static string Page(string name, string html)
    {
        string path = Path.Combine(Path.GetTempPath(), name);
        File.WriteAllText(path, html);
        return new Uri(path).AbsoluteUri;
    }

    /// <summary>
    /// Showing the template form makes the working form inside it visible and raises its Load event
    /// before the test touches it.
    /// </summary>
    static AppPlugin Shown(AppPlugin plugin)
    {
        plugin.PluginForm().Show();
        return plugin;
    }

    [Fact]
    public void LoadsThePluginForAnAccountWithItsTranslatedScreen() => OnUiThread(async () =>
    {
        var plugin = Shown(new AppPlugin(new Account { Code = "LOAD", Id = 7 }, new TestMenu()));
        var texts = BaseConfig<FormTranslation>.Current;

        // Only the ends of the name are checked: it starts with the account code and ends with the
        // id.
        Assert.StartsWith("LOAD", plugin.Name());
        Assert.EndsWith("7", plugin.Name());
        // FrmTemplate adds the working form to its own controls, so the template form is its
        // parent.
        Assert.Same(plugin.FrmPlugin.Parent, plugin.PluginForm());
        Assert.True(plugin.FrmPlugin.Visible);
        Assert.Equal(texts.Logs, Field<TabPage>(plugin.FrmPlugin, "TabLogs").Text);
        Assert.Equal(texts.Start, Field<Button>(plugin.FrmPlugin, "BtnProses").Text);
        plugin.PluginForm().Close();
    });

    [Fact]
    public void StartWorksThroughTheSavedSessionsTargets() => OnUiThread(async () =>
    {
        var account = new Account { Code = "START", Id = 1 };
        var menu = new TestMenu();
        // A file URL that no test writes, so this target cannot be read and loads as an empty
        // document.
        string missing = new Uri(Path.Combine(Path.GetTempPath(), "missing-dealer.html")).AbsoluteUri;
        // A first plug-in saves a session with two targets and no detail delay. The second plug-in
        // for the same account must read that session back, as the count of 2 checks.
        var saved = new AppPlugin(account, menu).FrmPlugin;
        saved.Session.Cfg.IntervalDetailMin = saved.Session.Cfg.IntervalDetailMax = 0;
        saved.Session.Targets = new List<LeadTarget>
        {
            new LeadTarget { Url = Page("dealer.html", "<html><head><title>Dealer</title></head><body><a href='/dealer/1'>Dealer</a></body></html>") },
            new LeadTarget { Url = missing },
        };
        saved.SaveSession(false);

        var plugin = Shown(new AppPlugin(account, menu));
        Assert.Equal(2, plugin.FrmPlugin.Session.Targets.Count);
        var logs = Field<LogView>(plugin.FrmPlugin, "Log").Datas;
        int before = logs.Count;
        // Start returns while the run continues. Processing is already set when it returns, and
        // the test then waits for the run's log entries.
        await plugin.Start();
        Assert.True(plugin.FrmPlugin.Session.IsProcessing);

        // Each target is opened, logged and checked, then the end is logged.
        await Until(() => logs.Count == before + 5);
        // Once the run ends, the targets are used up and the progress maximum equals the target
        // count. A fresh plug-in then reads an empty list, which shows the emptied session was
        // saved.
        Assert.False(plugin.FrmPlugin.Session.IsProcessing);
        Assert.Empty(plugin.FrmPlugin.Session.Targets);
        Assert.Equal(2, Field<ProgressBar>(plugin.FrmPlugin, "Progres").Maximum);
        Assert.Empty(new AppPlugin(account, menu).FrmPlugin.Session.Targets);

        // A step that fails (here a detail interval whose minimum passes its maximum) ends the run too.
        plugin.FrmPlugin.Session.Cfg.IntervalDetailMin = 5;
        plugin.FrmPlugin.Session.Cfg.IntervalDetailMax = 1;
        plugin.FrmPlugin.Session.Targets.Add(new LeadTarget { Url = missing });
        before = logs.Count;
        await plugin.Start();
        // With the failing interval, a single target yields three new log entries.
        await Until(() => logs.Count == before + 3);
        Assert.False(plugin.FrmPlugin.Session.IsProcessing);
        // The periodic save timer is off after a failed run as well.
        Assert.False(Field<System.Windows.Forms.Timer>(plugin.FrmPlugin, "timerSaveSetting").Enabled);
        plugin.PluginForm().Close();
    });

    [Fact]
    public void ResetCountZeroesTheCountersAndStopClosesTheForm() => OnUiThread(async () =>
    {
        var menu = new TestMenu();
        var plugin = Shown(new AppPlugin(new Account { Code = "STOP", Id = 2 }, menu));
        var session = plugin.FrmPlugin.Session;
        // The counters are non-zero before the reset. The zero sum and the menu's "0" afterwards
        // show that ResetCount cleared them and reported this to the menu.
        session.JmlInsert = 4;
        session.JmlIgnored = 2;

        plugin.ResetCount();
        Assert.Equal(0, session.JmlInsert + session.JmlUpdate + session.JmlIgnored);
        Assert.Equal("0", menu.Count);

        session.IsProcessing = true;
        // Stop disposes the working form and clears processing. The template form is closed
        // separately.
        plugin.Stop();
        Assert.True(plugin.FrmPlugin.IsDisposed);
        Assert.False(session.IsProcessing);
        plugin.PluginForm().Close();
    });

    [Fact]
    public void AddLogAndShowWaitingShowOnTheForm() => OnUiThread(async () =>
    {
        var plugin = Shown(new AppPlugin(new Account { Code = "LOG", Id = 3 }, new TestMenu()));

        plugin.FrmPlugin.AddLog("hello");
        plugin.FrmPlugin.ShowWaiting(3);

        var log = Field<LogView>(plugin.FrmPlugin, "Log").Datas.Last();
        Assert.Equal(("LOG", "hello", "Info"), (log.ToolName, log.Message, log.Category));
        // ShowWaiting writes the countdown into the start button's text.
        Assert.Equal("Wait 3 Seconds", Field<Button>(plugin.FrmPlugin, "BtnProses").Text);
        plugin.PluginForm().Close();
    });

    [Fact]
    public void OtherOptionsOpensTheSettingsOfTheSession() => OnUiThread(async () =>
    {
        var plugin = Shown(new AppPlugin(new Account { Code = "SET", Id = 4 }, new TestMenu()));
        var cfg = plugin.FrmPlugin.Session.Cfg;
        cfg.Username = "dealer";
        cfg.IntervalListMin = 9;
        // The password is kept as base-64 RSA ciphertext made with the user's default key
        // container, the one DecryptRSA uses when given no name, so the dialog should show plain
        // "secret".
        using (var rsa = new RSACryptoServiceProvider(new CspParameters { Flags = CspProviderFlags.UseDefaultKeyContainer }))
            cfg.Password = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes("secret"), false));

        var seen = new List<string>();
        // The click at the end does not return until the dialog closes. This timer, on the same UI
        // thread, keeps ticking inside the dialog's loop and drives the dialog from there.
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            var setting = Application.OpenForms.OfType<FrmAutotraderCoUkSetting>().FirstOrDefault();
            if (setting == null) return;
            // Stopped first so that a later tick cannot drive the dialog a second time.
            timer.Stop();
            string Text(string name) => Field<Control>(setting, name).Text;
            var preview = Field<Label>(setting, "FilterPhoneInitialInfo");
            seen.Add(Text("Username") + " " + Text("Password") + " " + Text("IntervalListMin"));
            string empty = preview.Text;
            // Choosing index 1 and the prefix "81" must reach the session settings at once and
            // change the preview label's text.
            Field<ComboBox>(setting, "PhoneFormat").SelectedIndex = 1;
            Field<TextBox>(setting, "FilterPhoneInitial").Text = "81";
            seen.Add(cfg.PhoneFormat + "|" + cfg.FilterPhoneInitial + "|" + (preview.Text != empty));
            // Clearing the prefix must bring the preview back to its empty text.
            Field<TextBox>(setting, "FilterPhoneInitial").Text = "";
            Field<CheckBox>(setting, "IsSaveOnlyHasPhone").Checked = true;
            seen.Add((preview.Text == empty) + "|" + cfg.IsSaveOnlyHasPhone);
            // Reset clears the username and sets the list interval minimum to 1, as the last
            // expected entry shows.
            Field<Button>(setting, "BtnReset").PerformClick();
            seen.Add(Text("Username") + "|" + Text("IntervalListMin"));
            setting.Close();
        };
        timer.Start();
        Field<Button>(plugin.FrmPlugin, "BtnOtherOptions").PerformClick();

        Assert.Equal(new[] { "dealer secret 9", "+62 (Indonesia)|81|True", "True|True", "|1" }, seen);
        plugin.PluginForm().Close();
    });

    [Fact]
    public void GetDetailAddsARowForEachAdvertOfTheListing() => OnUiThread(async () =>
    {
        var plugin = Shown(new AppPlugin(new Account { Code = "DETAIL", Id = 5 }, new TestMenu()));
        // One advert sits under UsedCar and one under NewCar, and the two use different field
        // names, so both shapes are read.
        string adverts = JsonConvert.SerializeObject(new
        {
            searchResults = new
            {
                adverts = new object[]
                {
                    new { UsedCar = new { id = "111", make = "Ford", model = "Focus", priceIndicatorRating = "GOOD", advertDescription = "Clean", mileage = 42000, sellerPostcode = "LS1", manufacturedYear = "2019" } },
                    new { NewCar = new { id = "222", make = "Kia", model = "Ceed", advertPrice = "20000", description = "New", siteId = "S9", manufacturedYearMonth = "2024-01" } },
                }
            }
        });
        await Field<BrowserView>(plugin.FrmPlugin, "Browser").NavigateAndWaitAsync(Page("listing.html",
            "<html><body><script id='react-apollo-state'>{}</script><pre id='__LISTING_STATE__'>" + adverts + "</pre></body></html>"), 5000);

        // For the used car, price comes from priceIndicatorRating, location from sellerPostcode
        // and year from manufacturedYear. For the new car they come from advertPrice, siteId and
        // manufacturedYearMonth, and mileage stays empty.
        plugin.FrmPlugin.GetDetail();

        // Columns: id, make, model, price, link, location, photo, mileage, description, year, thumbnail.
        Assert.Equal(new[]
        {
            "Kopi Data row: 1u->111|Ford|Focus|GOOD|https://www.autotrader.co.uk/car-details/111|LS1||42000|Clean|2019|",
            "Kopi Data row: 1u->222|Kia|Ceed|20000|https://www.autotrader.co.uk/car-details/222|S9|||New|2024-01|",
        }, Field<ResultView>(plugin.FrmPlugin, "Result").Rows.Select(row => string.Join("|", row)));
        plugin.PluginForm().Close();
    });

    [Fact]
    public void GetDetailEndsWithNoRowForAPageWithoutAdverts() => OnUiThread(async () =>
    {
        var plugin = Shown(new AppPlugin(new Account { Code = "NOLIST", Id = 6 }, new TestMenu()));
        var browser = Field<BrowserView>(plugin.FrmPlugin, "Browser");

        // A listing state that holds no search results, then no listing state at all.
        foreach (string body in new[] { "<script id='react-apollo-state'>{}</script><pre id='__LISTING_STATE__'>{}</pre>", "<p>No adverts</p>" })
        {
            await browser.NavigateAndWaitAsync(Page("nolisting.html", "<html><body>" + body + "</body></html>"), 5000);
            plugin.FrmPlugin.GetDetail();
        }

        // Neither page adds a row, and GetDetail returns normally for both.
        Assert.Empty(Field<ResultView>(plugin.FrmPlugin, "Result").Rows);
        plugin.PluginForm().Close();
    });

    [Fact]
    public void GetListGivesTheListingsOfThePage() => OnUiThread(async () =>
    {
        var plugin = Shown(new AppPlugin(new Account { Code = "LIST", Id = 8 }, new TestMenu()));
        await Field<BrowserView>(plugin.FrmPlugin, "Browser").NavigateAndWaitAsync(Page("list.html",
            "<html><body><ul class='result-list'>" + string.Concat(Enumerable.Repeat("<li class='result-list__listing'>car</li>", 3)) + "</ul></body></html>"), 5000);

        // Three items of class result-list__listing inside the result-list give a count of 3.
        Assert.Equal(3, (await plugin.FrmPlugin.GetList()).Count);
        plugin.PluginForm().Close();
    });

    [Fact]
    public void TheUserModelsReadAUserRecord()
    {
        // One record is read into both user models. Each must map the same id, name, phone flag,
        // image URL and showroom city.
        const string record = "{\"data\":{\"id\":5,\"name\":\"Ann\",\"has_phone\":true,\"images\":[{\"Url\":\"a.jpg\"}],\"showroom_address\":{\"City\":\"Leeds\"}}}";

        var autotrader = JsonConvert.DeserializeObject<AutotraderCoUkUser>(record).data;
        var indonetwork = JsonConvert.DeserializeObject<IndonetworkUser>(record).data;

        Assert.Equal((5, "Ann", true, "a.jpg", "Leeds"), (autotrader.id, autotrader.name, autotrader.has_phone, autotrader.images[0].Url, autotrader.showroom_address.City));
        Assert.Equal((5, "Ann", true, "a.jpg", "Leeds"), (indonetwork.id, indonetwork.name, indonetwork.has_phone, indonetwork.images[0].Url, indonetwork.showroom_address.City));
    }
}
