/*
 * Plain property classes with no methods or logic. InsuranceApiInput groups a Config, a CommonInfo
 * and a free-form input, while the other classes stand alone.
 */
using Galvivel.Windows.Common;
using Newtonsoft.Json;
using NLog;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public class InsuranceApiInput
    {
        public Config config { get; set; }
        public CommonInfo common { get; set; }
        /// <summary>
        /// Because this is dynamic, any object fits here and member access on it is only checked at
        /// run time, so a typo in a member name fails at run time rather than at compile time.
        /// </summary>
        public dynamic input { get; set; }

    }

    public class Config
    {
        public string operate_type { get; set; }

        public string api_type { get; set; }

        public string area { get; set; }
        public string sub_path { get; set; }
    }
    public class InsuranceAssistApiInput
    {
        public string command { get; set; }
        /// <summary>
        /// Also dynamic, so its shape is only checked at run time.
        /// </summary>
        public dynamic param { get; set; }
    }
    public class InsuranceSettingsModel
    {
        public string area { get; set; }
        public string insureCode { get; set; }
        public string institutionName { get; set; }
        public string institutionType { get; set; }
        public string institutionId { get; set; }
        public bool useProxy { get; set; }

        public string proxyIp { get; set; }

        public string insuranceApiUrl { get; set; }

        public string electronicVoucherUrl { get; set; }

        public string electronicPrescriptionUrl { get; set; }


    }

    public class InsuranceSyncDataApiInput
    {
        public string sub_path { get; set; }
        /// <summary>
        /// Typed as object rather than dynamic, so code must cast it before using its members.
        /// </summary>
        public object input { get; set; }

    }
}
