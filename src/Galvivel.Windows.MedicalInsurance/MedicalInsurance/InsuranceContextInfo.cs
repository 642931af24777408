using System.Net.NetworkInformation;
using System.Net.Sockets;
using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// Settings and session state held as InsuranceContext.Instance.InsuranceSetting.
    /// InsuranceConfigSettings.InitConfigSettings fills the configuration part. Account,
    /// institution and token fields keep their defaults until assigned, with tokens starting as
    /// empty strings and DataSourceType as Clinic.
    /// </summary>
    public class InsuranceContextInfo
    {
        #region 基础信息

        /// <summary>
        /// 本地化版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 内部版本号
        /// </summary>
        public int InnerVerion { get; set; }

        /// <summary>
        /// 数据储存类型
        /// </summary>
        public DBType DatabaseType { get; set; }

        /// <summary>
        /// 数据储存连接串
        /// </summary>
        public string DatabaseConnectionString { get; set; }

        /// <summary>
        /// 环境名称
        /// </summary>
        public InsuranceEnvironmentName Environment { get; set; }

        /// <summary>
        /// 前置机所属科区
        /// </summary>
        public InsuranceArea Area { get; set; }

        /// <summary>
        /// 是否必输请求密码
        /// </summary>
        public bool IsRequirePwdWhenSettle { get; set; }

        /// <summary>
        /// 是否开启代理
        /// </summary>
        public bool IsProxy { get; set; }

        /// <summary>
        /// 代理服务器地址
        /// </summary>
        public string ProxyUrl { get; set; }

        /// <summary>
        /// 数据提供者
        /// </summary>
        public bool IsWebApi { get; set; }

        /// <summary>
        /// 是否记录1901交易日志
        /// </summary>
        public bool Record1901Log { get; set; }

        #endregion

        #region 接口

        /// <summary>
        /// 医保局测试地址：http://10.47.0.126:8080
        /// </summary>
        public string InsuranceApiUrl { get; set; }

        /// <summary>
        /// 吉林省药品追溯码全流程监管系统 - 医药机构用药数据采集接入
        /// </summary>
        public string InsuranceInventoryApiUrl { get; set; }

        /// <summary>
        /// 网关地址
        /// </summary>
        public string GatewayUrl { get; set; }

        /// <summary>
        /// 药房服务地址
        /// </summary>
        public string PharmacyUrl { get; set; }

        /// <summary>
        /// 诊间服务场景地址
        /// </summary>
        public string ClinicUrl { get; set; }

        /// <summary>
        /// 移动支付定点机构编码
        /// </summary>
        public string ForeignOrgID { get; set; }

        /// <summary>
        /// 电子凭证测试环境：http://10.46.0.1:8081/localcfc/api/hsecfc/localQrCodeQuery
        /// </summary>
        public string ElectronicVoucherUrl { get; set; }

        /// <summary>
        /// 电子处方测试环境：http://10.49.24.54:8080/epc/api
        /// </summary>
        public string ElectronicPrescriptionUrl { get; set; }

        /// <summary>
        /// 身份证读卡器Socket地址
        /// </summary>
        public string ReadCardSocketUrl { get; set; }

        /// <summary>
        /// Taken from the isTools argument of InitConfigSettings.
        /// </summary>
        public bool IsTool { get; set; }

        #endregion

        #region 医疗机构基本信息

        /// <summary>
        /// 本机IP地址
        /// </summary>
        public string Ip
        {
            // Resolved lazily on first read and cached in the ip field afterwards.
            get
            {
                // When no IPv4 address exists, ip stays null and the scan repeats on every read.
                if (string.IsNullOrEmpty(ip))
                {
                    // Adapters are scanned in the order GetAllNetworkInterfaces returns them,
                    // including loopback and adapters that are down, so the first IPv4 hit may
                    // come from either.
                    foreach (NetworkInterface Interface in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // This loop variable shadows the field, which is why the assignment below
                        // goes through this.ip.
                        foreach (UnicastIPAddressInformation ip in Interface.GetIPProperties().UnicastAddresses)
                        {
                            // Only IPv4 addresses are taken; IPv6 entries are skipped.
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                this.ip = ip.Address.ToString();
                                // This break leaves only the address loop. The check below then
                                // ends the adapter loop.
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(this.ip))
                        {
                            break;
                        }
                    }
                }

                // Null when no adapter has an IPv4 address.
                return ip;
            }
        }

        /// <summary>
        /// Cache for Ip. It is never reset, so an address change after the first read is not seen.
        /// </summary>
        private string ip;

        /// <summary>
        /// 账号
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string AccountPwd { get; set; }

        /// <summary>
        /// 医疗机构编码
        /// </summary>
        public string InstitutionCode { get; set; }

        /// <summary>
        /// 医疗机构名称
        /// </summary>
        public string InstitutionName { get; set; }

        /// <summary>
        /// 参保机构编码
        /// </summary>
        public string InsureCode { get; set; }

        /// <summary>
        /// 经办人证件号
        /// </summary>
        public string Certno { get; set; }

        /// <summary>
        /// 经办人编码
        /// </summary>
        public string PracPsnCode { get; set; }

        /// <summary>
        /// 经办人姓名
        /// </summary>
        public string PracPsnName { get; set; }

        /// <summary>
        /// 经办人证件类型
        /// </summary>
        public string PracPsnType { get; set; }

        /// <summary>
        /// 开单科室编码
        /// </summary>
        public string DepartmentCode { get; set; }

        /// <summary>
        /// 开单科室名称
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// 就诊地区编码
        /// </summary>
        public string MdtrtareaAdmvs { get; set; }

        #endregion

        #region 因哈配置

        /// <summary>
        /// 因哈平台用户名
        /// </summary>
        public string InsUserId { get; set; }

        /// <summary>
        /// 因哈平台密码
        /// </summary>
        public string InsPassword { get; set; }

        /// <summary>
        /// 因哈平台APPId
        /// </summary>
        public string InsAppId { get; set; }

        /// <summary>
        /// 因哈平台私钥证书
        /// </summary>
        public string InsClientPrivteKey { get; set; }

        /// <summary>
        /// 因哈平台秘钥
        /// </summary>
        public string InsAppSecret { get; set; }

        /// <summary>
        /// 电子处方AppId
        /// </summary>
        public string EpAppId { get; set; }

        /// <summary>
        /// 电子处方秘钥
        /// </summary>
        public string EpAppSecret { get; set; }

        /// <summary>
        /// 电子处方平台私钥证书
        /// </summary>
        public string EpClientPrivteKey { get; set; }

        /// <summary>
        /// AccessToken过期时间
        /// </summary>
        public DateTime AccessTokenExpiresTime { get; set; }

        /// <summary>
        /// SignNo过期时间
        /// </summary>
        public DateTime SignExpiresTime { get; set; }

        #endregion

        #region 数据来源

        /// <summary>
        /// 数据来源类型
        /// </summary>
        public DataSourceType DataSourceType { get; set; } = DataSourceType.Clinic;

        #endregion

        #region 服务端Token

        /// <summary>
        /// 内部系统Token
        /// </summary>
        public string InternalSystemToken { get; set; } = string.Empty;

        /// <summary>
        /// AccessToken
        /// </summary>
        public string AccessToken { get; set; } = string.Empty;

        /// <summary>
        /// SignNo
        /// </summary>
        public string SignNo { get; set; } = string.Empty;

        #endregion
    }
}
