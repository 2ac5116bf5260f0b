/*
 * Two plain data holders with only auto-implemented properties and no logic: one for an image's
 * identifiers, height and URL, one for a showroom's address and coordinates.
 */
namespace Obsalin
{
    public class AutotraderCoUkUserImages
    {
        public string external_id { get; set; }
        public int height { get; set; }
        public long Id { get; set; }
        public string Url { get; set; }
    }

    public class AutotraderCoUkShowroomAddress
    {

        public string Pincode { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string locality { get; set; }
        public string City { get; set; }

        public string state { get; set; }
        /// <summary>
        /// Coordinates are kept as strings, so numeric use needs parsing first.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
    }
}
