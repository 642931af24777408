/*
 * Answers cmdGetGeolocation with the machine's latitude and longitude from GeolocationHelper,
 * retrying failed lookups and reporting failure through Flag and Message.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Logger;
using Galvivel.Windows.Common;
using System;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.Models.Common;


namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 获取当前地理位置经纬度
    /// </summary>
    [BridgeProtocolApi("cmdGetGeolocation")]
    public class GetGeolocationApi : IBridgeProtocol<GeographicalCoordinatesModel>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<GeographicalCoordinatesModel> DoExecute(BridgeProtocol input,
          BridgeProtocolContext context)
        {
            // The result starts as a failure with 未知的经纬度, so any path that does not reach a
            // successful lookup, including an exception, returns it unchanged.
            ApiResult<GeographicalCoordinatesModel> apiResult = new ApiResult<GeographicalCoordinatesModel>()
            {
                Flag = false,
                Message = "未知的经纬度"
            };

            try
            {
                //目前自动归位需要
                var geoHelper = GeolocationHelper.GetInstance();
                var resultInfo = geoHelper.GetLocation();
                //最多再获取三次
                for (var i = 0; i < 3; i++)
                {
                    // The helper is called at most four times, once before the loop and up to
                    // three retries; the fourth result is not tested inside the loop but by the
                    // check after it.
                    if (resultInfo.Success)
                    {
                        break;
                    }
                    resultInfo = geoHelper.GetLocation();
                }

                if (resultInfo?.Success == true)
                {
                    // InnerData is set on the ServiceResult created by the ApiResult constructor;
                    // only latitude and longitude are copied.
                    apiResult.ServiceResult.InnerData = new GeographicalCoordinatesModel
                    {
                        latitude = resultInfo.latitude,
                        longitude = resultInfo.longitude
                    };

                    // Flag and Message are reset together so that a success carries an empty
                    // message.
                    apiResult.Flag = true;
                    apiResult.Message = "";
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error($"{ex.Message}{ex.StackTrace}");
            }

            return apiResult;
        }
    }
}
