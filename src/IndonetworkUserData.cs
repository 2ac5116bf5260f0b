using Newtonsoft.Json;

namespace Obsalin
{
    public class IndonetworkUserData
    {
        //
        // Ringkasan:
        //     Gets or sets the about.
        //
        // Nilai Pengembalian:
        //     The about.
        [JsonProperty("about")]
        public string about { get; set; }

        //
        // Ringkasan:
        //     Gets or sets a value indicating whether this instance is anonymous.
        //
        // Nilai Pengembalian:
        //     true if this instance is anonymous; otherwise, false.
        [JsonProperty("anonymous")]
        public bool anonymous { get; set; }

        //
        // Ringkasan:
        //     Gets or sets a value indicating whether this instance has phone.
        //
        // Nilai Pengembalian:
        //     true if this instance has phone; otherwise, false.
        [JsonProperty("has_phone")]
        public bool has_phone { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the identifier.
        //
        // Nilai Pengembalian:
        //     The identifier.
        [JsonProperty("id")]
        public int id { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the images.
        //
        // Nilai Pengembalian:
        //     The images.
        [JsonProperty("images")]
        public AutotraderCoUkUserImages[] images { get; set; }

        //
        // Ringkasan:
        //     Gets or sets a value indicating whether this instance is banned.
        //
        // Nilai Pengembalian:
        //     true if this instance is banned; otherwise, false.
        [JsonProperty("is_banned")]
        public bool is_banned { get; set; }

        //
        // Ringkasan:
        //     Gets or sets a value indicating whether this instance is business.
        //
        // Nilai Pengembalian:
        //     true if this instance is business; otherwise, false.
        [JsonProperty("is_business")]
        public bool is_business { get; set; }

        //
        // Ringkasan:
        //     Gets or sets a value indicating whether phone is visible.
        //
        // Nilai Pengembalian:
        //     true if phone is visible; otherwise, false.
        [JsonProperty("is_phone_visible")]
        public bool is_phone_visible { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the language.
        //
        // Nilai Pengembalian:
        //     The language.
        [JsonProperty("lang")]
        public string lang { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the locations.
        //
        // Nilai Pengembalian:
        //     The locations.
        [JsonProperty("locations")]
        public object locations { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the name.
        //
        // Nilai Pengembalian:
        //     The name.
        [JsonProperty("name")]
        public string name { get; set; }

        //
        // Ringkasan:
        //     Gets or sets a value indicating whether [name provided].
        //
        // Nilai Pengembalian:
        //     true if [name provided]; otherwise, false.
        [JsonProperty("name_provided")]
        public bool name_provided { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the phone.
        //
        // Nilai Pengembalian:
        //     The phone.
        [JsonProperty("phone")]
        public string phone { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the showroom address.
        //
        // Nilai Pengembalian:
        //     The showroom address.
        [JsonProperty("showroom_address")]
        public AutotraderCoUkShowroomAddress showroom_address { get; set; }

        //
        // Ringkasan:
        //     Gets or sets the verification status.
        //
        // Nilai Pengembalian:
        //     The verification status.
        [JsonProperty("verification_status")]
        public string verification_status { get; set; }
    }
}
