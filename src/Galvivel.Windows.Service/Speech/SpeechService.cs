/*
 * Sends a recorded audio file to a speech-recognition HTTP endpoint and returns the recognised
 * text. The constructor captures the app key and a token once. GetToken asks CommonApi for a new
 * shared token when none exists or it is more than a day old. RecognizerText builds the query
 * string, posts the raw file bytes with the token header, reads the JSON result field and deletes
 * the input file whatever the outcome.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.FileService;
using Newtonsoft.Json.Linq;
using static System.Console;

namespace Galvivel.Windows.Service.Speech
{
    /// <summary>
    /// 阿里识别服务
    /// </summary>
    public class SpeechService
    {
        /// <summary>
        /// Both values are set once in the constructor and are readonly, so a token refreshed later
        /// is used only by instances created afterwards.
        /// </summary>
        readonly string token;
        readonly string appkey;
        public SpeechService()
        {
            appkey = AppBaseConfig.Instance.SystemConfigs.AliyunSpeeckAppKey;
            token = GetToken();
        }

        /// <summary>
        /// A refresh happens when no token exists or its signTime is more than one full day old;
        /// the token is then read back from AppBaseConfig, or string.Empty is returned if none is
        /// there.
        /// </summary>
        public string GetToken()
        {
            if (AppBaseConfig.Instance.SpeechToken == null)
            {
                CommonApi.GetSpeeckToken();
            }else if ((DateTime.Now - AppBaseConfig.Instance.SpeechToken.signTime).TotalDays>1)
            {
                CommonApi.GetSpeeckToken();
            }

            if (AppBaseConfig.Instance.SpeechToken!=null)
            {
                return AppBaseConfig.Instance.SpeechToken.token;
            }
            return string.Empty;
        }

        /// <summary>
        /// 识别
        /// </summary>
        public async Task<WebApiResult<string>> RecognizerText(string fileName, string format = "pcm",
            int sampleRate = 16000, bool enablePunctuationPrediction=true, bool enableInverseTextNormalization=true, bool enableVoiceDetection=false)
        {
            try
            {
                string url = System.Configuration.ConfigurationManager.AppSettings["SpeechAsrUrl"] ?? "https://nls-gateway.cn-shanghai.aliyuncs.com/stream/v1/asr";
                // With the defaults and key K, the query becomes
                // ?appkey=K&format=pcm&sample_rate=16000&enable_punctuation_prediction=True&enable_inverse_text_normalization=True;
                // bool concatenation yields a capitalised True, and disabled options are left out
                // rather than sent as false.
                url += "?appkey=" + appkey;
                url += "&format=" + format;
                url += "&sample_rate=" + sampleRate;
                if (enablePunctuationPrediction)
                {
                    url += "&enable_punctuation_prediction=" + true;
                }
                if (enableInverseTextNormalization)
                {
                    url += "&enable_inverse_text_normalization=" + true;
                }
                if (enableVoiceDetection)
                {
                    url += "&enable_voice_detection=" + true;
                }
                WriteLine("URL: " + url);
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("X-NLS-Token", token);

                // A missing file returns failure before any request is made; the finally block
                // still runs but finds nothing to delete.
                if (!File.Exists(fileName))
                {
                    return new WebApiResult<string> {  Success = false, Message = "未找到录音文件"};
                }

                ByteArrayContent byteArrayContent = new ByteArrayContent(File.ReadAllBytes(fileName));
                byteArrayContent.Headers.Add("Content-Type", "application/octet-stream");
                HttpResponseMessage response = await client.PostAsync(url, byteArrayContent);

                var content = response.Content.ReadAsStringAsync().Result;

                if (response.IsSuccessStatusCode)
                {
                    // Expects a JSON body with a result field; if the field is absent, ToString
                    // throws and the catch turns it into a failure.
                    JObject obj = JObject.Parse(content);
                    string text = obj["result"].ToString();
                    return new WebApiResult<string> { Success = true, InnerData=text };
                }
                else
                {
                    // Any non-success status refreshes the shared token for later instances, but
                    // this call still reports failure.
                    CommonApi.GetSpeeckToken();
                    return new WebApiResult<string> {  Success = false, Message="识别出错"};
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return new WebApiResult<string> {  Success = false, Message = "识别出错", InnerData=string.Empty };
            }
            finally
            {
                // The recording is deleted on success, on failure and on exception, so callers
                // cannot reuse the file after this call.
                DeleteRecordFile(fileName);
            }
        }

        /// <summary>
        /// 删除语音文件
        /// </summary>
        void DeleteRecordFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch
            {
            }
        }


    }
}
