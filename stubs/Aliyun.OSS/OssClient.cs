// STAND-IN for the Aliyun OSS SDK (Aliyun.OSS.SDK): OssClient with the members the code calls. There is no Aliyun OSS
// here; objects are stored for real in the gateway stand-in's file host, path style under the endpoint's host and port:
//   PUT <endpoint>/files/oss/<bucket>/<object>?Expires=..&OSSAccessKeyId=..&Signature=..[&security-token=..]
//   GET <endpoint>/files/oss/<bucket>/<object>  (the gateway serves the stored bytes)
// The signature follows OSS's V1 string-to-sign (HMAC-SHA1); the gateway stand-in does not check it.
// Callers: 003 LoginBusiness.UploadOssData and 001 OssUtil: new OssClient(endpoint, id, secret, stsToken),
// GeneratePresignedUri(new GeneratePresignedUriRequest(bucket, key, SignHttpMethod.Put) { Expiration }),
// PutObject(signedUrl, file).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Aliyun.OSS
{
    /// <summary>The HTTP method a presigned URL is signed for.</summary>
    public enum SignHttpMethod
    {
        Get,
        Put,
    }

    /// <summary>What to sign: bucket, object, method, expiry (default 15 minutes from now).</summary>
    public class GeneratePresignedUriRequest
    {
        public GeneratePresignedUriRequest(string bucketName, string key, SignHttpMethod httpMethod)
        {
            BucketName = bucketName;
            Key = key;
            Method = httpMethod;
        }

        public string BucketName { get; }
        public string Key { get; }
        public SignHttpMethod Method { get; }
        public DateTime Expiration { get; set; } = DateTime.Now.AddMinutes(15);
    }

    /// <summary>The answer to an upload.</summary>
    public class PutObjectResult
    {
        public HttpStatusCode HttpStatusCode { get; internal set; }
    }

    /// <summary>Client of the object store (stand-in: the gateway stand-in's /files/oss/ file host).</summary>
    public class OssClient
    {
        private readonly string endpoint;
        private readonly string accessKeyId;
        private readonly string accessKeySecret;
        private readonly string securityToken;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            this.endpoint = new Uri(endpoint.Contains("://") ? endpoint : "http://" + endpoint).GetLeftPart(UriPartial.Authority);
            this.accessKeyId = accessKeyId;
            this.accessKeySecret = accessKeySecret;
            this.securityToken = string.IsNullOrEmpty(securityToken) ? null : securityToken;
        }

        /// <summary>A URL that lets anyone do request.Method on the object until request.Expiration.</summary>
        public Uri GeneratePresignedUri(GeneratePresignedUriRequest request)
        {
            var expires = ((long)(request.Expiration.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString(CultureInfo.InvariantCulture);
            var resource = "/" + request.BucketName + "/" + request.Key + (securityToken != null ? "?security-token=" + securityToken : "");
            string signature;
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(accessKeySecret)))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(request.Method.ToString().ToUpperInvariant() + "\n\n\n" + expires + "\n" + resource)));
            }
            var query = "Expires=" + expires + "&OSSAccessKeyId=" + Uri.EscapeDataString(accessKeyId) + "&Signature=" + Uri.EscapeDataString(signature)
                + (securityToken != null ? "&security-token=" + Uri.EscapeDataString(securityToken) : "");
            return new Uri(endpoint + "/files/oss/" + request.BucketName + "/" + string.Join("/", request.Key.Split('/').Select(Uri.EscapeDataString)) + "?" + query);
        }

        /// <summary>Uploads the file with a presigned PUT URL; an error status throws WebException.</summary>
        public PutObjectResult PutObject(Uri signedUrl, string fileToUpload)
        {
            var request = (HttpWebRequest)WebRequest.Create(signedUrl);
            request.Method = "PUT";
            if (signedUrl.IsLoopback) request.Proxy = null;
            var data = File.ReadAllBytes(fileToUpload);
            request.ContentLength = data.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return new PutObjectResult { HttpStatusCode = response.StatusCode };
            }
        }
    }
}
