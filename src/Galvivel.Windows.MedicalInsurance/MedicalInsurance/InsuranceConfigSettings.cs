/*
 * Assembles the runtime insurance settings and publishes them on the InsuranceContext singleton.
 * Values are resolved in layers: app settings come first, and where a setting is empty a built-in
 * default chosen by the Environment setting is used. When the user JSON file yields an object, its
 * fields then replace area, proxy, data source and the three insurance service addresses. The
 * result is one new InsuranceContextInfo, so InitConfigSettings must run before anything reads
 * InsuranceSetting, which stays null until then. Calling it again discards any account, token or
 * institution data set on the previous object.
 */
using Galvivel.Windows.Common.Enums;
using System.Configuration;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Common.Utils;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public class InsuranceConfigSettings
    {
        public static void InitConfigSettings(
            InsuranceArea area,
            string version,
            int innerVersion,
            bool isTools = false)
        {
            // Convert.ToInt32 turns a missing Environment key (null) into 0, so the environment
            // becomes the zero value of the enum; a non-numeric value throws FormatException.
            InsuranceEnvironmentName environment =
                (InsuranceEnvironmentName)System.Convert.ToInt32(ConfigurationManager.AppSettings["Environment"]);
            // A non-empty app setting wins; otherwise the Test environment gets one built-in
            // address and every other environment gets the other. The next two addresses follow
            // the same rule.
            string insuranceApiUrl = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["InsuranceApiUrl"])
                ? ConfigurationManager.AppSettings["InsuranceApiUrl"]
                : environment == InsuranceEnvironmentName.Test
                    ? "http://10.47.0.126:8080"
                    : "http://ddjk.jlhs.gov.cn:20215";
            string electronicVoucherUrl =
                !string.IsNullOrEmpty(ConfigurationManager.AppSettings["ElectronicVoucherUrl"])
                    ? ConfigurationManager.AppSettings["ElectronicVoucherUrl"]
                    : environment == InsuranceEnvironmentName.Test
                        ? "http://10.46.0.1:8081/localcfc/api/hsecfc/localQrCodeQuery"
                        : "http://cfc.jlhs.gov.cn:8089/localcfc/api/hsecfc/localQrCodeQuery";
            string electronicPrescriptionUrl =
                !string.IsNullOrEmpty(ConfigurationManager.AppSettings["ElectronicPrescriptionUrl"])
                    ? ConfigurationManager.AppSettings["ElectronicPrescriptionUrl"]
                    : environment == InsuranceEnvironmentName.Test
                        ? "http://10.49.24.54:8080/epc/api"
                        : "http://10.49.24.194:8080/epc/api";

            // An empty or missing DataSourceType setting falls back to the string "2", which
            // Enum.Parse reads as the enum member with that numeric value.
            DataSourceType dataSourceType =
                EnumExt.ConvertStringToEnum<DataSourceType>(
                    string.IsNullOrEmpty(ConfigurationManager.AppSettings["DataSourceType"])
                        ? "2"
                        : ConfigurationManager.AppSettings["DataSourceType"]);
            InsuranceSettingsModel config =
                ConfigHelper.ReadConfig<InsuranceSettingsModel>("UserConfig", "insuranceSettings.json");
            bool useProxy = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["IsProxy"]) &&
                            ExtendHelper.ToBoolean(ConfigurationManager.AppSettings["IsProxy"], false);
            string proxyUrl = ConfigurationManager.AppSettings["ProxyUrl"];
            // The file's values are copied without emptiness checks, so an empty address or proxy
            // in the file replaces a configured one, and the area passed in by the caller is
            // overwritten.
            if (config != null)
            {
                area = string.IsNullOrEmpty(config.area)
                    ? InsuranceArea.Unknow
                    : EnumExt.ConvertStringToEnum<InsuranceArea>(config.area);
                useProxy = config.useProxy;
                // Only an institutionType of "1" selects Clinic; any other value, including null,
                // selects Pharmacy.
                dataSourceType = config.institutionType == "1"
                    ? DataSourceType.Clinic
                    : DataSourceType.Pharmacy;
                proxyUrl = config.proxyIp;
                insuranceApiUrl = config.insuranceApiUrl;
                electronicVoucherUrl = config.electronicVoucherUrl;
                electronicPrescriptionUrl = config.electronicPrescriptionUrl;
            }

            // Settings the file cannot override are read here straight from app settings. The
            // password prompt is on only for "1", and the web API flag is on unless the value is
            // exactly "0", so a missing key means on. The database type is always MySql.
            InsuranceContext.Instance.InsuranceSetting = new InsuranceContextInfo()
            {
                Version = version,
                InnerVerion = innerVersion,
                Area = area,
                Environment = environment,
                IsRequirePwdWhenSettle = ConfigurationManager.AppSettings["IsRequirePwdWhenSettle"] == "1",
                IsWebApi = ConfigurationManager.AppSettings["IsWebApi"] != "0",
                DatabaseType = DBType.MySql,
                DatabaseConnectionString = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["DB"]) ? ConfigurationManager.AppSettings["DB"] : "data source=127.0.0.1;port=3306;user id=root;password=<db-password>;initial catalog=InsuranceData;charset=utf8;sslmode=none;Pooling=true;MinimumPoolSize=5;MaximumPoolSize=100;",
                IsTool = isTools,
                ReadCardSocketUrl = "ws://127.0.0.1:56700/FUNC",
                GatewayUrl = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["GatewayUrl"])
                    ? ConfigurationManager.AppSettings["GatewayUrl"]
                    : environment == InsuranceEnvironmentName.Test
                        ? "https://test-gateway.vendor.example"
                        : "https://gateway.vendor.example",
                PharmacyUrl = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["PharmacyUrl"])
                    ? ConfigurationManager.AppSettings["PharmacyUrl"]
                    : environment == InsuranceEnvironmentName.Test
                        ? "http://test-pharmacy.partner.example/dataservice/gsp"
                        : "https://pharmacy.partner.example/gsp",
                ClinicUrl = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["ClinicUrl"])
                    ? ConfigurationManager.AppSettings["ClinicUrl"]
                    : environment == InsuranceEnvironmentName.Test
                        ? "https://test-clinic.vendor.example"
                        : "https://test-clinic.vendor.example",
                InsuranceApiUrl = insuranceApiUrl,
                ElectronicVoucherUrl = electronicVoucherUrl,
                ElectronicPrescriptionUrl = electronicPrescriptionUrl,
                DataSourceType = dataSourceType,
                ProxyUrl = proxyUrl,
                IsProxy = useProxy
            };
        }
    }
}
