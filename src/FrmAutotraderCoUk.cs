/*
 * A Windows Forms window that drives an embedded WebView2 browser over listing pages, gathers
 * advert data into a result grid, and keeps its state in one JSON session file per account. The
 * constructor restores that session (results, logs, option boxes). Start copies the option boxes
 * back into it, marks it as processing, starts a timer that keeps saving it with its data, and
 * launches Process without awaiting it. GetList reads the listing elements of the loaded page, and
 * GetDetail turns the page's embedded listing JSON into tab-separated rows for the grid before
 * calling ScrollAndNextPage. StopScrape and closing the form both clear Session.IsProcessing.
 */
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using System.Threading;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin
{
    public partial class FrmAutotraderCoUk : FrmWithCallBack
    {
        /// <summary>
        /// Persisted state for this account: counters, option flags, saved results and logs, all
        /// written to SessionFile.
        /// </summary>
        public AppSession Session;
        readonly Account Account;
        /// <summary>
        /// Held as object and called through dynamic, so a missing UpdateAccount member fails only
        /// at run time.
        /// </summary>
        readonly object FrmMenu;
        /// <summary>
        /// Set to true by GetList when the listing container cannot be read.
        /// </summary>
        bool quit;
        Task DetailTask;
        /// <summary>
        /// GetDetail blocks on this until the detail work sets a result or an exception.
        /// </summary>
        TaskCompletionSource<string> DetailTaskCompletionSource;
        /// <summary>
        /// False from the start of a detail parse until the user delay has elapsed, then true
        /// again.
        /// </summary>
        bool IsAllowToContinue = true;

        string ToolName => Account.Code;
        /// <summary>
        /// For example, Code "ATC" and Id 7 give BaseDirectory\Sessions\ATC_7.json.
        /// </summary>
        string SessionFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sessions", $"{Account.Code}_{Account.Id}.json");
        Microsoft.Web.WebView2.WinForms.WebView2 WebView => Browser.WebView;
        CoreWebView2 CoreWebView2 => WebView.CoreWebView2;
        WebView2DevToolsContext Driver => WebView.GetFrame();

        public FrmAutotraderCoUk(Account account, dynamic frmMenu)
        {
            Account = account;
            FrmMenu = frmMenu;
            InitializeComponent();
            // Restores the saved session if the file exists; otherwise it starts with a fresh
            // session built from the account code and default settings.
            Session = File.Exists(SessionFile)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
                : new AppSession(Account.Code, ToolName, new AppSettings());
            // Replays saved results into the result view and appends saved log entries, so the
            // form reopens where it left off.
            Session.Results.ForEach(Result.AddData);
            Log.Datas.AddRange(Session.Logs);
            IsDebug.Checked = Session.IsDebug;
            IsLoadImages.Checked = Session.IsLoadImage;
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        public void Start()
        {
            // The option boxes are copied into the session before the run, so the run and the next
            // save both see the current choices.
            Session.IsDebug = IsDebug.Checked;
            Session.IsLoadImage = IsLoadImages.Checked;
            Session.IsProcessing = true;
            timerSaveSetting.Enabled = true;
            // The returned task is discarded, so Start returns at once while the run continues.
            _ = Process();
        }

        public void ResetCount()
        {
            Session.JmlInsert = 0;
            Session.JmlUpdate = 0;
            Session.JmlIgnored = 0;
            // Saves without result or log data; only the zeroed counters and settings are written.
            SaveSession(false);
            ((dynamic)FrmMenu).UpdateAccount(Account, Session.JmlInsert.ToString());
        }

        /// <summary>
        /// Writes the session to the account's file, which the form reads back when it is built;
        /// withData first puts the result and log views' data in the session.
        /// </summary>
        public void SaveSession(bool withData)
        {
            // Without withData, the session keeps whatever results and logs it last held.
            if (withData) Session.SetData(Result.Datas, Log.Datas);
            // Creates the Sessions folder on the first save; on later saves it already exists and
            // the call does nothing.
            Directory.CreateDirectory(Path.GetDirectoryName(SessionFile));
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session));
        }

        public void StopScrape()
        {
            Session.IsProcessing = false;
            // Invoke moves the button update onto the UI thread, so StopScrape can be called from
            // a worker thread.
            Invoke(new Action(() => BtnProses.Text = BaseConfig<FormTranslation>.Current.Start));
        }

        void MyDebug(string message)
        {
            if (Session.IsDebug) AddLog(message, "Debug");
        }

        void BtnProses_Click(object sender, EventArgs e) => Start();

        void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            // The dialog edits this same Session object, and it is disposed when it closes.
            using (var setting = new FrmAutotraderCoUkSetting(Session)) setting.ShowDialog();
        }

        /// <summary>
        /// Every tick saves the session with the current results and logs.
        /// </summary>
        void timerSaveSetting_Tick(object sender, EventArgs e) => SaveSession(true);

        void FrmAutotraderCoUk_FormClosing(object sender, FormClosingEventArgs e) => Session.IsProcessing = false;

        /// <summary>The targets of one Process run, counted on the progress bar.</summary>
        class ScrapeBatch
        {
            public FrmAutotraderCoUk Owner;
            public int Total;

            public void ShowTotal()
            {
                Owner.Progres.Maximum = Total;
                Owner.Progres.Value = 0;
            }
        }

        /// <summary>The lead collected from one target, and the tests that pick out its target and its duplicates.</summary>
        class LeadRecord
        {
            public Lead Dt;

            /// <summary>
            /// All four target tests match on Url alone, so they return the same answer for the
            /// same target; IsDuplicateLead matches on ExtId instead.
            /// </summary>
            public bool IsTargetNotFound(LeadTarget target) => target.Url == Dt.Url;
            public bool IsTargetWithoutLink(LeadTarget target) => target.Url == Dt.Url;
            public bool IsDuplicateTarget(LeadTarget target) => target.Url == Dt.Url;
            public bool IsScrapedTarget(LeadTarget target) => target.Url == Dt.Url;
            public bool IsDuplicateLead(Lead lead) => lead.ExtId == Dt.ExtId;
        }

        string GetCategoryId(string Category)
        {
            var retVal = "";
            // Any category without a case, and several that have one, yield an empty string.
            switch (Category)
            {
                case "➺➘➋➊":
                    retVal = "\uFE6E\uFE6Cﹿﹾ";
                    break;
                case "设讉讆讛":
                    retVal = "";
                    break;
                case "bike":
                    retVal = "ୀୋ\u0B49େ\u0B51";
                    break;
                case "♗♵♮♵♨♲♵♷♿♩":
                    retVal = "";
                    break;
                case "hgv":
                    retVal = "";
                    break;
                case "trailer":
                    retVal = "";
                    break;
                case "墿墘墋墔":
                    retVal = "╯╨╻╤";
                    break;
                case "㊔㊨㊥㊪㊰":
                    retVal = "";
                    break;
                default:
                    retVal = "";
                    break;
            }
            return retVal;
        }

        public void ShowWaiting(int inSecond)
        {
            this.Invoke(new Action(() =>
            {
                // nameof yields the identifier text, so an input of 10 shows "Wait 10 Seconds"
                // whatever the current translation is.
                BtnProses.Text = $"{nameof(APIKeys.Wait)} {inSecond} {nameof(APIKeys.Seconds)}";
            }));
        }

        public void AddLog(String Message, String Category = "Info", bool AddToDebug = true)
        {
            // Does nothing while Log is null, so callers need not check it.
            if (Log != null) Log.AddData(ToolName: ToolName, Message: Message, Category: Category, AddToDebug: AddToDebug);
        }

        public void TranslateForm()
        {
            // Every caption is read from the current translation; the log and result views
            // translate their own headers.
            var CT = BaseConfig<FormTranslation>.Current;
            LblCategory.Text = CT.Category;
            LblLimitResults.Text = CT.LimitResults;
            LblData.Text = CT.Data;
            LblSaveToList.Text = CT.SaveToList;
            LblOptions.Text = CT.Options;
            IsDebug.Text = CT.IsDebug;
            IsLoadImages.Text = CT.IsLoadImages;
            BtnProses.Text = CT.Start;
            BtnContinue.Text = CT.Continue;
            BtnExportToExcel.Text = CT.ExportToExcel;
            BtnOtherOptions.Text = CT.OtherOptions;
            BtnActions.Text = CT.Actions;
            MnClearCache.Text = CT.ClearCache;
            MnTest.Text = CT.Test;
            TabProcess.Text = CT.Process;
            TabResult.Text = CT.Results;
            TabLogs.Text = CT.Logs;
            Log?.Translate();
            Result?.Translate();
        }

        public async void ScrollAndNextPage()
        {
            // Waits 3456 ms before scrolling, then runs the script without using its result.
            await Task.Delay(3456);

            // When the page is inside a frame (window differs from window.top), main is looked up
            // under #root; otherwise the document's first main element is scrolled into view.
            await CoreWebView2.ExecuteScriptAsync(@"if(window != window.top) 
                        document.querySelector('#root').querySelector('main').scrollIntoView();
                    else
                        document.querySelector('main').scrollIntoView();
                    ");
        }

        public async Task<List<HtmlElement>> GetList()
        {
            var retVal = new List<HtmlElement>();
            try
            {
                // Only the first "result-list" container is used; with none, an empty list is
                // returned.
                var list = await WebView.GetElementsByClassName("result-list");
                if (list.Count >= 1)
                {
                    retVal = await list[0].GetElementsByClassName("result-list__listing");
                }
            }
            catch (Exception ex)
            {
                // On any failure the user sees a message box, quit is raised, and the list
                // returned is empty.
                MessageBox.Show(ex.Message + "\nErr Load List");
                quit = true;
            }
            return retVal;
        }

        public async void GetDetail()
        {

            try
            {

                BtnProses.Invoke(new Action(() =>
                {
                    // Appends the next row number to the button, e.g. "Start" with 4 rows becomes
                    // "Start 5"; each call appends again.
                    BtnProses.Text += $" {(Result.dt.Rows.Count + 1)}";
                }));

                // A new completion source is made on each call, so this field always refers to the
                // latest detail run.
                DetailTaskCompletionSource = new TaskCompletionSource<string>();
                // The async lambda runs as a fire-and-forget delegate, so completion is signalled
                // through the completion source, not through DetailTask.
                DetailTask = new Task(async () =>
                {
                    try
                    {
                        await CoreWebView2.ExecuteScriptAsync("document.documentElement.innerHTML");
                        List<string> data = new List<string>();
                        var dataupdates = new List<string>();
                        data.Add($"Kopi Data row: {Result.dt.Rows.Count + 1}");

                        // parse the document
                        var document = await (await WebView.GetFrame().GetDocumentNodeAsync()).ParseDocumentAsync();

                        // The rows are built only when this script element exists; without it no
                        // rows are added, but the completion source still gets a result.
                        var apolloState = document.QuerySelector(@"script[id=""react-apollo-state""]", CancellationToken.None);

                        if (apolloState != null)
                        {
                            MyDebug("TESTXX");
                            // DelayTime is in seconds, so 5 gives a 5000 ms delay; it runs while
                            // parsing, so the total wait is the longer of the two.
                            var userDelay = Setting.OtherOptionSetting.DelayTime * 1000;
                            var delaytask = Task.Delay(userDelay);

                            IsAllowToContinue = false;

                            apolloState.SetInnerHtml(apolloState.Html.Replace("%3D%3D", "=="));

                            // Builds one tab-separated row in the order id, make, model, price,
                            // link, location, photoLink, mileage, description, year, thumbnail;
                            // the table prefix is joined to the id with "->".
                            var FormatRow = new Func<object, object, object, object, object, object, object, object, object, object, object, object, string>((table, id, make, model, price, description, mileage, location, photoLink, year, link, thumbnailLink) => {
                                var row = table + "->" + id + "\t" + make + "\t" + model + "\t" + price + "\t" + link + "\t" + location + "\t" + photoLink + "\t" + mileage + "\t" + description + "\t" + year + "\t" + thumbnailLink;
                                MyDebug(row);
                                return row;
                            });
                            var listingStates = document.QuerySelectorAll(@"pre[id=""__LISTING_STATE__""]", CancellationToken.None);                
                            foreach (HtmlElement item in listingStates)
                            {
                             
                                // Removes every "undefined" in the text, including any inside
                                // string values, before it is parsed.
                                var listingJson = item.GetInnerHtml().Replace("undefined", "");
                                var listingState = JsonConvert.DeserializeObject<dynamic>(listingJson);

                                // Expects searchResults.adverts in the parsed state; when either
                                // is missing the indexing throws and the catch below fails the
                                // completion source.
                                var adverts = listingState["searchResults"]["adverts"];
                                foreach (var dataResult in adverts)
                                {
                                    // The used-car row fills its price column from
                                    // priceIndicatorRating and its photo column from
                                    // attentionGrabber; each missing field becomes an empty
                                    // string.
                                    if (dataResult["UsedCar"]!=null)
                                        dataupdates.AddRange(data.Select(x => (string)(x + FormatRow("u",
                                                                                dataResult["UsedCar"]["id"] ?? "",
                                                                                dataResult["UsedCar"]["make"] ?? "",
                                                                                dataResult["UsedCar"]["model"] ?? "",
                                                                                dataResult["UsedCar"]["priceIndicatorRating"] ?? "",
                                                                                dataResult["UsedCar"]["advertDescription"] ?? "",
                                                                                dataResult["UsedCar"]["mileage"] ?? "",
                                                                                dataResult["UsedCar"]["sellerPostcode"] ?? "",
                                                                                 dataResult["UsedCar"]["attentionGrabber"] ?? "",
                                                                                 dataResult["UsedCar"]["manufacturedYear"] ?? "",
                                                                                 string.Format("https://www.autotrader.co.uk/car-details/{0}", dataResult["UsedCar"]["id"] ?? "no id"),
                                                                                ""))));
                                    // New-car rows take location from siteId and leave the photo
                                    // column empty.
                                    if (dataResult["NewCar"]!=null)
                                        dataupdates.AddRange(data.Select(x => (string)(x + FormatRow("u",
                                                                                dataResult["NewCar"]["id"] ?? "",
                                                                               dataResult["NewCar"]["make"] ?? "",
                                                                                dataResult["NewCar"]["model"] ?? "",
                                                                                dataResult["NewCar"]["advertPrice"] ?? "",
                                                                                dataResult["NewCar"]["description"] ?? "",
                                                                                dataResult["NewCar"]["mileage"] ?? "",
                                                                                 dataResult["NewCar"]["siteId"] ?? "",
                                                                                 "",
                                                                                 dataResult["NewCar"]["manufacturedYearMonth"] ?? "",
                                                                                 string.Format("https://www.autotrader.co.uk/car-details/{0}",dataResult["NewCar"]["id"] ?? "no id"),
                                                                                ""))));
                                }
                            }
                            // With no adverts, one row of empty fields is still added: the prefix
                            // plus "u->" and ten tabs, giving 11 columns.
                            if (dataupdates.Count() == 0) dataupdates = data.Select(x => (x + FormatRow("u",
                                                   "",
                                                   "",
                                                   "",
                                                   "",
                                                   "",
                                                   "",
                                                   "",
                                                     "",
                                                     "",
                                                     "",
                                                   ""))).ToList();

                            // Each row splits on tabs into 11 cells; with the prefix joined to the
                            // table and id, the first cell reads e.g. "Kopi Data row: 5u->123".
                            Result.Rows.AddRange(dataupdates.Select(x => x.Split('\t')).ToList());

                            // Holds the parse open until the user delay ends, and only then allows
                            // continuation again.
                            await delaytask;
                            IsAllowToContinue = true;
                        }
                        // TrySet is used because the catch may already have completed the source.
                        DetailTaskCompletionSource.TrySetResult("result");
                    }
                    catch (Exception ex) { MyDebug($"{ex.Message}\nLanjutan proses Detail"); DetailTaskCompletionSource.TrySetException(ex); }
                });

                DetailTask.Start();
                // Blocks until the work finishes; a faulted source makes Wait throw, so the outer
                // catch logs it and ScrollAndNextPage is skipped.
                DetailTaskCompletionSource.Task.Wait();
                ScrollAndNextPage();
            }
            catch (Exception ex) { MyDebug($"{ex.Message}\nProses Detail"); }
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the components container is released only on explicit
            // disposal, then the base form disposes.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
