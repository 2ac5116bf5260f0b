using Newtonsoft.Json;

namespace Obsalin
{
    public class IndonetworkUser
    {
        //
        // Ringkasan:
        //     Gets or sets the data.
        //
        // Nilai Pengembalian:
        //     The data.
        [JsonProperty("data")]
        public IndonetworkUserData data { get; set; }
    }
}
