/*
 * Holds settings as auto-properties whose initializers supply the defaults: empty strings, no
 * restriction to entries that have a phone, and every Min/Max interval pair at 2 and 5.
 */
using Obsalin.Shared.Base.Serenity;

namespace Obsalin
{
    public class AppSettings
    {
        public string PhoneFormat { get; set; } = "";

        public string FilterPhoneInitial { get; set; } = "";

        public string Username { get; set; } = "";

        public string Password { get; set; } = "";

        public bool IsSaveOnlyHasPhone { get; set; } = false;

        /// <summary>
        /// Nothing here checks that a Min stays at or below its Max.
        /// </summary>
        public int IntervalListMin { get; set; } = 2;
        public int IntervalListMax { get; set; } = 5;

        public int IntervalNextPageMin { get; set; } = 2;
        public int IntervalNextPageMax { get; set; } = 5;

        public int IntervalDetailMin { get; set; } = 2;
        public int IntervalDetailMax { get; set; } = 5;

        public string FilterUrls { get; set; } = "";
    }
}
