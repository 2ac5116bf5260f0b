/*
 * Plain mutable record of user profile values, where each public property reads and writes its own
 * private field directly with no validation, defaults or change tracking, so every value stays at
 * its type default (null, false or zero) until set.
 */
namespace Obsalin
{
    public class AutotraderCoUkUserData
    {
        public string about
        {
            get => this._about;
            set => this._about = value;
        }
        public bool anonymous
        {
            get => this._anonymous;
            set => this._anonymous = value;
        }
        public bool has_phone
        {
            get => this._hasPhone;
            set => this._hasPhone = value;
        }
        /// <summary>
        /// Defaults to zero when never set, so a zero here cannot be told apart from an id that was
        /// never assigned.
        /// </summary>
        public int id
        {
            get => this._id;
            set => this._id = value;
        }
        /// <summary>
        /// Arrays are reference types, so the getter hands back the stored array and callers who
        /// change its elements change this object's state; it is null until assigned.
        /// </summary>
        public AutotraderCoUkUserImages[] images
        {
            get => this._images;
            set => this._images = value;
        }
        public bool is_banned
        {
            get => this._isBanned;
            set => this._isBanned = value;
        }
        public bool is_business
        {
            get => this._isBusiness;
            set => this._isBusiness = value;
        }
        public bool is_phone_visible
        {
            get => this._isPhoneVisible;
            set => this._isPhoneVisible = value;
        }
        public string lang
        {
            get => this._lang;
            set => this._lang = value;
        }
        /// <summary>
        /// Typed as object, so any value is accepted and callers must check its runtime type before
        /// using it.
        /// </summary>
        public object locations
        {
            get => this._locations;
            set => this._locations = value;
        }
        public string name
        {
            get => this._name;
            set => this._name = value;
        }
        public bool name_provided
        {
            get => this._nameProvided;
            set => this._nameProvided = value;
        }
        public string phone
        {
            get => this._phone;
            set => this._phone = value;
        }
        /// <summary>
        /// Null until assigned, so callers must check it before reading its members.
        /// </summary>
        public AutotraderCoUkShowroomAddress showroom_address
        {
            get => this._showroomAddress;
            set => this._showroomAddress = value;
        }
        public string verification_status
        {
            get => this._verificationStatus;
            set => this._verificationStatus = value;
        }
        /// <summary>
        /// These backing fields hold all the state, and nothing here keeps flags such as has_phone
        /// or is_phone_visible consistent with phone.
        /// </summary>
        private string _about;
        private bool _anonymous;
        private bool _hasPhone;
        private int _id;
        private AutotraderCoUkUserImages[] _images;
        private bool _isBanned;
        private bool _isBusiness;
        private bool _isPhoneVisible;
        private string _lang;
        private object _locations;
        private string _name;
        private bool _nameProvided;
        private string _phone;
        private AutotraderCoUkShowroomAddress _showroomAddress;
        private string _verificationStatus;
    }
}
