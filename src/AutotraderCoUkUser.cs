/*
 * Wraps a single user data record in a read-write property.
 */
namespace Obsalin
{
    public class AutotraderCoUkUser
    {
        public AutotraderCoUkUserData data
        {
            get => this._data;
            set => this._data = value;
        }
        private AutotraderCoUkUserData _data;
    }
}
