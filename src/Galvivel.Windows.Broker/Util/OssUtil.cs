/*
 * Uploads a local file to OSS under a dated object key and returns the object's address. Every
 * upload first asks the broker API for temporary STS credentials. It then builds an OssClient from
 * them, creates a presigned PUT URL and sends the file through that URL. A failed token call comes
 * back as an unsuccessful result carrying that call's message and error code. Exceptions are
 * logged and returned with a message instead of thrown.
 */
using Aliyun.OSS;
using Galvivel.Windows.BaseModel.Models;
using Galvivel.Windows.Broker.Models.DTO;
using Galvivel.Windows.Logger;
using Galvivel.Windows.NetRequest;
using System;
using System.Configuration;
using System.IO;

namespace Galvivel.Windows.Broker.Util
{
    /// <summary>
    /// OSS文件上传：取临时凭证（STS），用签名地址上传，返回文件地址
    /// </summary>
    public static class OssUtil
    {
        private const string BucketName = "clouddb";

        /// <summary>
        /// 上传数据包，按类型/表名/日期归档
        /// </summary>
        public static BrokerResult<string> UploadOssFile(OssFileType fileType, string tableName, string filePath)
        {
            // The key is built as type/table/yyyyMMdd/file name, for example
            // "{fileType}/orders/yyyyMMdd/a.csv". The date comes from the local clock and the enum
            // is written by its name.
            return PutObject($"{fileType}/{tableName}/{DateTime.Now:yyyyMMdd}/{Path.GetFileName(filePath)}", filePath);
        }

        /// <summary>
        /// 上传文件，按类型/日期归档
        /// </summary>
        public static BrokerResult<string> DirectUploadOssFile(OssFileType fileType, string filePath)
        {
            return PutObject($"{fileType}/{DateTime.Now:yyyyMMdd}/{Path.GetFileName(filePath)}", filePath);
        }

        private static BrokerResult<string> PutObject(string objectName, string filePath)
        {
            try
            {
                // A fresh token is requested on every upload; nothing is cached between calls.
                var sts = ApiRequester.ApiRequest<StsTokenResultModel, object>(BrokerApiUrl.GetStsTokenUrl, new object(), BrokerService.CreateSidHeader(), "GetStsToken");
                if (!sts.Success)
                {
                    return new BrokerResult<string> { Success = false, Message = sts.Message, ErrorCode = sts.ErrorCode };
                }

                var credentials = sts.InnerData.credentials;
                // The endpoint comes from the OssEndpoint app setting and falls back to a built-in
                // endpoint when the setting is absent.
                var client = new OssClient(ConfigurationManager.AppSettings["OssEndpoint"] ?? "https://oss-cn-beijing.aliyuncs.com", credentials.accessKeyId, credentials.accessKeySecret, credentials.securityToken);
                // The signed URL stays valid for 10 minutes after it is generated, which is enough
                // for the PutObject call that follows.
                var signedUrl = client.GeneratePresignedUri(new GeneratePresignedUriRequest(BucketName, objectName, SignHttpMethod.Put) { Expiration = DateTime.Now.AddMinutes(10) });
                client.PutObject(signedUrl, filePath);
                // GetLeftPart(Path) drops the query string, so the returned address carries no
                // signature.
                return new BrokerResult<string> { Success = true, InnerData = signedUrl.GetLeftPart(UriPartial.Path) };
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                return new BrokerResult<string> { Success = false, Message = "文件上传失败：" + e.Message };
            }
        }
    }
}
