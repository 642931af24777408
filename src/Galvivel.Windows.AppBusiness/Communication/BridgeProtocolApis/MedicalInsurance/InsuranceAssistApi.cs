/*
 * Runs one of several file and spreadsheet operations for an "insuranceAssist" bridge request,
 * chosen by a command string inside the request data. DoExecute re-reads the raw JSON from the
 * context into a typed request and runs the matching branch. It then wraps the value produced in
 * an ApiResult whose Flag is always true, while Success reports the per-command outcome. The
 * ReadZipFile and JsonFile branches only accept paths that resolve inside a fixed subfolder of the
 * current working directory. TestInsuranceAssist feeds a hard-coded ImportExcel request through
 * the same deserialization path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.GzipUtil;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.MedicalInsurance
{
    /// <summary>
    /// 医保助手
    /// </summary>
    [BridgeProtocolApi("insuranceAssist")]
    public class InsuranceAssistApi : IBridgeProtocol<object>
    {
        #region 公有方法

        /// <summary>
        /// The input argument is not read; all request data comes from context.JsonString. If the
        /// parse fails or the command matches no case, valid keeps its initial true and the
        /// response has Success true with a null InnerData.
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var apiMessages = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<InsuranceAssistApiInput>>(context.JsonString);
            // Declared dynamic because the branches store a string, a bool or an object, so checks
            // such as result.Length are resolved only at run time.
            dynamic result = null;
            bool valid = true;
            var args = apiMessages?.args.Data;
            string message = string.Empty;
            if (args != null)
            {
                switch (args.command)
                {
                    case "CompressString":
                        // Convert.ToString turns a missing fileContent into an empty string, so
                        // the service receives an empty byte array rather than null.
                        var compressbyte = Encoding.UTF8.GetBytes(Convert.ToString(args.param?.fileContent));
                        result = InsuranceCommonService.CompressString(compressbyte, Convert.ToString(args.param?.fileName));
                        valid = result.Length > 0;
                        break;
                    case "ReadZipFile":
                        // 只读医保文件下载目录（YBDDownload）中的文件
                        var downloadRoot = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, "YBDDownload")) + Path.DirectorySeparatorChar;
                        var zipPath = Convert.ToString(args.param?.fileName);
                        if (!string.IsNullOrEmpty(zipPath))
                        {
                            // GetFullPath collapses "..", so a fileName of "../x.zip" resolves
                            // beside YBDDownload and fails the StartsWith check. A rooted fileName
                            // replaces the root entirely in Path.Combine and is rejected the same
                            // way.
                            zipPath = Path.GetFullPath(Path.Combine(downloadRoot, zipPath));
                            if (!zipPath.StartsWith(downloadRoot, StringComparison.OrdinalIgnoreCase))
                            {
                                zipPath = string.Empty;
                                message = "文件路径无效！";
                            }
                        }
                        // EndsWith here is case-sensitive, so a name ending "ZIP" skips extraction
                        // and is read as plain text below.
                        if (!string.IsNullOrEmpty(zipPath) && File.Exists(zipPath) && zipPath.EndsWith("zip"))
                        {
                            var folderPath = Path.GetDirectoryName(zipPath);
                            ZipUtil.UnZip(zipPath, folderPath);
                            string unzipped = Path.Combine(folderPath, ZipUtil.GetFiles((string)zipPath).First()); // 删除压缩包前读出其中的文件名（路径是 dynamic，转成 string 才能用 First）
                            // The archive is deleted only after extraction, and zipPath is then
                            // pointed at the extracted file so the read below returns its text.
                            File.Delete(zipPath);
                            zipPath = unzipped;
                        }
                        if (!string.IsNullOrEmpty(zipPath))
                        {
                            result = File.ReadAllText(zipPath);
                        }
                        // An empty file gives a zero Length and counts as a failure.
                        valid = result != null && result.Length > 0;
                        break;
                    case "ExportExcel":
                        // When bodyStartRow is absent it defaults to 1, and when footerMarginTop
                        // is absent it defaults to 0. header, body and footer are passed as null
                        // when missing.
                        result = InsuranceCommonService.ExportExcelData(args.param?.templateName?.ToString(), args.param?.fileName?.ToString(),
                             args.param?.header?.ToObject<List<object>>(), args.param?.body?.ToObject<List<object>>(), args.param?.footer?.ToObject<List<object>>(),
                             (args.param?.bodyStartRow != null) ? Convert.ToInt32(args.param?.bodyStartRow) : 1,
                             (args.param?.footerMarginTop != null) ? Convert.ToInt32(args.param?.footerMarginTop) : 0);
                        valid = (result != string.Empty);
                        break;
                    case "ImportExcel":
                        // The out message becomes the response Message as well, and the call
                        // counts as a success only when that message is empty.
                        result = InsuranceCommonService.ImportExcelData(args.param?.title?.ToObject<List<object>>(), out message);
                        valid = message == string.Empty;
                        break;
                    case "SavePDFDataToFile":
                        result = InsuranceCommonService.SavePDFDataToFile(args.param?.fileContent?.ToString(), args.param?.fileName?.ToString());
                        valid = result != string.Empty;
                        break;
                    case "JsonFile":
                        // A missing fileName becomes "", so jsonPath is the ConfigFiles folder
                        // itself. That path lacks the trailing separator and is rejected by the
                        // prefix check.
                        string jsonPath = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, "ConfigFiles", Convert.ToString(args.param?.fileName)));
                        // 只读写 ConfigFiles 目录中的文件
                        if (!jsonPath.StartsWith(Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, "ConfigFiles")) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                        {
                            message = "文件路径无效！";
                        }
                        else if ((string)args.param?.type == "read")
                        {
                            result = FileUtil.ReadFile<object>(jsonPath);
                        }
                        else
                        {
                            object content = args.param?.content;
                            FileUtil.SaveFile(jsonPath, content);
                            // The saved content is echoed back, so a null content yields Success
                            // false even after the save.
                            result = content;
                        }
                        // On a rejected path result stays null, so Success is false and the
                        // message explains why.
                        valid = result != null;
                        break;
                    case "BackDataToFile":
                        var resultByte = Encoding.UTF8.GetBytes(Convert.ToString(args.param?.fileContent));
                        result = InsuranceCommonService.BackDataToFile(resultByte, Convert.ToString(args.param?.fileName));
                        // The service's return value is used directly as the success flag, so it
                        // must convert to bool at run time.
                        valid = result;
                        break;

                }
            }
            
            // Flag stays true even when the operation fails; callers must read
            // ServiceResult.Success and Message for the outcome.
            return new ApiResult<object>
            {
                Flag = true,
                ServiceResult = new WebApiResult<object>()
                {
                    Success = valid,
                    Message = message,
                    InnerData = result
                }
            };
        }


        /// <summary>
        /// 测试导入excel
        /// </summary>
        public static void TestInsuranceAssist()
        {
            // The JSON has the envelope shape DoExecute expects: the outer command names this API,
            // and the inner data carries the operation command and its param.
            var apiMessages = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<InsuranceAssistApiInput>>
                (@"{
    ""command"": ""insuranceAssist"",
    ""args"": {
        ""config"": """",
        ""data"": {
            ""command"": ""ImportExcel"",
            ""param"": {
           
                ""title"": [
    {
        ""type"": ""string"",
        ""item"": ""src"",
        ""text"": ""业务线""
    },
    {
        ""type"": ""string"",
        ""item"": ""type"",
        ""text"": ""商品类型""
    },
    {
        ""type"": ""string"",
        ""item"": ""name"",
        ""text"": ""名称""
    },
    {
        ""type"": ""string"",
        ""item"": ""pinyin"",
        ""text"": ""拼音简码""
    },
    {
        ""type"": ""string"",
        ""item"": ""spec"",
        ""text"": ""规格""
    },
    {
        ""type"": ""string"",
        ""item"": ""level"",
        ""text"": ""等级""
    },
    {
        ""type"": ""string"",
        ""item"": ""fact"",
        ""text"": ""厂家""
    },
    {
        ""type"": ""string"",
        ""item"": ""form"",
        ""text"": ""剂型""
    },
    {
        ""type"": ""string"",
        ""item"": ""commonunit"",
        ""text"": ""大包装单位""
    },
    {
        ""type"": ""string"",
        ""item"": ""minunit"",
        ""text"": ""小包装单位""
    },
    {
        ""type"": ""decimal"",
        ""item"": ""exchange"",
        ""text"": ""转换量""
    },
    {
        ""type"": ""decimal"",
        ""item"": ""commonprice"",
        ""text"": ""大单位价格""
    },
    {
        ""type"": ""decimal"",
        ""item"": ""minprice"",
        ""text"": ""小单位价格""
    },
    {
        ""type"": ""string"",
        ""item"": ""apro"",
        ""text"": ""批准文号""
    },
    {
        ""type"": ""string"",
        ""item"": ""barcode"",
        ""text"": ""商品条码""
    },
    {
        ""type"": ""string"",
        ""item"": ""itemcode"",
        ""text"": ""产品线项目编码""
    },
    {
        ""type"": ""string"",
        ""item"": ""insurecode"",
        ""text"": ""医保目录编码""
    },
    {
        ""type"": ""string"",
        ""item"": ""insureLevel"",
        ""text"": ""收费等级""
    },
    {
        ""type"": ""string"",
        ""item"": ""limPrice"",
        ""text"": ""本统筹区限价""
    },
    {
        ""type"": ""string"",
        ""item"": ""cityPer"",
        ""text"": ""城镇职工自付比例""
    },
    {
        ""type"": ""decimal"",
        ""item"": ""townPer"",
        ""text"": ""城乡居民自付比例""
    },
    {
        ""type"": ""decimal"",
        ""item"": ""oldPer"",
        ""text"": ""离休人员自付比例""
    },
    {
        ""type"": ""decimal"",
        ""item"": ""otherPer"",
        ""text"": ""其他人员自付比例""
    },
    {
        ""type"": ""string"",
        ""item"": ""cityInsureCode"",
        ""text"": ""市医保编码""
    },
    {
        ""type"": ""string"",
        ""item"": ""usageDosage"",
        ""text"": ""用法用量""
    }
]
            }
        }
    }
}")?.args.Data;
            // A request without a title list passes null to the import.
            var title = apiMessages.param.title != null ? apiMessages.param.title.ToObject<List<object>>() : null;
            string message = string.Empty;
            // Both the returned data and the message are discarded, so this method only exercises
            // the import.
            InsuranceCommonService.ImportExcelData(title, out message);
        }
        #endregion
    }
}
