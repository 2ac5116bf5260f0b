/*
 * Goes through the session's queued targets one at a time in the embedded browser, reads a lead
 * from each page and adds every new, complete lead to the results view. For each target it opens
 * the detail page and drops the target when the page shows a not-found element, has no seller link
 * or matches a lead already in the results. Otherwise it gathers phones, map coordinates, rating
 * and reviews, follows the link for the address and opening hours, and formats the phones. Only
 * then does it remove the target, add the lead, save the session and report the count to the host
 * menu. Session.IsProcessing is checked between steps so a stop ends the run early, and stage
 * records the last step reached for the error log.
 */
using AngleSharp;
using AngleSharp.Html.Parser;
using Mapster;
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using static System.Net.WebRequestMethods;

namespace Obsalin
{
    public partial class FrmAutotraderCoUk : FrmWithCallBack
    {
        public async override Task Process()
        {
            // Step marker read only by the catch block. Its values are not strictly in order: 17
            // (rating) is set before 15 and 16 (phone formatting), so a logged stage names a step,
            // not a position.
            int stage = 0;
            Session.LastProcess = "";
            // Holds the most recent detail URL so the browser can be sent back to it after the
            // loop; with no targets it stays empty and no navigation happens.
            string lastUrl = "";
            try
            {
                ScrapeBatch batch = new ScrapeBatch();
                batch.Owner = this;
                stage = 1;
                int index = 0;
                // Total is taken before any target is removed, so the "index of total" log keeps
                // the starting count even as the queue shrinks.
                batch.Total = Session.Targets.Count;
                Invoke(new Action(batch.ShowTotal));
                stage = 2;
                // The loop walks a copy because each branch below calls RemoveAll on
                // Session.Targets, and changing a list inside a foreach over that same list would
                // throw.
                List<LeadTarget> targets = Session.Targets.ToList();

                foreach (LeadTarget item in targets)
                {
                    // A fresh record per target; its predicates (IsTargetNotFound, IsDuplicateLead
                    // and the others) are handed to RemoveAll and Where and match against this
                    // record's Dt.
                    LeadRecord record = new LeadRecord();
                    // Checked before navigating, so a stop takes effect before the next page is
                    // opened.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }

                    stage = 3;
                    // Mapster copies the target's matching properties, such as Url and Name, into
                    // a new Lead that the steps below fill in.
                    record.Dt = item.Adapt<Lead>();
                    index++;
                    lastUrl = record.Dt.Url;
                    AddLog(string.Format("ǒƙǔƉƁǒƘǔƆǒƛǔƀƉƓƉǒƚǔ", BaseConfig<FormTranslation>.Current.GetDetail, index, batch.Total, record.Dt.Name), "ﱰﱗﱟﱖ", true);
                    // Waits up to 30000 ms for the page, then another 500 ms before the element
                    // look-ups.
                    await Browser.NavigateAndWaitAsync(record.Dt.Url, 30000);
                    await Task.Delay(500);
                    // Checked again because a stop may have come during the page load.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }

                    stage = 4;
                    // The helper gives null instead of throwing when nothing matches, so a
                    // non-null result means this is a not-found page and no lead is made.
                    var notFoundElement = await WebView2Helper.FindElementSafe(Driver, "273711057362", true);
                    if (notFoundElement != null)
                    {
                        AddLog(string.Format("", stage, record.Dt.Url, BaseConfig<FormTranslation>.Current.DetailDataNotFound), "⺍⺻⺨⺴", true);
                        // Dropped targets are not queued again; only the wait at the end of the
                        // loop still runs for them.
                        Session.Targets.RemoveAll(record.IsTargetNotFound);
                    }
                    else
                    {
                        stage = 5;
                        string link = "";
                        var linkElement = await WebView2Helper.FindElementSafe(Driver, "52797387587879", true);
                        if (linkElement != null)
                        {
                            link = await linkElement.EvaluateFunctionAsync<string>("", linkElement);
                            // The name shown on the page replaces the name copied from the target.
                            record.Dt.Name = await linkElement.GetInnerTextAsync();
                        }

                        stage = 6;
                        // Without a link no ExtId can be taken and the address page cannot be
                        // reached, so the target is dropped.
                        if (string.IsNullOrEmpty(link))
                        {
                            AddLog(string.Format("", stage, record.Dt.Url, BaseConfig<FormTranslation>.Current.LinkToUserNotFound), "", true);
                            Session.Targets.RemoveAll(record.IsTargetWithoutLink);
                        }
                        else
                        {
                            var websiteElement = await WebView2Helper.FindElementSafe(Driver, "59884878878887908", true);
                            if (websiteElement != null)
                            {
                                record.Dt.Website = await websiteElement.EvaluateFunctionAsync<string>("", websiteElement);
                            }

                            stage = 9;
                            // Country is always set empty here.
                            record.Dt.Country = "";
                            stage = 10;
                            var photoElement = await WebView2Helper.FindElementSafe(Driver, "", true);
                            if (photoElement != null)
                            {
                                record.Dt.Photo = await photoElement.EvaluateFunctionAsync<string>("", photoElement);
                            }

                            stage = 12;
                            // SplitLast (in Host) returns the text after the last separator, or
                            // the whole link when the separator is absent; the number taken from
                            // it becomes ExtId.
                            record.Dt.ExtId = global::Extensions.ExtractNumber(StringEx.SplitLast(link, "䢡", false));
                            // The duplicate check runs against leads already in the results before
                            // any phone, map or address work, so a duplicate costs no further page
                            // loads.
                            Lead duplicate = Result.Datas.Where(record.IsDuplicateLead).FirstOrDefault();
                            if (duplicate != null)
                            {
                                AddLog(string.Format("", stage, record.Dt.Url, BaseConfig<FormTranslation>.Current.DuplicateData), "퓄퓣퓫퓢", true);
                                Session.Targets.RemoveAll(record.IsDuplicateTarget);
                            }
                            else
                            {
                                stage = 13;
                                var phoneElements = await WebView2Helper.FindElementsSafe(Driver, "8385878484", true);
                                // Only the first two phone elements are read: the first fills
                                // Phone and the second Phone2; any others are ignored.
                                if (phoneElements.Length > 0)
                                {
                                    record.Dt.Phone = await phoneElements[0].EvaluateFunctionAsync<string>("", phoneElements[0]);
                                    record.Dt.Phone = global::Extensions.ReplaceByEmpty(record.Dt.Phone, "뗵뗤뗭떻");
                                    if (phoneElements.Length > 1)
                                    {
                                        record.Dt.Phone2 = await phoneElements[1].EvaluateFunctionAsync<string>("", phoneElements[1]);
                                        record.Dt.Phone2 = global::Extensions.ReplaceByEmpty(record.Dt.Phone2, "菥菴菽莫");
                                    }
                                }

                                stage = 14;
                                // The map only appears after its button is clicked: it is scrolled
                                // into view, clicked, given 1 s, and then the map element is
                                // waited for up to 30 s.
                                var mapButton = await WebView2Helper.FindElementSafe(Driver, "4297488278287", true);
                                if (mapButton != null)
                                {
                                    await mapButton.ScrollIntoViewIfNeededAsync(null);
                                    await mapButton.EvaluateFunctionAsync("");
                                    await Task.Delay(1000);
                                    var mapElement = await WebView2Helper.WaitElementSafe(Driver, "87477228577887908", true, 30000);
                                    if (mapElement != null)
                                    {
                                        string mapScript = await mapElement.EvaluateFunctionAsync<string>("", mapElement);
                                        if (!string.IsNullOrEmpty(mapScript))
                                        {
                                            string[] coordinates = global::Extensions.Split(StringHelper.GetBetween(mapScript, "脘腔", "쯒"), "⦧", StringSplitOptions.None);
                                            // When the split gives a single piece, FirstOrDefault
                                            // and LastOrDefault return the same element, so
                                            // Latitude and Longitude both get that value.
                                            if (coordinates.Length > 0)
                                            {
                                                record.Dt.Latitude = coordinates.FirstOrDefault();
                                                record.Dt.Longitude = coordinates.LastOrDefault();
                                            }
                                        }
                                    }
                                }

                                stage = 17;
                                var ratingElement = await WebView2Helper.FindElementSafe(Driver, "์์ฐฆ\u0E00ทชฌญ์์ฐฆ\u0E00ทชฌญุ\u0E00ฌญทขชญฐ๋ร\u0E00ฏขฐฐ๏ไณ๎ฐทขฑ๎ฑขทชญคไ๊\u0E3E์ฐณขญุ\u0E00ฌญทขชญฐ๋ร\u0E00ฏขฐฐ๏ไฑขทชญค\u0E3C\u0E3Cฑขทชญคไ๊\u0E3E", true);
                                if (ratingElement != null)
                                {
                                    record.Dt.Rating = await ratingElement.GetTextContentAsync();
                                }

                                var reviewsElement = await WebView2Helper.FindElementSafe(Driver, "9298486276878", true);
                                if (reviewsElement != null)
                                {
                                    record.Dt.Reviews = await reviewsElement.GetTextContentAsync();
                                    record.Dt.Reviews = global::Extensions.ExtractNumber(record.Dt.Reviews);
                                }

                                // A 3 s pause before leaving the detail page for the seller link.
                                await Task.Delay(3000);
                                if (!string.IsNullOrEmpty(link))
                                {
                                    // From here the browser is on the seller page, so address and
                                    // hours come from it, not from the detail page.
                                    await Browser.NavigateAndWaitAsync(link, 30000);
                                    var addressElement = await WebView2Helper.WaitElementSafe(Driver, "ặặỰẫểỻỷỶỬỹựỶừẰỬỽỠỬẰằẴếộỼỼỪỽừừếằễặỾỷỴỴỷữựỶỿẵừựỺỴựỶỿẢẢửỴ", true, 30000);
                                    if (addressElement != null)
                                    {
                                        record.Dt.Address = await addressElement.GetOuterTextAsync();
                                        if (!string.IsNullOrEmpty(record.Dt.Address))
                                        {
                                            // Postal is the last piece of the address after the
                                            // separator, and that piece is then removed from
                                            // Address so it is not kept twice.
                                            record.Dt.Postal = StringEx.SplitLast(record.Dt.Address, "⦗", false);
                                            record.Dt.Address = global::Extensions.ReplaceByEmpty(record.Dt.Address.Replace("̺", "掝"), record.Dt.Postal);
                                        }
                                    }

                                    var hourElements = await WebView2Helper.WaitElementsSafe(Driver, "", true, 30000);
                                    if (hourElements.Length > 0)
                                    {
                                        // line counts from 1 so the separator goes only between
                                        // entries: with three hour elements it is added after the
                                        // first and second but not after the third. OpenHours
                                        // starts null, and null + string in C# yields the string.
                                        int line = 1;
                                        foreach (var hourElement in hourElements)
                                        {
                                            string hourText = await hourElement.GetOuterTextAsync();
                                            record.Dt.OpenHours = record.Dt.OpenHours + hourText.Replace("缧", "\uD7AE");
                                            if (line < hourElements.Length)
                                            {
                                                record.Dt.OpenHours = record.Dt.OpenHours + "鮛鮗";
                                            }
                                            line++;
                                        }
                                    }
                                }

                                stage = 15;
                                record.Dt.Search = Session.SearchKeyword;
                                record.Dt.Category = Session.Category;
                                if (!string.IsNullOrEmpty(record.Dt.Phone))
                                {
                                    record.Dt.Phone = global::Extensions.ReplaceByEmpty(record.Dt.Phone, "뭉", "\uDFD5", "ꖿ", "\u008F", "\uEDEF", "븮");
                                    // The code part of the configured phone format is put into a
                                    // regex pattern, and matches are replaced in the cleaned
                                    // number before formatting.
                                    string phoneCode = StringHelper.GetBetween(Session.Cfg.PhoneFormat, "຺", "ꊵ");
                                    string phonePattern = "貵" + phoneCode;
                                    record.Dt.Phone = Regex.Replace(record.Dt.Phone, phonePattern, "뻎");
                                }

                                if (!string.IsNullOrEmpty(record.Dt.Phone2))
                                {
                                    record.Dt.Phone2 = global::Extensions.ReplaceByEmpty(record.Dt.Phone2, "낷", "䯦", "到", "賱", "欱", "\uE5C0");
                                    string phoneCode2 = StringHelper.GetBetween(Session.Cfg.PhoneFormat, "썦", "膹");
                                    string phonePattern2 = "쟼" + phoneCode2;
                                    record.Dt.Phone2 = Regex.Replace(record.Dt.Phone2, phonePattern2, "屘");
                                }

                                stage = 16;
                                if (!string.IsNullOrEmpty(record.Dt.Phone))
                                {
                                    // Formatting runs only on non-empty numbers and uses the same
                                    // format and initial filter for both phones, so the comparison
                                    // below sees both in the same shape.
                                    record.Dt.Phone = StringHelper.FormatPhone(record.Dt.Phone, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);
                                }
                                if (!string.IsNullOrEmpty(record.Dt.Phone2))
                                {
                                    record.Dt.Phone2 = StringHelper.FormatPhone(record.Dt.Phone2, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);
                                }
                                // Two spellings of one number become equal after formatting, so
                                // the second copy is cleared.
                                if (record.Dt.Phone == record.Dt.Phone2)
                                {
                                    record.Dt.Phone2 = null;
                                }

                                stage = 19;
                                // The target leaves the queue only here, after the lead is
                                // complete; a stop or exception earlier leaves it in
                                // Session.Targets.
                                Session.Targets.RemoveAll(record.IsScrapedTarget);
                                Result.AddData(record.Dt);
                                Session.LastUpdate = DateTime.Now;
                                // The session is saved after every lead, so leads already added
                                // are kept even if a later target throws. The dynamic call is
                                // bound at run time: it reaches the host menu's UpdateAccount (as
                                // in the example menu, which shows the account code and count),
                                // and a form without that method throws a binder exception, which
                                // the catch block logs.
                                SaveSession(false);
                                ((dynamic)FrmMenu).UpdateAccount(Account, Result.Datas.Count.ToString());
                                stage = 20;
                                // The progress bar is changed through Invoke; ProgressBar.Value
                                // rejects values above Maximum, so the bar's maximum must allow
                                // one step per lead.
                                Invoke(new Action(() =>
                                {
                                    Progres.Value = Progres.Value + 1;
                                }));
                                stage = 21;
                                if (Session.IsDebug)
                                {
                                    // In debug mode the whole lead is logged as JSON.
                                    AddLog(JsonConvert.SerializeObject(record.Dt), "薛薼薴薽", true);
                                }
                                if (!Session.IsProcessing)
                                {
                                    return;
                                }
                            }
                        }
                    }

                    stage = 22;
                    // Outside the branches above, so this wait follows every target, dropped or
                    // not, including the last. The drawn number of seconds is multiplied by 1000
                    // for Task.Delay, e.g. min 5 and max 10 give a pause of 5 to 10 s.
                    int waitSeconds = new RandomGenerator().RandomNumber(Session.Cfg.IntervalDetailMin, Session.Cfg.IntervalDetailMax);
                    ShowWaiting(waitSeconds);
                    await Task.Delay(waitSeconds * 1000);
                }

                stage = 23;
                StopScrape();
                // The timer is switched off and LastProcess cleared only once every target has
                // been handled; the session is saved once more with the final time.
                timerSaveSetting.Enabled = false;
                Session.LastProcess = "";
                Session.LastUpdate = DateTime.Now;
                SaveSession(false);
                stage = 24;
                // Up to 10000 / 100 = 100 checks, 100 ms apart (about 10 s), until no result has
                // Progres below 2; after the last check the method goes on regardless.
                int waitLimit = 10000;
                for (int i = 0; i < waitLimit / 100; i++)
                {
                    if (Result.Datas.Where((Lead x) => x.Progres < 2).Count() == 0)
                    {
                        break;
                    }
                    await Task.Delay(100);
                }

                stage = 25;
                // Returns the browser to the last detail page without waiting for it to load.
                if (!string.IsNullOrEmpty(lastUrl))
                {
                    Browser.WebView.CoreWebView2.Navigate(lastUrl);
                }
                string message = BaseConfig<FormTranslation>.Current.Completed.Replace("", ToolName);
                AddLog(message, "玎玩玡玨", true);
                ShowSuccessDialog(message, true);
            }
            catch (Exception ex)
            {
                // Logs the stage reached with the exception message, then stops, switches the
                // timer off and saves. LastProcess is not cleared here, and the target in progress
                // stays queued.
                AddLog(string.Format("eny", stage, ex.Message), "\uF2DC\uF2EB\uF2EB\uF2F6\uF2EB", true);
                StopScrape();
                timerSaveSetting.Enabled = false;
                SaveSession(false);
            }
        }
    }
}
