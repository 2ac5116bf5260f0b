/*
 * Holds the same settings as properties over explicit private fields, and the constructor assigns
 * every one of them before any caller reads it. The phone format and phone filter defaults come
 * from Module1.SERT calls rather than literals. The credentials and the URL filter start empty,
 * and each interval pair starts at 1 and 5. The accessors store and return values unchanged, so a
 * null or a Min above its Max is kept as given.
 */
namespace Obsalin
{
    public class AppSettings
    {
        public string PhoneFormat
        {
            get => this._phoneFormat;
            set => this._phoneFormat = value;
        }
        private string _phoneFormat;
        public string FilterPhoneInitial
        {
            get => this._filterPhoneInitial;
            set => this._filterPhoneInitial = value;
        }
        public string Username
        {
            get => this._username;
            set => this._username = value;
        }
        public string Password
        {
            get => this._password;
            set => this._password = value;
        }
        public bool IsSaveOnlyHasPhone
        {
            get => this._isSaveOnlyHasPhone;
            set => this._isSaveOnlyHasPhone = value;
        }
        public int IntervalListMin
        {
            get => this._intervalListMin;
            set => this._intervalListMin = value;
        }
        public int IntervalListMax
        {
            get => this._intervalListMax;
            set => this._intervalListMax = value;
        }
        public int IntervalNextPageMin
        {
            get => this._intervalNextPageMin;
            set => this._intervalNextPageMin = value;
        }
        public int IntervalNextPageMax
        {
            get => this._intervalNextPageMax;
            set => this._intervalNextPageMax = value;
        }
        public int IntervalDetailMin
        {
            get => this._intervalDetailMin;
            set => this._intervalDetailMin = value;
        }
        public int IntervalDetailMax
        {
            get => this._intervalDetailMax;
            set => this._intervalDetailMax = value;
        }
        public string FilterUrls
        {
            get => this._filterUrls;
            set => this._filterUrls = value;
        }
        /// <summary>
        /// The fields have no initializers, so without this constructor every string would start
        /// null rather than empty.
        /// </summary>
        public AppSettings()
        {
            this.Username = "";
            this.Password = "";
            // These two defaults are whatever Module1.SERT returns for an empty string and the
            // given integer, and that result is not checked here.
            this.PhoneFormat = Module1.SERT("", 1321261974);
            this.FilterPhoneInitial = Module1.SERT("", 951543074);
            this.IsSaveOnlyHasPhone = false;
            // Each Min is set before its Max, but the setters are independent, so the order has no
            // effect.
            this.IntervalListMin = 1;
            this.IntervalListMax = 5;
            this.IntervalNextPageMin = 1;
            this.IntervalNextPageMax = 5;
            this.IntervalDetailMin = 1;
            this.IntervalDetailMax = 5;
            this.FilterUrls = "";
        }
        private string _filterPhoneInitial;
        private string _username;
        private string _password;
        private bool _isSaveOnlyHasPhone;
        private int _intervalListMin;
        private int _intervalListMax;
        private int _intervalNextPageMin;
        private int _intervalNextPageMax;
        private int _intervalDetailMin;
        private int _intervalDetailMax;
        private string _filterUrls;
    }
}
