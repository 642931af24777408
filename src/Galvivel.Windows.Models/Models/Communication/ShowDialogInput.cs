/*
 * Dialog request read from JSON. Its lowercase keys type, templateCode and filePath are mapped
 * onto PascalCase properties by JsonProperty attributes.
 */
using Newtonsoft.Json;
using System;
namespace Galvivel.Windows.Models.Models.Communication
{
    public class ShowDialogInput
    {
        /// <summary>
		/// “WECHAT_REQUEST_SIGNATURE_CONFIRM - 验签确认弹窗"
        /// “WECHAT_SHOW_SIGNATURE_PDF - 显示签名pdf”
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("templateCode")]
        public string TemplateCode { get; set; }
        [JsonProperty("filePath")]
        public string FilePath { get; set; }
    }
}
