/*
 * Wraps the client's login, account, device, update, media-token and live-room HTTP calls as
 * static methods over ApiRequester. Nearly every method builds an input object from the shared
 * AppBaseConfig.Instance settings, gets a fresh header dictionary from CreateSidHeader, and passes
 * URL, input, headers, a log name and usually a retry count to ApiRequester.ApiRequest. Some
 * methods also write results back into AppBaseConfig.Instance: the organization list, doctor info,
 * the STS token cache and the speech token. QueryYgjCurrentLoginHumanInfoByToken reads the
 * organization list that QueryDoctorOrganize stores, so it only marks organizations when that call
 * ran first. RecordApiRequestBehavior and RecordOssFileDownloadBehavior store request timings in
 * the local database.
 */
using Galvivel.Common.Helper;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Configs;
using Galvivel.Windows.BaseModel.Models;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Contract.Models.LocalModel;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.ApiModels;
using Galvivel.Windows.Models.ApiModels.Update;
using Galvivel.Windows.Models.AdvancedMessage;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.ApiModels.CommonRequest;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.CloudConsultingRoom.Organize;
using Galvivel.Windows.Models.Common;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Models.HttpInput;
using Galvivel.Windows.Models.HttpInput.CNPrescription;
using Galvivel.Windows.Models.HttpInput.Login;
using Galvivel.Windows.Models.HttpInput.ResourcePackage;
using Galvivel.Windows.Models.Update;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.FileClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Galvivel.Windows.Service.Apis
{
    /// <summary>
    /// 公共api类，主要用于公众使用到的接口
    /// </summary>
    public static class CommonApi
    {
        #region 获取0.1更新配置
        /// <summary>
        /// 公众client更新配置
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<ClientUpdateViewModel> GetAppClientUpdateViewModel()
        {
            // A new header dictionary is built on every call, so each request carries its own sid.
            // With no product id passed, CreateSidHeader adds no access-token entry.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // productId and manageProductId both come from one ProductInfo lookup on the
            // configured client type. clientId is the enum member's name as text, not its numeric
            // value.
            ClientUpdateInput clientUpdateInput = new ClientUpdateInput
            {
                clientId = AppBaseConfig.Instance.ClientType.ToString(),
                appClientId = AppBaseConfig.Instance.AppClientId,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };

            // RecordApiRequestBehavior is passed as the header callback, whose AfterActonArgs
            // parameter carries the start time, end time, URL and result that it saves locally. No
            // retryTime is given, so the requester's default applies.
            var requestResult = ApiRequester.ApiRequest<ClientUpdateViewModel, ClientUpdateInput>(AppUrls.Login.GetClientUpdateSetting, clientUpdateInput, sidHeader, "GetAppClientUpdateViewModel", header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 获取0.2 公众版client获取信息
        /// <summary>
        /// 公众版client获取信息
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<AppClientInfoViewModel> GetAppClientInfo()
        {
            // Unlike the update-settings call, this input carries no appClientId, only the product
            // ids and the client type.
            AppClientInfoInput model = new AppClientInfoInput
            {
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };
            // clientType is assigned after the initializer, but the outcome is the same: the enum
            // name of the configured client type.
            model.clientType = AppBaseConfig.Instance.ClientType.ToString();

            Dictionary<string, string> sidHeader = CreateSidHeader();
            // The requester's result is returned as is, failed or not, so callers must check
            // Success before reading InnerData.
            var requestResult = ApiRequester.ApiRequest<AppClientInfoViewModel, AppClientInfoInput>(AppUrls.Login.QueryAppClientInfo, model, sidHeader, "GetAppClientInfo", header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 获取0.3 分配workerId
        /// <summary>
        /// 分配workerId
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<string> AssignWorkerId()
        {
            // The header comes before device information is read. Hardware details are collected
            // at call time on each invocation and are not cached here.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // localDeviceInfo supplies both the raw MAC address and the cpu, disk, memory, screen
            // and model fields sent below.
            var localDeviceInfo = ComputerDeviceInfo.GetDeviceInfo();
            // The MAC address is MD5-hashed before use as deviceId and hardwareId, while the raw
            // address still goes out in the macAddress field.
            var macAddress = EncriptUtil.GetMD5String(localDeviceInfo.macAddress);
            // When hashing yields null or an empty string, a fixed placeholder is used instead.
            // deviceId and hardwareId are then never empty.
            macAddress = string.IsNullOrEmpty(macAddress) ? "00:00:00:00:00:00" : macAddress;
            //workerId
            var model = new
            {
                deviceId = macAddress,
                appClientId = AppBaseConfig.Instance.AppClientId,
                appId = string.Empty,
                cpu = localDeviceInfo.cpu,
                disk = localDeviceInfo.disk,
                hardwareId = macAddress,
                ip = string.Empty,
                macAddress = localDeviceInfo.macAddress,
                manufacturer = localDeviceInfo.manufacturer,
                memory = localDeviceInfo.memory,
                programId = string.Empty, //ProgramId（后台没有使用到，传""）
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                productModel = localDeviceInfo.productModel,
                screen = localDeviceInfo.screen,
                deviceType = "0003",
                remark = string.Empty
            };
            // An anonymous object is serialized, so the request type argument is object. The
            // WebApiResult<string> is returned unchanged, with the assigned id in InnerData on
            // success.
            var requestResult = ApiRequester.ApiRequest<string, object>(AppUrls.Login.AssignWorkerId, model, sidHeader, "AssignWorkerId",header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 1.0 登录页面
        /// <summary>
        /// 登录页获取验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static WebApiResult<object> GetLoginValidateCode(string phone, string token = "")
        {
            // The optional token is sent as smsSign and defaults to an empty string. terminalType
            // takes the configured AppClientId string, not the client-type enum.
            MobileValidateCodeInput input = new MobileValidateCodeInput
            {
                smsSign = token,
                phone = phone,
                terminalType = AppBaseConfig.Instance.AppClientId,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };
            Dictionary<string, string> sidHeader = CreateSidHeader();

            // retryTime: 2 is passed to the requester, and the call is also logged through
            // RecordApiRequestBehavior.
            var requestResult = ApiRequester.ApiRequest<object, MobileValidateCodeInput>(AppUrls.Login.GetValidateCodeUrl, input, sidHeader, "GetLoginValidateCode", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 1.1 登录页--账号密码登录
        /// <summary>
        /// 密码登录与短信密码登录
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="validateCode">验证码</param>
        /// <returns></returns>
        public static WebApiResult<LoginViewModel> SmsDoLogin(AppClientType clientType, string userName, string password, string validateCode, int loginType)
        {
            //productId
            LoginInput middlePlatformInput = new LoginInput
            {
                loginCode = validateCode,
                userName = userName,
                password = EncriptUtil.GetMD5String(password),
                productId = ProductInfo.GetProductId(clientType),
                manageProductId = ProductInfo.GetProductId(clientType),
                terminalType = ProductInfo.GetAppClientId(clientType)
            };
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // The password-login URL is the default. Any loginType other than 2 keeps it.
            var url = AppUrls.Login.PasswordDoLoginUrl;
            // A loginType of 2 switches only the URL. The same input, including the hashed
            // password and loginCode, is sent either way.
            if (loginType == 2) //短信密码登录
            {
                url = AppUrls.Login.SmsdologinUnPassword;
            }
            // The log name stays "SmsDoLogin" whichever URL was chosen, so the two login kinds
            // share one log name.
            var requestResult = ApiRequester.ApiRequest<LoginViewModel, LoginInput>(url, middlePlatformInput, sidHeader, "SmsDoLogin", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 6.1 主页面-->获取系统当前时间戳（大约22:30更新）
        /// <summary>
        /// 主页面-->获取系统当前时间戳
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<object> QueryServerUnixTimestamp()
        {
            // This request passes no header callback, so it never reaches RecordApiRequestBehavior
            // and leaves no timing row.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // An empty object is sent as the body. The timestamp comes back untyped in InnerData,
            // and the caller must convert it.
            var requestResult = ApiRequester.ApiRequest<object, object>(AppUrls.Login.QueryServerUnixTimestamp, new object(), sidHeader, "QueryServerUnixTimestamp", retryTime: 2);
            return requestResult;
        }
        #endregion

        #region 12.3 主页-->获取工具栏列表
        /// <summary>
        /// 获取工具栏列表
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<AppDomainToolbarModel> GetToolbar(string appCode, string roleType = "")
        {
            // If appCode does not parse as an AppClientType name or number, TryParse leaves
            // appEunType at the enum's default value. The product ids below are then looked up for
            // that default.
            Enum.TryParse(appCode, out AppClientType appEunType);
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // clientId is sent exactly as passed in. The product ids come from the parsed enum, so
            // both depend on the same appCode.
            ToolbarInput model = new ToolbarInput
            {
                clientId = appCode,
                productId = ProductInfo.GetProductId(appEunType),
                manageProductId = ProductInfo.GetProductId(appEunType),
                roleType = roleType
            };
            // roleType defaults to an empty string, and it is sent even when the caller does not
            // supply it.
            var requestResult = ApiRequester.ApiRequest<AppDomainToolbarModel, ToolbarInput>(AppUrls.Login.GetToolbarMenus, model, sidHeader, "GetToolbar", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        /// <summary>
        /// 获取活动工具栏列表
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<AppDomainToolbarModel> GetPortalToolbar()
        {
            var enumTest = AppBaseConfig.Instance.ClientType.ToString();
            // Unlike GetToolbar, the portal variant reads the client type from configuration and
            // sends no roleType.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            ToolbarInput model = new ToolbarInput
            {
                clientId = AppBaseConfig.Instance.ClientType.ToString(),
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };
            // The log name here is "GetPortalToolbarMenus", not the method name.
            var requestResult = ApiRequester.ApiRequest<AppDomainToolbarModel, ToolbarInput>(AppUrls.Login.GetPortalToolbarMenus, model, sidHeader, "GetPortalToolbarMenus", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 获取医生用户信息（0.9）2020/10/28
        /// <summary>
        /// 使用token获取登陆用户信息
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<UserInfoModel> GetUserInfo(AppClientType clientType)
        {
            // The user is identified by the token the request carries. The body holds only product
            // ids derived from the clientType argument.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            ManageProductInput manageProductInput = new ManageProductInput { productId = ProductInfo.GetProductId(clientType), manageProductId = ProductInfo.GetProductId(clientType) };
            var requestResult = ApiRequester.ApiRequest<UserInfoModel, ManageProductInput>(AppUrls.Login.SelectHumanByToken, manageProductInput, sidHeader, "GetUserInfo", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 0.9 公众获取app消息配置
        /// <summary>
        /// 获取app消息配置
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<AdvancedMessageSettingsResultModel> QueryAppMessageTypeSettingAndChannel()
        {
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // All three product fields, appManageProductId among them, hold the same id for the
            // configured client type.
            var input = new AdvancedMessageSettingsInput { appManageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType), productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType), manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType) };
            var requestResult = ApiRequester.ApiRequest<AdvancedMessageSettingsResultModel, AdvancedMessageSettingsInput>(AppUrls.Login.QueryAppMessageTypeSettingAndChannel, input, sidHeader, "QueryAppMessageTypeSettingAndChannel", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 0.9 系统启动时获取药护通智能机构信息
        /// <summary>
        /// 获取药护通智能机构信息
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<List<CurrentLoginHumanOrganizeOutput>> QueryDoctorOrganize()
        {
            // By default an empty object is sent, which applies no organization-type filter.
            object param = new object();
            //智能医师需要过滤公众版换同一医生名下的无需机构
            if (AppBaseConfig.Instance.ClientType == AppClientType.AI)
            {
                param = new { organizeTypes = new List<string> { "6" } };
            }

            Dictionary<string, string> sidHeader = CreateSidHeader();
            // No header callback is passed, so this call is not logged to the local database.
            var requestResult = ApiRequester.ApiRequest<List<CurrentLoginHumanOrganizeOutput>, object>(AppUrls.Login.QueryStaffOrganizeUrl, param, sidHeader, "QueryDoctorOrganize", retryTime: 2);
            // The property pattern is false when requestResult is null, so a null result neither
            // throws nor touches configuration.
            if (requestResult is {Success: true })
            {
                // On success the whole organization list in AppBaseConfig is replaced by the
                // mapped result. QueryYgjCurrentLoginHumanInfoByToken later flags the current
                // organization in this list.
                AppBaseConfig.Instance.Organizations = requestResult.InnerData.MapToList<CurrentLoginHumanOrganizeOutput, LoginUserOrganizeModel>();
            }
            return requestResult;
        }

        /// <summary>
        /// 登陆后医生信息使用token在药护通获取信息
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<CurrentLoginHumanInfoOutput> QueryYgjCurrentLoginHumanInfoByToken()
        {
            // An empty object is sent; the server identifies the doctor from the token the request
            // carries.
            object param = new object();
            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<CurrentLoginHumanInfoOutput, object>(AppUrls.Login.QueryYgjCurrentLoginHumanInfoByToken, param, sidHeader, "QueryYgjCurrentLoginHumanInfoByToken", retryTime: 2);
            if (requestResult is { Success: true })
            {
                // DoctorInfo is overwritten only on success. A failed call leaves the earlier
                // value in place.
                AppBaseConfig.Instance.DoctorInfo = requestResult.InnerData.MapTo<LoginUserDoctorInfo>();
                // The organization flags are refreshed only when QueryDoctorOrganize has already
                // filled the list; otherwise this step is skipped.
                if (AppBaseConfig.Instance.Organizations != null)
                {
                    // Every organization is visited, so the flag ends up true on matches and false
                    // on all others. If no caOrganizeId equals staffCaOrganizeId, none are
                    // flagged.
                    foreach (var item in AppBaseConfig.Instance.Organizations)
                    {
                        // staffCaOrganizeId from the response is compared with each organization's
                        // caOrganizeId. More than one match would set the clinic name and save the
                        // file once for each.
                        if (requestResult.InnerData.staffCaOrganizeId == item.caOrganizeId) //当前登陆的医生机构
                        {
                            // The user's clinic name is caOrganizeName with shopName in full-width
                            // parentheses. For example, "North" and "Shop 2" give "North（Shop 2）".
                            // UserInfo is not checked for null here.
                            item.IsCurrentLoginOrganize = true;
                            //修改现在登陆的机构
                            AppBaseConfig.Instance.UserInfo.clinicName = item.caOrganizeName + $"（{item.shopName}）";
                            //给SuperDog类的Clinic字段赋值
                            var userInfo = CommonUtils.ReadConfig<SuperDogInfoModel>("userInfo.json") ?? new SuperDogInfoModel();
                            // userInfo.json is read first, with a new model when it is missing or
                            // unreadable. Changing only Clinic keeps the file's other fields when
                            // it is saved.
                            userInfo.Clinic = item.caOrganizeName;
                            // The file is written back at once for each matching organization.
                            CommonUtils.SaveConfig("userInfo.json", userInfo);
                        }
                        else
                        {
                            // Clearing the flag on non-matches keeps an earlier login from leaving
                            // a stale current organization.
                            item.IsCurrentLoginOrganize = false;
                        }
                    }
                }
            }
            return requestResult;
        }
        #endregion

        #region 0.9 机构切换（药护通）
        /// <summary>
        /// 机构切换（药护通）
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<CurrentLoginHumanInfoOutput> ChangeYgjStaffOrganize(ChangeDoctorOrganizeInput model)
        {
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // The response holds the new login-human info, but unlike
            // QueryYgjCurrentLoginHumanInfoByToken this method updates no configuration. Callers
            // must refresh DoctorInfo and the flags themselves.
            var requestResult = ApiRequester.ApiRequest<CurrentLoginHumanInfoOutput, ChangeDoctorOrganizeInput>(AppUrls.Login.ChangeYgjStaffOrganize, model, sidHeader, "ChangeYgjStaffOrganize", retryTime: 2);
            return requestResult;
        }
        #endregion

        #region 12.2 退出登录
        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<object> LoseUserLogin()
        {
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // The current token is read from AppBaseConfig.Instance.LoginInfo and sent in the
            // body, so LoginInfo must be set when this runs. No header callback is passed.
            var requestResult = ApiRequester.ApiRequest<object, object>(AppUrls.Login.LoseLogin, new { token = AppBaseConfig.Instance.LoginInfo.token }, sidHeader, "LoseLogin", retryTime: 2);
            return requestResult;
        }
        #endregion

        #region 获取第三方功能权限

        /// <summary>
        /// 获取第三方功能权限
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<List<ThirdModulePurviewModel>> QueryThirdModulePurview()
        {
            // Up to three outer attempts are made, each with retryTime: 2 passed on. A new input
            // and a new sid are built on each pass.
            for (var i = 0; i < 3; i++)
            {
                AppTypeInput appTypeInput = new AppTypeInput
                {
                    appType = AppBaseConfig.Instance.ClientType.ToString(),
                    productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                    manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
                };
                Dictionary<string, string> sidHeader = CreateSidHeader();
                // This is the same request on every pass. Only the sid differs.
                var requestResult = ApiRequester.ApiRequest<List<ThirdModulePurviewModel>, AppTypeInput>(AppUrls.Login.QueryThirdModulePurviewUrl, appTypeInput, sidHeader, "QueryThirdModulePurview", retryTime: 2, header: RecordApiRequestBehavior);
                // The loop stops at the first non-null result, whether it succeeded or failed.
                // Only a null result leads to another attempt.
                if (requestResult != null)
                {
                    return requestResult;
                }
            }
            // Null is returned only when all three attempts gave null. Callers must handle null as
            // well as a failed result.
            return null;
        }
        #endregion

        #region 视频会诊login(暂时废弃--使用药护tim的sig)
        /// <summary>
        /// 视频会诊login
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<string> BroadcastLogin()
        {
            // Only the sid header is used; the user is identified by the id in the body.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // UserInfo.id is used when present, and caId otherwise. If UserInfo itself is null,
            // both reads give null and the id sent is null.
            var id = string.IsNullOrEmpty(AppBaseConfig.Instance.UserInfo?.id) ? AppBaseConfig.Instance.UserInfo?.caId : AppBaseConfig.Instance.UserInfo?.id;
            // A string dictionary is sent instead of a typed model. It holds the id and the two
            // product ids, both taken from the configured client type.
            var model = new Dictionary<string, string> { { "id", id }, { "productId", ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType) }, { "manageProductId", ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType) } };
            var requestResult = ApiRequester.ApiRequest<string, Dictionary<string, string>>(AppUrls.Login.LiveBroadcastUserSigUrl, model, sidHeader, "BroadcastLogin", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 获取跟医生的Sig（视频通话需要获取sig）
        /// <summary>
        /// 获取跟医生的Sig（视频通话需要获取sig）
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<UserSigViewModel> GetTimUserSig()
        {
            // A fresh sid header is built. The sdkAppId sent below is read from SystemConfigs, so
            // SystemConfigs must be loaded before this runs.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            var model = new
            {
                sdkAppId = AppBaseConfig.Instance.SystemConfigs.ImAppKey,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };
            // The response model carries the sig for the video call. This method does not store it
            // in configuration.
            var requestResult = ApiRequester.ApiRequest<UserSigViewModel, object>(AppUrls.Login.ImLoginUrl, model, sidHeader, "GetTimUserSig", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 扫码登陆地址获取
        /// <summary>
        /// 扫码登陆地址获取
        /// </summary>
        /// <returns></returns>
        public static List<QrCodeLoginUrlViewModel> GetQrCodeLoginUrl(string appName)
        {
            // clientType is fixed at 2, no matter what the configured client type is, and only
            // appName varies per call.
            QrCodeLoginUrlInput model = new QrCodeLoginUrlInput { clientType = 2, appName = appName };//微信登陆不需要传address
            var url = AppUrls.Login.QrCodeLoginUrl;
            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<List<QrCodeLoginUrlViewModel>, QrCodeLoginUrlInput>(url, model, sidHeader, "QrCodeLoginUrl", retryTime: 2, header: RecordApiRequestBehavior);
            // On failure or a null result an empty list is returned, not null. Callers cannot tell
            // a failed request from an empty answer.
            if (requestResult is { Success:true})
            {
                return requestResult.InnerData;
            }
            return new List<QrCodeLoginUrlViewModel>();
        }
        #endregion

        #region 设计11.4  创建账号页面验证码
        /// <summary>
        /// 创建账号页面验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static WebApiResult<VerificationCodeResultModel> GetCreateAccountValidateCode(string phone, string token = "")
        {

            // This input has no manageProductId, unlike the login-code request. The phone,
            // configured AppClientId and optional token are sent.
            CreateAccountVerificationCodeInput model = new CreateAccountVerificationCodeInput
            {
                phone = phone,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                terminalType = AppBaseConfig.Instance.AppClientId,
                smsSign = token
            };

            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<VerificationCodeResultModel, CreateAccountVerificationCodeInput>(AppUrls.Login.GetCreateAccountValidateCodeUrl, model, sidHeader, "GetCreateAccountValidateCode", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 设计11.4 忘记密码验证码
        /// <summary>
        /// 忘记密码验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static WebApiResult<VerificationCodeResultModel> GetRetrievePasswordValidateCode(string phone, string token = "")
        {

            // The fields match the create-account request. Only the URL and log name differ.
            RetrievePasswordVerificationCodeInput model = new RetrievePasswordVerificationCodeInput
            {
                phone = phone,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                terminalType = AppBaseConfig.Instance.AppClientId,
                smsSign = token
            };

            Dictionary<string, string> sidHeader = CreateSidHeader();
            // The log name here is the URL property's name, not the method name.
            var requestResult = ApiRequester.ApiRequest<VerificationCodeResultModel, RetrievePasswordVerificationCodeInput>(AppUrls.Login.GetModifyPasswordValidateCodeUrl, model, sidHeader, "GetModifyPasswordValidateCodeUrl", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 设计11.4 绑定手机号验证码
        /// <summary>
        /// 绑定手机号验证码
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static WebApiResult<VerificationCodeResultModel> GetBindPhoneValidateCode(string phone, string token = "")
        {
            // The same input type as the login code is reused, but without manageProductId, and
            // the result is typed as VerificationCodeResultModel.
            MobileValidateCodeInput model = new MobileValidateCodeInput
            {
                phone = phone,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                terminalType = AppBaseConfig.Instance.AppClientId,
                smsSign = token
            };

            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<VerificationCodeResultModel, MobileValidateCodeInput>(AppUrls.Login.GetBindPhoneValidateCodeUrl, model, sidHeader, "GetBindPhoneValidateCode", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 设计 11.3  注册
        /// <summary>
        /// 注册
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<LoginViewModel> Registere(string phone, string password, string checkCode)
        {
            // The phone number is sent as both name and cellphone. The password is MD5-hashed with
            // an explicit UTF-8 encoding, and source holds the product id.
            RegisterInput model = new RegisterInput
            {
                name = phone,
                password = EncriptUtil.GetMD5String(password, Encoding.UTF8),
                smsCode = checkCode,
                cellphone = phone,
                source = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };
            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<LoginViewModel, RegisterInput>(AppUrls.Login.RegisterUrl, model, sidHeader, "Register", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 11.5 设置新密码
        /// <summary>
        /// 设置新密码
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<object> ResetPassword(string phone, string password, string checkCode)
        {
            // One password fills both pwd and newPwdCon with the same UTF-8 MD5 hash, so any
            // confirmation check happens before this call.
            ResetPasswordInput model = new ResetPasswordInput
            {
                userName = phone,
                phoneCode = checkCode,
                pwd = EncriptUtil.GetMD5String(password, Encoding.UTF8),
                newPwdCon = EncriptUtil.GetMD5String(password, Encoding.UTF8)
            };
            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<object, ResetPasswordInput>(AppUrls.Login.ResetPasswordUrl, model, sidHeader, "ResetPassword", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 11.7  绑定手机号码
        /// <summary>
        /// 绑定手机号码保存登陆信息
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static WebApiResult<LoginViewModel> BindPhone(string phone, string checkCode, string unionId)
        {
            // unionId links the phone to an existing third-party account. On success the result
            // holds login data for the caller to store.
            BindPhoneInput model = new BindPhoneInput
            {
                phone = phone,
                smsCode = checkCode,
                unionid = unionId,
                terminalType = AppBaseConfig.Instance.AppClientId,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };
            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<LoginViewModel, BindPhoneInput>(AppUrls.Login.BindPhoneUrl, model, sidHeader, "BindPhone", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }

        /// <summary>
        /// 绑定手机号码确认（用于微信中绑定手机号码管控流程）
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="checkCode"></param>
        /// <param name="unionId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static WebApiResult<LoginViewModel> BindPhoneConfirm(string phone, string checkCode, string unionId, int status)
        {
            // This matches BindPhone plus confirmStatus, which carries the caller's status value
            // through unchanged. It is posted to a separate confirm URL.
            BindPhoneConfirmInput model = new BindPhoneConfirmInput
            {
                phone = phone,
                smsCode = checkCode,
                unionid = unionId,
                confirmStatus = status,
                terminalType = AppBaseConfig.Instance.AppClientId,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            };
            Dictionary<string, string> sidHeader = CreateSidHeader();
            var requestResult = ApiRequester.ApiRequest<LoginViewModel, BindPhoneConfirmInput>(AppUrls.Login.BindPhoneConfirmUrl, model, sidHeader, "BindPhoneConfirm", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region  获取网页应用更新配置
        /// <summary>
        /// 获取网页应用更新配置
        /// </summary>
        /// <param name="clientType">应用类型</param>
        /// <param name="localVersions">本地数据库缓存的版本号</param>
        /// <returns>返回增量更新配置</returns>
        public static WebApiResult<UserWebAppUpdateSettingModel> GetWebAppUpdateSettingModel(string clientType, List<ToolbarVersionViewModel> localVersions, bool needToken = true)
        {
            // The clientType argument goes to the UpdateSettingInput constructor, while the
            // product ids come from the configured client type. localVersions tells the server
            // which versions are held locally.
            var updateSettingInput = new UpdateSettingInput(clientType)
            {
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                userVersions = localVersions
            };
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // needToken, true by default, selects the V2 URL that needs a login. False selects the
            // FromApp variant for calls made before login.
            var requestResult = ApiRequester.ApiRequest<UserWebAppUpdateSettingModel, UpdateSettingInput>(needToken ? AppUrls.Login.GetUserWebAppUpdateSettingV2 : AppUrls.Login.QueryUserWebAppUpdateSettingFromAppV2, updateSettingInput, sidHeader, "GetWebAppUpdateSettingModel", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 客户端安装上报
        /// <summary>
        /// 客户端安装上报
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<object> UpdateClientInstall(ClientInstallInput model = null, bool hasToken = true)
        {
            // When the caller gives no model, a default is built from configuration. A caller's
            // model is sent untouched.
            if (model == null)
            {
                // DeviceInfo is read without a null check for the brand and version, but with one
                // for IP. UserInfo is optional, so its fields become null before login.
                model = new ClientInstallInput
                {
                    deviceBrand = AppBaseConfig.Instance.DeviceInfo.DeviceBrand,
                    appClientId = AppBaseConfig.Instance.AppClientId,
                    deviceVersion = AppBaseConfig.Instance.DeviceInfo.DeviceVersion,
                    appVersion = AppBaseConfig.Instance.Version,
                    deviceId = AppBaseConfig.Instance.DeviceId,
                    appType = AppBaseConfig.Instance.ClientType.ToString(),
                    productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                    manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                    ip = AppBaseConfig.Instance.DeviceInfo?.IP,
                    appId = AppBaseConfig.Instance.AppId,
                    orgInfoId = AppBaseConfig.Instance.UserInfo?.id,
                    orgInfoName = AppBaseConfig.Instance.UserInfo?.name
                };
            }

            Dictionary<string, string> sidHeader = CreateSidHeader();
            // hasToken, true by default, selects the user-level install report. False selects the
            // organization-level URL.
            var url = hasToken ? AppUrls.Login.SaveClientInstallInfo : AppUrls.Login.SaveOrganizationClientInstallInfo;
            var requestResult = ApiRequester.ApiRequest<object, ClientInstallInput>(url, model, sidHeader, nameof(UpdateClientInstall), retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 客户端版本信息上报
        /// <summary>
        /// 客户端版本信息上报
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<object> UpdateClientVersion(List<ClientWebAppVersion> model)
        {
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // The version list is sent as the whole body. An empty list is sent as is, with no
            // check here.
            var requestResult = ApiRequester.ApiRequest<object, List<ClientWebAppVersion>>(AppUrls.Login.UpdateClientVersion, model, sidHeader, nameof(UpdateClientVersion), retryTime: 2,header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region 机构ID隔离-更新机构级别的h5信息
        /// <summary>
        /// 更新机构级别的h5信息
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<object> SaveOrganizationH5UpdateInfo(ClientWebAppInfo model)
        {
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // The log name is borrowed from the version-report method.
            var requestResult = ApiRequester.ApiRequest<object, ClientWebAppInfo>(AppUrls.Login.SaveOrganizationH5UpdateInfo, model, sidHeader, nameof(UpdateClientVersion), retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }
        #endregion

        #region OSS-获取STS Token
        /// <summary>
        /// 获取STS Token
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<StsTokenResultModel> QueryStsToken()
        {
            // The cache is a dictionary keyed by the time the token was fetched. Only its first
            // entry is checked.
            if (AppBaseConfig.Instance.StsToken != null)
            {
                // First() is called on the dictionary. On success this method always stores
                // exactly one entry below.
                var entityNode = AppBaseConfig.Instance.StsToken.First();
                // Comparing with default(KeyValuePair) skips an entry whose key is
                // DateTime.MinValue and whose value is null.
                if (!entityNode.Equals(default(KeyValuePair<DateTime, StsTokenResultModel>)))
                {
                    // A cached token is reused for up to 50 minutes after it was fetched. Fetched
                    // 40 minutes ago, it is returned without a request; fetched 51 minutes ago, a
                    // new one is requested.
                    if (DateTime.Now.Subtract(entityNode.Key).TotalMinutes <= 50)
                    {
                        // The cached answer is built locally with Success true and no server round
                        // trip.
                        return new WebApiResult<StsTokenResultModel>
                        {
                            InnerData = entityNode.Value,
                            Success = true
                        };
                    }
                }
            }

            Dictionary<string, string> sidHeader = CreateSidHeader();
            // An empty object is the body, since the server issues the token for the caller
            // identified by the request.
            var requestResult = ApiRequester.ApiRequest<StsTokenResultModel, object>(AppUrls.Login.GetStsTokenUrl, new object(), sidHeader, "QueryStsToken", retryTime: 2, header: RecordApiRequestBehavior);
            if (requestResult is { Success: true })
            {
                // On success the cache is replaced by a new dictionary holding one entry stamped
                // with the current time. A failed request leaves the old entry, and the next call
                // tries again.
                AppBaseConfig.Instance.StsToken = new Dictionary<DateTime, StsTokenResultModel>
                {
                    {DateTime.Now, requestResult.InnerData}
                };
            }
            return requestResult;
        }
        #endregion

        #region 获取阿里云语音识别的token
        /// <summary>
        /// 获取阿里云语音识别的token
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<SpeechTokenModel> GetSpeeckToken()
        {
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // Unlike the STS token, this one is requested again on every call. No age check is
            // made before the request.
            var requestResult = ApiRequester.ApiRequest<SpeechTokenModel, object>(AppUrls.Login.AliyunSpeeckTokenUrl, new object(), sidHeader, "GetSpeeckToken", retryTime: 2, header: RecordApiRequestBehavior);
            if (requestResult is { Success: true })
            {
                // Only a successful response overwrites SpeechToken; a failure keeps the previous
                // value.
                AppBaseConfig.Instance.SpeechToken = requestResult.InnerData;
            }
            return requestResult;
        }
        #endregion

        #region 直播相关
        /// <summary>
        /// 检查用户是否可以访问直播房间
        /// </summary>
        /// <param name="roomId"></param>
        /// <returns></returns>
        public static BroadcastRoomPropertyViewModel CheckUserAllowEnterBroadcastRoom(string roomId)
        {
            // The current product id is passed, so the header also carries that product's
            // access-token when ProductManager holds it.
            Dictionary<string, string> sidHeader = CreateSidHeader(AppBaseConfig.Instance.CurrentProductID);
            Dictionary<string, string> model = new Dictionary<string, string> { { "id", roomId } };
            var requestResult = ApiRequester.ApiRequest<BroadcastRoomPropertyViewModel, Dictionary<string, string>>(AppUrls.Login.CheckRoomPower, model, sidHeader, "CheckUserAllowEnterBroadcastRoom", retryTime: 2, header: RecordApiRequestBehavior);
            // Only the room properties are returned. A null result gives null, so callers cannot
            // tell a failed request from a denial.
            return requestResult?.InnerData;
        }

        /// <summary>
        /// 上报用户进入直播间
        /// </summary>
        /// <param name="roomId"></param>
        /// <param name="humanId"></param>
        /// <param name="type">0-直播间 1-多学科 2-科室排班 3-接诊小结</param>
        /// <returns></returns>
        public static WebApiResult<object> ReportUserEnterBroadcastRoom(string roomId, string humanId, string randomStamp, int type)
        {
            // The product id is looked up once and used for both productId and manageProductId.
            var productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType);
            Dictionary<string, string> sidHeader = CreateSidHeader();
            // type is passed through unchanged, with meanings given in the parameter docs.
            // platform is always "PC", and terminalType is the configured client type's name.
            var model = new
            {
                broadcastInfoId = roomId,
                humanId,
                type,
                randomStamp,
                platform = "PC",
                terminalType = AppBaseConfig.Instance.ClientType.ToString(),
                productId,
                manageProductId = productId
            };
            var requestResult = ApiRequester.ApiRequest<object, object>(AppUrls.Login.ReportUserEnterBroadcastRoom, model, sidHeader, "ReportUserEnterBroadcastRoom", retryTime: 2, header: RecordApiRequestBehavior);
            return requestResult;
        }

        #endregion

        #region 获取请求头sid和检查token信息
        /// <summary>
        /// 返回请求头中携带的sid与token信息
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> CreateSidHeader(string productId = "")
        {
            // Every header gets a new sid of "pc" plus a generated UUID, along with a fixed
            // protocol-version of "2.0".
            Dictionary<string, string> sidHeader = new Dictionary<string, string>
            {
                {"sid",  $"pc{LidGenerator.UUID()}"},
                {"protocol-version", "2.0"}
            };

            // An access-token is added only when a productId is given. Called with no argument,
            // which is the usual case here, the header holds just these two entries.
            if (!string.IsNullOrEmpty(productId))
            {
                var productManager = AppBaseConfig.Instance.ProductManager;
                // The == true comparison treats a null ProductManager the same as a missing key,
                // so no token is added and nothing throws.
                if (productManager?.ContainsKey(productId) == true)
                {
                    // The stored product is cast with as and then dereferenced, so the entry must
                    // be a PortalProduct. A null LoginViewModel only adds a null token value.
                    var product = productManager[productId] as PortalProduct;
                    sidHeader.Add("access-token", product.LoginViewModel?.token);
                }
            }
            return sidHeader;
        }
        #endregion 

        #region  api接口的耗时记录到本地数据库 RecordApiRequestBehavior
        /// <summary>
        ///  api接口的耗时记录到本地数据库
        /// </summary>
        /// <param name="args"></param>
        public static void RecordApiRequestBehavior(AfterActonArgs args)
        {
            // Every exception is swallowed, so a local database failure never reaches the request
            // that triggered the logging.
            try
            {
                // A null args is skipped and nothing is written.
                if (args != null)
                {
                    // IP and user id are read from configuration at logging time, not taken from
                    // args. Both are null when DeviceInfo or UserInfo is missing, and urlType
                    // marks these rows as API requests.
                    DbService.GetInstance().SaveApiRequestBehaviors(new ApiRequestBehaviorInput
                    {
                        endTime = args.endTime,
                        startTime = args.startTime,
                        ip = AppBaseConfig.Instance.DeviceInfo?.IP,
                        protocolType = args.protocolType,
                        result = args.result,
                        url = args.url,
                        userId = AppBaseConfig.Instance.UserInfo?.id,
                        urlType= "lonchapiurl"
                    });
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 用于记录Oss文件的下载时间
        /// <summary>
        /// 用于记录Oss文件的下载时间
        /// </summary>
        /// <param name="args"></param>
        public static void RecordOssFileDownloadBehavior(AfterDownloadFileActonArgs args)
        {
            // The structure matches RecordApiRequestBehavior, and errors are swallowed the same
            // way.
            try
            {
                if (args != null)
                {
                    // The same table is written with a different urlType, which tells
                    // file-download rows apart from API request rows.
                    DbService.GetInstance().SaveApiRequestBehaviors(new ApiRequestBehaviorInput
                    {
                        endTime = args.endTime,
                        startTime = args.startTime,
                        ip = AppBaseConfig.Instance.DeviceInfo?.IP,
                        protocolType = args.protocolType,
                        result = args.result,
                        url = args.url,
                        userId = AppBaseConfig.Instance.UserInfo?.id,
                        urlType= "resfileurl"
                    });
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 药健介绍视频列表接口
        /// <summary>
        /// The current product's access-token is attached. No header callback is passed, so the
        /// call is not logged locally.
        /// </summary>
        public static WebApiResult<List<ShortVideoViewModel>> QueryShortVideosPlayList(ShortVideoViewModel model)
        {
            // With the current product id passed, the access-token is included when ProductManager
            // holds that product.
            Dictionary<string, string> sidHeader = CreateSidHeader(AppBaseConfig.Instance.CurrentProductID);
            var requestResult = ApiRequester.ApiRequest<List<ShortVideoViewModel>, ShortVideoViewModel>(AppUrls.Login.QueryShortVideosPlayListUrl, model, sidHeader, "QueryShortVideosPlayList", retryTime: 2);
            return requestResult;
        }
        #endregion

        #region 查询药健介绍视频观看记录
        /// <summary>
        /// 查询药健介绍视频观看
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<List<ShortVideoPalyRecordViewModel>> QueryShortVideosMorePlayRecord(QueryVideoPlayRecordInput model)
        {
            // The caller's query model is forwarded unchanged, and the header carries the current
            // product's token.
            Dictionary<string, string> sidHeader = CreateSidHeader(AppBaseConfig.Instance.CurrentProductID);
            var requestResult = ApiRequester.ApiRequest<List<ShortVideoPalyRecordViewModel>, QueryVideoPlayRecordInput>(AppUrls.Login.QueryShortVideosMorePlayRecordUrl, model, sidHeader, "QueryShortVideosMorePlayRecord", retryTime: 2);
            return requestResult;
        }
        #endregion

        #region 保存药健介绍视频观看记录
        /// <summary>
        /// 保存药健介绍视频观看
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<object> SaveWatchVideoRecord(VideosPlayRecord model)
        {
            // The play record is posted as given. The result carries no data the method uses.
            Dictionary<string, string> sidHeader = CreateSidHeader(AppBaseConfig.Instance.CurrentProductID);
            var requestResult = ApiRequester.ApiRequest<object, VideosPlayRecord>(AppUrls.Login.SaveShortVideosPlayRecordUrl, model, sidHeader, "SaveWatchVideoRecord", retryTime: 2);
            return requestResult;
        }
        #endregion

        #region openApi-获取公钥
        /// <summary>
        /// 获取公钥
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<string> GetPublicKey()
        {
            // terminalType is fixed at 0. secretType: 0 is passed with no retryTime, so the
            // requester's default applies.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            GetPublicKeyInput model = new GetPublicKeyInput
            {
                terminalType = 0
            };
            // The result's InnerData holds the public key as a string.
            var requestResult = ApiRequester.ApiRequest<string, GetPublicKeyInput>(AppUrls.Login.GetPublicKey, model, sidHeader, "GetPublicKey", secretType: 0);
            return requestResult;
        }
        #endregion

        #region openApi重置公钥
        /// <summary>
        /// 重置公钥
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<string> ResetPublicKey()
        {
            Dictionary<string, string> sidHeader = CreateSidHeader();
            GetPublicKeyInput model = new GetPublicKeyInput
            {
                terminalType = 0
            };
            // The request matches GetPublicKey and goes only to the reset URL.
            var requestResult = ApiRequester.ApiRequest<string, GetPublicKeyInput>(AppUrls.Login.ResetPublicKey, model, sidHeader, "ResetPublicKey", secretType: 0);
            return requestResult;
        }
        #endregion

        #region openApi保存私钥
        /// <summary>
        /// 保存私钥
        /// </summary>
        /// <returns></returns>
        public static WebApiResult<string> SaveSymmetricKey(string symmetricKey)
        {
            // The symmetric key is posted with secretType: 1, unlike the two public-key calls, and
            // with retryTime: 1.
            Dictionary<string, string> sidHeader = CreateSidHeader();
            SaveSymmetricKeyInput model = new SaveSymmetricKeyInput
            {
                symmetricKey = symmetricKey
            };
            var requestResult = ApiRequester.ApiRequest<string, SaveSymmetricKeyInput>(AppUrls.Login.SaveSymmetricKey, model, sidHeader, "SaveSymmetricKey", secretType: 1, retryTime: 1);
            return requestResult;
        }
        #endregion


        /// <summary>
        /// 获取本机外网 IP
        /// </summary>
        public static string GetClientIP()
        {
            // The default comes from SystemConst.DefaultIp. It is returned whenever the lookup
            // throws, returns nothing, or returns text that is not an address.
            var myIpUrl = SystemConst.DefaultIp;
            try
            {
                Dictionary<string, string> sidHeader = CreateSidHeader();
                var responseUri = string.Empty;
                // A plain GET with no parameters. responseUri is an out value that this method
                // does not read.
                var pageContent = HttpUtils.Get(AppUrls.ThirdParty.GetInternetIp, new Dictionary<string, object>(), out responseUri);
                var reg = "^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
                // The whole body must be the address. A page with any other text around the
                // address fails the anchored pattern, and the default is kept.
                if (!string.IsNullOrEmpty(pageContent) && Regex.IsMatch(pageContent, reg))
                {
                    myIpUrl = pageContent;
                }
            }
            catch (Exception)
            {
            }
            // Every failure is swallowed, so this method never throws and always returns a string.
            return myIpUrl;
        }
    }
}
