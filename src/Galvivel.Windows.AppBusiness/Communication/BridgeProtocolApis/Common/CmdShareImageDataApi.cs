/*
 * Saves a base64 image from the request to a temp file, raises SaveFile with that file's path,
 * then deletes the file. An empty or missing image does nothing, and a blank result is always
 * returned.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;
using System.IO;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdShareImageData")]
    public class CmdShareImageDataApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            string image = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<DownloadDataInput>>(context.JsonString)?.args?.Data?.image;
            if (!string.IsNullOrEmpty(image))
            {
                if (image.Contains("data:image"))
                {
                    // For a data URI, only the text after the first comma is kept, so
                    // "data:image/png;base64,AAAA" becomes "AAAA".
                    image = image.Substring(image.IndexOf(",") + 1);
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(CommonUtils.GetApplicationDirectory(), "Temp"));

                // The file name is fixed, so each call overwrites the file left by the one before.
                string filePath = Path.Combine(directoryInfo.FullName, "shareimage_temp.jpg");

                FileUtil.SaveBase64StringToImg(image, filePath);

                EventHelper.SaveFile?.Invoke(filePath, false);

                // The file is deleted as soon as SaveFile returns, so handlers must be finished
                // with the path by then.
                FileUtil.DeleteFile(filePath);
            }
            return new ApiResult<object>();
        }
    }
}
