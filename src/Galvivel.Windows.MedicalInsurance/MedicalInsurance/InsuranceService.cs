/*
 * Handles a medical insurance login and dispatches insurance API calls. DoLogin looks up the
 * person by account and password, then copies that person's fields and the institution setting row
 * into the shared InsuranceContext singleton. CallInsuranceApi reads that context (Environment,
 * InstitutionCode) and picks an IInsuranceApi implementation from config.area. It then routes by
 * operate_type, and for operate_type "6" by api_type, to one method of that implementation. In the
 * Test environment most branches replay a response read through
 * InsuranceCommonService.ReadInsuranceLog instead of calling the API. Every outcome is wrapped in
 * a WebApiResult whose ErrorCode tells success from failure.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Contract.Enums;
using Galvivel.Windows.Contract.MedicalInsurance.Guangxi;
using Galvivel.Windows.Contract.MedicalInsurance.JiLin;
using Galvivel.Windows.Contract.MedicalInsurance.YinHai;
using Galvivel.Windows.DataAccess.DataService;
using Galvivel.Windows.DataAccess.DbEntity;
using Galvivel.Windows.DataAccess.DbEntity.MedicalInsurance;
using Galvivel.Windows.Models.HttpInput.Login;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance.InsuranceApi;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance.InsuranceApi.GuangXiInsurance;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance.InsuranceApi.YinHaiInsurance;
using System;
using System.IO;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// 医保服务类
    /// </summary>
    public class InsuranceService
    {
        /// <summary>
        /// Shared by all instances; only CallInsuranceApi writes to it, logging the input at the
        /// start and the result at the end.
        /// </summary>
        private static readonly NLog.ILogger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 医保登录
        /// </summary>
        /// <param name="loginInput"></param>
        /// <param name="loginType"></param>
        /// <returns></returns>
        public WebApiResult<LoginInfoModel> DoLogin(LoginInputModel loginInput, UserLoginType loginType)
        {
            // The lookup entity carries only the account and password taken from the login input;
            // a null return is treated as a failed login.
            MedicalPersonEntiy mp = InsuranceDbService.Instance.Login(new MedicalPersonEntiy() { acc_no = loginInput.userName, acc_pwd = loginInput.password });
            // Shared context is written only when a person is found, so a failed login leaves any
            // earlier settings in place.
            if (mp != null)
            {
                //人员设置 - 区域机构相关
                InstitutionSettingEntity iset = InsuranceDbService.Instance.GetInstitutionSetting(new InstitutionSettingEntity());
                //医保人员
                InsuranceContext.Instance.InsuranceSetting.Account = mp.acc_no;
                InsuranceContext.Instance.InsuranceSetting.AccountPwd = mp.acc_pwd;
                InsuranceContext.Instance.InsuranceSetting.Certno = mp.certno;
                InsuranceContext.Instance.InsuranceSetting.PracPsnCode = mp.prac_psn_code;
                InsuranceContext.Instance.InsuranceSetting.PracPsnName = mp.prac_psn_name;
                InsuranceContext.Instance.InsuranceSetting.PracPsnType = mp.prac_psn_type;
                InsuranceContext.Instance.InsuranceSetting.DepartmentCode = mp.dept_code;
                InsuranceContext.Instance.InsuranceSetting.DepartmentName = mp.dept_name;
                //机构
                InsuranceContext.Instance.InsuranceSetting.InsureCode = iset?.insure_code;
                // The institution setting row may be absent; the null-conditional reads then set
                // these fields to null instead of throwing. The person fields above always come
                // from the non-null mp.
                InsuranceContext.Instance.InsuranceSetting.InstitutionCode = iset?.institution_code;
                InsuranceContext.Instance.InsuranceSetting.InstitutionName = iset?.institution_name;
                InsuranceContext.Instance.InsuranceSetting.MdtrtareaAdmvs = iset?.mdtrtarea_admvs;
                //应用
                InsuranceContext.Instance.InsuranceSetting.InsAppId = iset?.ins_app_id;
                // Both the Ins* and Ep* credential groups come from the same setting row, so a
                // missing row clears all of them together.
                InsuranceContext.Instance.InsuranceSetting.InsAppSecret = iset?.ins_app_secret;
                InsuranceContext.Instance.InsuranceSetting.InsClientPrivteKey = iset?.ins_client_private_key;
                InsuranceContext.Instance.InsuranceSetting.InsPassword = iset?.ins_password;
                InsuranceContext.Instance.InsuranceSetting.InsUserId = iset?.ins_user_id;
                InsuranceContext.Instance.InsuranceSetting.EpAppId = iset?.app_id;
                InsuranceContext.Instance.InsuranceSetting.EpAppSecret = iset?.app_secret;
                InsuranceContext.Instance.InsuranceSetting.EpClientPrivteKey = iset?.private_key;
                InsuranceContext.Instance.InsuranceSetting.ForeignOrgID = iset?.foreign_id;
                // The result carries an empty LoginInfoModel. Callers get only the success flag,
                // and the session data lives in InsuranceContext.
                return new WebApiResult<LoginInfoModel>() { ErrorCode = "", InnerData = new LoginInfoModel(), Message = string.Empty, Success = true };
            }
            // No ErrorCode is set on this path; only Success and Message mark the failure.
            return new WebApiResult<LoginInfoModel>() { Message = "登录失败！", Success = false };
        }

        /// <summary>
        /// 调用医保接口
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static WebApiResult<InsuranceApiOutput> CallInsuranceApi(InsuranceApiInput input)
        {
            // If no branch below matches, for example operate_type "4" or an unknown api_type,
            // this empty result is logged and returned unchanged.
            WebApiResult<InsuranceApiOutput> result = new WebApiResult<InsuranceApiOutput>();
            IInsuranceApi insApi = null;
            // operate_type "6" skips both the start log here and the end log at the bottom.
            if (input.config.operate_type != "6")
            {
                logger.Info("==========调用医保接口开始=========\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(input));
            }
            // The match is an exact, case-sensitive string comparison. Any other area, including
            // null, leaves insApi null.
            switch (input.config.area)
            {
                case "JiLin":
                    {
                        insApi = new PlcLoc.JiLinApi();
                        break;
                    }
                case "GuangXi":
                    {
                        insApi = new GuangXiApi();
                        break;
                    }
                case "ShanXi":
                    {
                        insApi = new InsuranceApi.YinHaiInsurance.YinhaiApi();
                        break;
                    }
            }
            // An unimplemented area is the only case before the download branch that returns
            // Success = false.
            if (insApi == null)
            {
                result = new WebApiResult<InsuranceApiOutput>()
                {
                    ErrorCode = "WINlyb0006000001",
                    Message = "该医保接口未实现：" + input.config.area,
                    Success = false,
                };
            }
            else
            {
                //连接医保
                if (input.config.operate_type == "1")
                {
                    // In the Test environment the connect step reports success without calling
                    // Init.
                    if (InsuranceContext.Instance.InsuranceSetting.Environment == InsuranceEnvironmentName.Test)
                    {
                        result = new WebApiResult<InsuranceApiOutput>
                        {
                            ErrorCode = string.Empty,
                            Success = true,
                            Message = string.Empty,
                            InnerData = new InsuranceApiOutput() { infcode = 0, err_msg = string.Empty, output = null }
                        };
                    }
                    else
                    {
                        // Success stays true even when Init fails, so callers must check ErrorCode
                        // or infcode. A null initOut gives infcode 0 but still sets ErrorCode,
                        // because null == 0 is false.
                        var initOut = insApi.Init();
                        result = new WebApiResult<InsuranceApiOutput>
                        {
                            ErrorCode = initOut?.infcode == 0 ? string.Empty : "WINlyb0006000002",
                            Success = true,
                            Message = initOut?.err_msg,
                            InnerData = new InsuranceApiOutput() { infcode = initOut?.infcode ?? 0, err_msg = initOut?.err_msg, output = initOut?.output }
                        };
                    }
                }
                //医保签到
                else if (input.config.operate_type == "2")
                {
                    // The sign-in output is passed through as InnerData without being copied into
                    // a new object.
                    var output = insApi.SignIn(input);
                    result = new WebApiResult<InsuranceApiOutput>
                    {
                        ErrorCode = output?.infcode == 0 ? string.Empty : "WINlyb0006000003",
                        Success = true,
                        Message = output?.err_msg,
                        InnerData = output,
                    };
                }
                else if (input.config.operate_type == "3")
                {
                    // For a Test read-card call, the logged reply for this area and infno is
                    // returned early. That return skips the end-of-call log.
                    if (InsuranceContext.Instance.InsuranceSetting.Environment == InsuranceEnvironmentName.Test)
                    {
                        // A null or unparsable log gives a null output, so ErrorCode is set and
                        // the fixed failure message is returned.
                        InsuranceApiOutput output = Common.ConvertUtil.DeserializeJsonToObject<InsuranceApiOutput>(InsuranceCommonService.ReadInsuranceLog(input.config.area, input.common.infno));
                        result = new WebApiResult<InsuranceApiOutput>
                        {
                            ErrorCode = output?.infcode == 0 ? string.Empty : "WINlyb0006000005",
                            Message = output?.infcode == 0 ? "" : "该医保接口调用失败！",
                            Success = true,
                            InnerData = output
                        };
                        return result;
                    }
                    // The card request uses fixed input_code and input_type values and the current
                    // time as yyyyMMddHHmmss. medinsCode is the InstitutionCode that DoLogin
                    // stored.
                    var readOut = insApi.ReadCard(new { input_code = "passwordCheck", input_type = "1401", cur_time = DateTime.Now.ToString("yyyyMMddHHmmss"), chara = new { medinsCode = InsuranceContext.Instance.InsuranceSetting.InstitutionCode, mac_address = "" } });
                    result = new WebApiResult<InsuranceApiOutput>
                    {
                        ErrorCode = readOut?.infcode == 0 ? string.Empty : "WINlyb0006000004",
                        Success = true,
                        Message = readOut?.err_msg,
                        InnerData = new InsuranceApiOutput() { infcode = readOut?.infcode ?? 0, err_msg = readOut?.err_msg, output = readOut?.output }
                    };
                }
                else if (input.config.operate_type == "6")
                {
                    // Test replay covers every api_type except "5", which falls through to the
                    // download branch. There the path checks and directory creation run before the
                    // Test check.
                    if (InsuranceContext.Instance.InsuranceSetting.Environment == InsuranceEnvironmentName.Test && input.config.api_type != "5")
                    {
                        // The same log read serves both shapes of reply below; which parse applies
                        // depends on the infno prefix.
                        string res = InsuranceCommonService.ReadInsuranceLog(input.config.area, input.common.infno);
                        //电子处方
                        if (input.common.infno.StartsWith("EP"))
                        {
                            // An infno starting with "EP" is parsed dynamically with code, message
                            // and data fields, the same shape the EPBusinessHandle branch maps.
                            var jo = Common.ConvertUtil.DeserializeJsonToObject<dynamic>(res);
                            result = new WebApiResult<InsuranceApiOutput>
                            {
                                ErrorCode = jo?.code == 0 ? string.Empty : "WINlyb0006000063",
                                Success = true,
                                Message = jo?.message,
                                InnerData = new InsuranceApiOutput()
                                {
                                    infcode = jo?.code ?? 0,
                                    err_msg = jo?.message,
                                    output = jo?.data
                                }
                            };
                        }
                        else
                        {
                            // Other infno values are parsed as InsuranceApiOutput, so a null parse
                            // yields the failure ErrorCode and message.
                            InsuranceApiOutput output = Common.ConvertUtil.DeserializeJsonToObject<InsuranceApiOutput>(res);
                            // For infno "2102" an existing setl_time is overwritten with the
                            // current time in yyyy-MM-dd HH:mm:ss form. The replayed settlement
                            // therefore never shows the logged time, and a missing setl_time stays
                            // missing.
                            if (input.common.infno == "2102")
                            {
                                if (output?.output?.setlinfo?.setl_time != null)
                                {
                                    output.output.setlinfo.setl_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                            }
                            result = new WebApiResult<InsuranceApiOutput>
                            {
                                ErrorCode = output?.infcode == 0 ? string.Empty : "WINlyb0006000005",
                                Message = output?.infcode == 0 ? "" : "该医保接口调用失败！",
                                Success = true,
                                InnerData = output
                            };

                        }
                        return result;
                    }
                    //统一接口医保平台
                    if (input.config.api_type == "1")
                    {
                        // This handler returns a numeric status, where 0 means success, and hands
                        // back the response through the out parameter, which becomes InnerData.
                        var output = insApi.DoBusinessHandle(input, out InsuranceApiOutput sendOutput);
                        result = new WebApiResult<InsuranceApiOutput>
                        {
                            ErrorCode = output == 0 ? string.Empty : "WINlyb0006000061",
                            Message = output == 0 ? "" : "该医保接口调用失败！",
                            Success = true,
                            InnerData = sendOutput
                        };
                    }
                    //电子凭证
                    else if (input.config.api_type == "2")
                    {
                        // The code, message and data of the result are mapped onto infcode,
                        // err_msg and output. A null result gives infcode 0 with ErrorCode set.
                        var output = insApi.EVBusinessHandle(input);
                        result = new WebApiResult<InsuranceApiOutput>
                        {
                            ErrorCode = output?.code == 0 ? string.Empty : "WINlyb0006000062",
                            Success = true,
                            Message = output?.message,
                            InnerData = new InsuranceApiOutput()
                            {
                                infcode = output?.code ?? 0,
                                err_msg = output?.message,
                                output = output?.data
                            }
                        };
                    }
                    //电子处方
                    else if (input.config.api_type == "3")
                    {
                        // This mapping matches the one used for the replayed "EP" log above.
                        var output = insApi.EPBusinessHandle(input);
                        result = new WebApiResult<InsuranceApiOutput>
                        {
                            ErrorCode = output?.code == 0 ? string.Empty : "WINlyb0006000063",
                            Success = true,
                            Message = output?.message,
                            InnerData = new InsuranceApiOutput()
                            {
                                infcode = output?.code ?? 0,
                                err_msg = output?.message,
                                output = output?.data
                            }
                        };
                    }
                    //上传文件
                    else if (input.config.api_type == "4")
                    {
                        // The returned fields are copied into a new InsuranceApiOutput rather than
                        // passed through.
                        var output = insApi.UploadBusinessHandle(input);
                        result = new WebApiResult<InsuranceApiOutput>
                        {
                            ErrorCode = output?.infcode == 0 ? string.Empty : "WINlyb0006000064",
                            Success = true,
                            Message = output?.err_msg,
                            InnerData = new InsuranceApiOutput()
                            {
                                infcode = output?.infcode ?? 0,
                                err_msg = output?.err_msg,
                                output = output?.output
                            }
                        };
                    }
                    //文件下载
                    else if (input.config.api_type == "5")
                    {
                        // filename names the file to write, and subPath, taken from file_qury_no,
                        // becomes a subfolder under the download root.
                        string filename = string.Empty;
                        string subPath = string.Empty;
                        // fsDownloadIn is read member by member; a missing member leaves its
                        // string empty rather than failing.
                        if (input.input != null && input.input?.fsDownloadIn != null)
                        {
                            if (input.input.fsDownloadIn != null && input.input.fsDownloadIn.filename != null)
                            {
                                filename = Convert.ToString(input.input.fsDownloadIn.filename);
                            }
                            if (input.input.fsDownloadIn != null && input.input.fsDownloadIn.file_qury_no != null)
                            {
                                subPath = Convert.ToString(input.input.fsDownloadIn.file_qury_no);
                            }
                        }
                        // A missing or empty filename fails with Success = false before any path
                        // work. An empty subPath is allowed.
                        if (string.IsNullOrEmpty(filename))
                        {
                            result = new WebApiResult<InsuranceApiOutput>
                            {
                                ErrorCode = "WINlyb0006000065",
                                Message = "参数中未包含file_name！",
                                Success = false
                            };
                        }
                        else
                        {
                            //文件地址处理
                            var downloadRoot = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, "YBDDownload"));
                            // Forward slashes in subPath become backslashes, and GetFullPath
                            // resolves any ".." segments. For example, subPath "a/b" with filename
                            // "x.txt" gives <root>\a\b\x.txt, while "../x" resolves outside the
                            // root.
                            var downloadPath = Path.GetFullPath(Path.Combine(downloadRoot, subPath.Replace("/", "\\"), filename));
                            // A trailing separator is added so that a sibling such as
                            // <app>\YBDDownloadX\f does not pass the prefix test. A path equal to
                            // the root itself also fails.
                            var downloadRootPrefix = downloadRoot.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                            // The comparison ignores case, so any resolved path not under the
                            // download root is rejected with Success = false.
                            if (!downloadPath.StartsWith(downloadRootPrefix, StringComparison.OrdinalIgnoreCase))
                            {
                                result = new WebApiResult<InsuranceApiOutput>
                                {
                                    ErrorCode = "WINlyb0006000065",
                                    Message = "文件路径无效！",
                                    Success = false
                                };
                            }
                            else
                            {
                                FileInfo fiDownloadPath = new FileInfo(downloadPath);
                                // The target folder is created here even in the Test environment,
                                // where no file is written.
                                if (!Directory.Exists(fiDownloadPath.DirectoryName))
                                {
                                    Directory.CreateDirectory(fiDownloadPath.DirectoryName);
                                }
                                //** 写入文件**
                                if (InsuranceContext.Instance.InsuranceSetting.Environment == InsuranceEnvironmentName.Test)
                                {
                                    // The Test replay always reports success, whatever infcode the
                                    // logged reply holds.
                                    InsuranceApiOutput output = Common.ConvertUtil.DeserializeJsonToObject<InsuranceApiOutput>(InsuranceCommonService.ReadInsuranceLog(input.config.area, input.common.infno));
                                    result = new WebApiResult<InsuranceApiOutput>
                                    {
                                        ErrorCode = string.Empty,
                                        Success = true,
                                        Message = string.Empty,
                                        InnerData = output
                                    };

                                }
                                else
                                {
                                    // The handler gets the validated full path and is expected to
                                    // write the downloaded file there.
                                    var output = insApi.DownloadBusinessHandle(input, downloadPath);
                                    result = new WebApiResult<InsuranceApiOutput>
                                    {
                                        ErrorCode = output?.infcode == 0 ? string.Empty : "WINlyb0006000065",
                                        Success = true,
                                        Message = output?.err_msg,
                                        InnerData = new InsuranceApiOutput()
                                        {
                                            infcode = output?.infcode ?? 0,
                                            err_msg = output?.err_msg,
                                            output = output?.output
                                        }
                                    };
                                }
                            }
                        }
                    }
                }
            }
            // The end log records the whole result, but not for operate_type "6" or for the early
            // returns above.
            if (input.config.operate_type != "6")
            {
                logger.Info("==========调用医保接口结束=========\r\n" + Newtonsoft.Json.JsonConvert.SerializeObject(result));
            }
            // Except for the unknown-area, missing-filename and invalid-path cases, Success is
            // true here, and failure shows only in ErrorCode.
            return result;
        }
    }
}
