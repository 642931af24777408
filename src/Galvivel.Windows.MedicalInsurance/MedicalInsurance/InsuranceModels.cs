/*
 * Data shapes for insurance calls: the shared request header, the general response envelope, and
 * the electronic-voucher response. They hold data only. Property names are lower-case with
 * underscores, so code that maps them by name must use the same spelling.
 */
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// 医保接口公共参数（H5传入）
    /// </summary>
    public class CommonInfo
    {
        /// <summary>
        /// 交易编号
        /// </summary>
        public string infno { get; set; }
        /// <summary>
        /// Message id of this request.
        /// </summary>
        public string msgid { get; set; }
        /// <summary>
        /// 就医地医保区划
        /// </summary>
        public string mdtrtarea_admvs { get; set; }
        /// <summary>
        /// 参保地医保区划
        /// </summary>
        public string insuplc_admdvs { get; set; }
        /// <summary>
        /// 签到编号
        /// </summary>
        public string sign_no { get; set; }
        /// <summary>
        /// Operator code and name, followed by the call time and the medical institution's code and
        /// name.
        /// </summary>
        public string opter { get; set; }
        public string opter_name { get; set; }
        public string inf_time { get; set; }
        public string fixmedins_code { get; set; }
        public string fixmedins_name { get; set; }
    }

    /// <summary>
    /// 医保接口输出（output 为接口返回的业务数据）
    /// </summary>
    public class InsuranceApiOutput
    {
        /// <summary>
        /// Numeric result code of the call, with err_msg holding its error text.
        /// </summary>
        public int infcode { get; set; }
        public string err_msg { get; set; }
        /// <summary>
        /// Reference message id and times taken from the response.
        /// </summary>
        public string inf_refmsgid { get; set; }
        public string refmsg_time { get; set; }
        public string respond_time { get; set; }
        public string signtype { get; set; }
        public string cainfo { get; set; }
        /// <summary>
        /// Declared dynamic, so each transaction's payload can have its own shape. Its members are
        /// bound only at run time.
        /// </summary>
        public dynamic output { get; set; }
    }

    /// <summary>
    /// 电子凭证输出
    /// </summary>
    public class ElectronicVoucherOutput<T>
    {
        /// <summary>
        /// Result code and message of the voucher call.
        /// </summary>
        public int code { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Generic, so each voucher call supplies its own payload type.
        /// </summary>
        public T data { get; set; }
    }
}

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance.Entitys { }
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance.InsuranceApi.GuangXiInsurance { }
namespace Galvivel.Windows.MedicalInsurance.DataModal { }
namespace Galvivel.Windows.MedicalInsurance.DataModalJson.Input { }
namespace Galvivel.Windows.MedicalInsurance.DataModalJson.InterMedicalInsurance { }
namespace Galvivel.Windows.MedicalInsurance.EmbeddedDll { }
namespace Galvivel.Windows.Contract.MedicalInsurance.Guangxi { }
namespace Galvivel.Windows.Contract.MedicalInsurance.JiLin { }
namespace Galvivel.Windows.Contract.MedicalInsurance.YinHai { }
namespace Galvivel.Windows.DataAccess.DataService { }
namespace Galvivel.Windows.DataAccess.DbEntity { }
namespace Galvivel.Windows.DataAccess.DbEntity.MedicalInsurance { }
namespace Galvivel.Windows.DataAccess.Modals { }
namespace Galvivel.Windows.Models.MyExceptions { }
namespace Galvivel.Windows.Models.General { }
namespace Galvivel.Windows.Interface { }
namespace Galvivel.Windows.Common.KeyNames { }
namespace Galvivel.Windows.Common.Enums { }

namespace Galvivel.Windows.Models.ViewModel
{
    /// <summary>
    /// 读卡结果
    /// </summary>
    public class ReadCardViewModel
    {
    }
}
