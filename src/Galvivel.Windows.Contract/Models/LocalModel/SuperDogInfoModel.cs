/*
 * Carries saved login details for JSON storage, with fixed property names for the clinic, remember
 * flag, name, password, CaId and id. DogId and ClinicId are left out of the JSON entirely.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.Contract.Models.LocalModel
{
    public class SuperDogInfoModel
    {
        /// <summary>
        /// Marked JsonIgnore, so after deserializing this stays null until code sets it again; the
        /// same holds for ClinicId.
        /// </summary>
        [JsonIgnore]
        public string DogId { get; set; }
        [JsonIgnore]
        public string ClinicId { get; set; }
        /// <summary>
        /// 加密后的诊所名字
        /// </summary>
        [JsonProperty("Clinic")]
        public string Clinic { get; set; }
        [JsonProperty("Remember")]
        public bool Remember { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("Pwd")]
        public string Pwd { get; set; }

        [JsonProperty("CaId")]
        public string CaId { get; set; }
        /// <summary>
        /// 商业ID（同一 userInfo.json 中 FrmUserSetting 写入的 UserInfoModel.id）
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
