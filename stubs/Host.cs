/*
 * Stand-in for the host program's shared library (not available here): the plug-in interface, the
 * account, lead, target and log models, translations, config and the helpers the plug-in calls.
 * Small working replacements with the members the plug-in uses and nothing more.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public interface IPlugin2
    {
        string Name();
        FrmTemplate PluginForm();
        Task Start();
        void Stop();
        void ResetCount();
    }

    public class Account
    {
        public string Code { get; set; }
        public int Id { get; set; }
    }

    public class LeadTarget
    {
        public string Url { get; set; }
        public string Name { get; set; }
    }

    public class Lead
    {
        public string Url { get; set; }
        public string Name { get; set; }
        public string ExtId { get; set; }
        public string Website { get; set; }
        public string Country { get; set; }
        public string Photo { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Rating { get; set; }
        public string Reviews { get; set; }
        public string Address { get; set; }
        public string Postal { get; set; }
        public string OpenHours { get; set; }
        public string Search { get; set; }
        public string Category { get; set; }
        public int Progres { get; set; }
    }

    public class Log
    {
        public DateTime Time { get; set; }
        public string ToolName { get; set; }
        public string Message { get; set; }
        public string Category { get; set; }
    }

    /// <summary>A config read from "{type name}.json" beside the program, or the type's defaults.</summary>
    public static class BaseConfig<T> where T : new()
    {
        static T current;
        public static T Current => current != null ? current : (current = Load());

        static T Load()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(T).Name + ".json");
            return File.Exists(file) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file)) : new T();
        }
    }

    public class FormTranslation
    {
        public string Category { get; set; } = "Category";
        public string LimitResults { get; set; } = "Limit results";
        public string Data { get; set; } = "Data";
        public string SaveToList { get; set; } = "Save to list";
        public string Options { get; set; } = "Options";
        public string IsDebug { get; set; } = "Debug";
        public string IsLoadImages { get; set; } = "Load images";
        public string Start { get; set; } = "Start";
        public string Continue { get; set; } = "Continue";
        public string ExportToExcel { get; set; } = "Export to Excel";
        public string OtherOptions { get; set; } = "Other options";
        public string Actions { get; set; } = "Actions";
        public string ClearCache { get; set; } = "Clear cache";
        public string Test { get; set; } = "Test";
        public string Process { get; set; } = "Process";
        public string Results { get; set; } = "Results";
        public string Logs { get; set; } = "Logs";
        public string Filters { get; set; } = "Filters";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads with a phone";
        public string Interval { get; set; } = "Interval";
        public string GetDetail { get; set; } = "Get detail";
        public string NextPage { get; set; } = "Next page";
        public string Seconds { get; set; } = "seconds";
        public string FilterBlockedUrls { get; set; } = "Blocked URLs";
        public string ResetDefault { get; set; } = "Reset to default";
        public string PhoneInitial { get; set; } = "phone initial";
        public string DetailDataNotFound { get; set; } = "Detail data not found";
        public string LinkToUserNotFound { get; set; } = "Link to user not found";
        public string DuplicateData { get; set; } = "Duplicate data";
        public string Completed { get; set; } = "Completed";
    }

    public class OtherOptionSetting
    {
        public int DelayTime { get; set; } = 1;
    }

    public static class Setting
    {
        public static OtherOptionSetting OtherOptionSetting => BaseConfig<OtherOptionSetting>.Current;
    }

    public static class App
    {
        public static readonly List<System.Windows.Forms.Form> TranslateForms = new List<System.Windows.Forms.Form>();

        public static void Debug(string message, string category) => Trace.WriteLine(message, category);
    }

    public static class APIKeys
    {
        public const string Wait = nameof(Wait), Seconds = nameof(Seconds);
    }

    public static class StringHelper
    {
        /// <summary>The text between the first <paramref name="start"/> and the next <paramref name="end"/>, or "".</summary>
        public static string GetBetween(this string value, string start, string end)
        {
            int from = value.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) return "";
            from += start.Length;
            int to = value.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : value.Substring(from, to - from);
        }

        /// <summary>
        /// Puts the number in the format's country code (the digits of the format), or local with a leading 0
        /// where the format has none; "" when a filter of comma-separated initials is given and none starts the number.
        /// </summary>
        public static string FormatPhone(string phone, string format, string filterInitial)
        {
            string code = new string((format ?? "").Where(char.IsDigit).ToArray());
            string number = new string(phone.Where(char.IsDigit).ToArray());
            if (code.Length > 0 && number.StartsWith(code)) number = number.Substring(code.Length);
            number = number.TrimStart('0');
            if (!string.IsNullOrEmpty(filterInitial) && !filterInitial.Split(',').Any(i => number.StartsWith(i.Trim()))) return "";
            return code.Length > 0 ? "+" + code + number : "0" + number;
        }
    }

    public static class StringEx
    {
        public static string SplitLast(string value, string separator, bool removeEmptyEntries)
        {
            var options = removeEmptyEntries ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
            return value.Split(new[] { separator }, options).LastOrDefault() ?? "";
        }
    }

    public class RandomGenerator
    {
        static readonly Random random = new Random();

        /// <summary>A whole number from min to max, both included.</summary>
        public int RandomNumber(int min, int max)
        {
            lock (random) return random.Next(min, max + 1);
        }
    }

    /// <summary>Element look-ups that give null or no elements instead of an error; silent keeps the error out of the debug output.</summary>
    public static class WebView2Helper
    {
        public static Task<HtmlElement> FindElementSafe(WebView2DevToolsContext driver, string selector, bool silent)
            => Safe(() => driver.QuerySelectorAsync(selector), silent, null);

        public static Task<HtmlElement[]> FindElementsSafe(WebView2DevToolsContext driver, string selector, bool silent)
            => Safe(() => driver.QuerySelectorAllAsync(selector), silent, new HtmlElement[0]);

        public static Task<HtmlElement> WaitElementSafe(WebView2DevToolsContext driver, string selector, bool silent, int timeout)
            => Safe(() => Wait(() => driver.QuerySelectorAsync(selector), e => e != null, timeout), silent, null);

        public static Task<HtmlElement[]> WaitElementsSafe(WebView2DevToolsContext driver, string selector, bool silent, int timeout)
            => Safe(() => Wait(() => driver.QuerySelectorAllAsync(selector), e => e.Length > 0, timeout), silent, new HtmlElement[0]);

        static async Task<T> Wait<T>(Func<Task<T>> query, Func<T, bool> found, int timeout)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            T result;
            while (!found(result = await query()) && DateTime.Now < end) await Task.Delay(100);
            return result;
        }

        static async Task<T> Safe<T>(Func<Task<T>> query, bool silent, T fallback)
        {
            try { return await query(); }
            catch (Exception ex)
            {
                if (!silent) App.Debug(ex.Message, nameof(WebView2Helper));
                return fallback;
            }
        }
    }
}
