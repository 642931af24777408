/*
 * Prints an invoice through the locally installed NPrint helper. The helper's path comes from a
 * registry key, and if none is found the caller gets Flag false with a not-installed message.
 * Otherwise encryptData, with command-line metacharacters removed, is passed on an NPrint.exe
 * command run in the helper's directory.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Microsoft.Win32;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdNPrintInvoice")]
    public class CmdNPrintInvoiceApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// A subkey under HKEY_LOCAL_MACHINE whose unnamed default value holds the helper's path.
        /// </summary>
        private const string NPrintPath = @"SOFTWARE\Classes\webprint\DefaultIcon";

        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            ApiResult<object> result = new ApiResult<object>();

            string nPrintPath = string.Empty;

            try
            {
                var model = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<NPrintInvoiceModel>>(context.JsonString);
                if (model.args != null)
                {
                    #region 获取NPrint应用程序的路径

                    RegistryKey keyWebPrint = Registry.LocalMachine.OpenSubKey(NPrintPath);
                    if (keyWebPrint != null)
                    {
                        // GetValue("") reads the key's default value.
                        nPrintPath = keyWebPrint.GetValue("")?.ToString();
                    }

                    #endregion

                    if (string.IsNullOrEmpty(nPrintPath))
                    {
                        return new ApiResult<object>
                        {
                            Flag = false,
                            Message = "您未安装诺诺打印助手！"
                        };
                    }

                    // For example, an encryptData of "ab&c" gives the command NPrint.exe
                    // webprint:"abc".
                    var parameters = string.Format("NPrint.exe  webprint:\"{0}\"", RemoveCommandMetaCharacters(model.args.Data.encryptData));

                    var myFileInfo = new FileInfo(nPrintPath);

                    // For a default value of C:\Tools\NPrint.exe, the working directory is
                    // C:\Tools.
                    string workingDirectory = myFileInfo.DirectoryName;

                    FileUtil.RunCommand(workingDirectory, parameters);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged at debug level, and the same blank result as on success is
                // returned.
                NLogHelper.Debug(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Removes ", &amp;, |, &lt;, &gt;, ^, %, carriage return and line feed, which carry
        /// meaning on a command line. A null or empty value is returned as it is.
        /// </summary>
        private static string RemoveCommandMetaCharacters(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return Regex.Replace(value, "[\"&|<>^%\\r\\n]", string.Empty);
        }
    }
}
