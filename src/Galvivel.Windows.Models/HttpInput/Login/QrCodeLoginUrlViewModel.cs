/*
 * Request and response shapes for fetching a QR-code login URL.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.Models.HttpInput.Login
{
    public class QrCodeLoginUrlInput
    {
        public string appName { get; set; }
        /// <summary>
        /// Sent as 1 unless the caller sets another value.
        /// </summary>
        public int clientType { get; set; } = 1;
    }
    public class QrCodeLoginUrlViewModel
    {
        public string code { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Read from and written as loginUrl in JSON.
        /// </summary>
        [JsonProperty("loginUrl")]
        public string login_url { get; set; }
    }
}
