using System.Collections.Generic;

namespace Galvivel.Windows.BaseModel
{
    /// <summary>
    /// 登录信息
    /// </summary>
    public class LoginInfoModel
    {
        public string id { get; set; }
        public string token { get; set; }
        /// <summary>
        /// 扫码登录结果：业务码（9999 为微信未绑定手机号）、微信 unionid 与弱密码标识（1 为弱密码）
        /// </summary>
        public string code { get; set; }
        public string unionid { get; set; }
        public string isWeakPassword { get; set; }
    }

    /// <summary>
    /// 当前用户信息
    /// </summary>
    public class UserInfoModel
    {
        public string id { get; set; }
        public string caId { get; set; }
        public string name { get; set; }
        public string portrait { get; set; }
        public string clinicName { get; set; }
    }

    /// <summary>
    /// IM 用户签名
    /// </summary>
    public class TimUserSigModel
    {
        public string userId { get; set; }
        public string userSig { get; set; }
    }

    /// <summary>
    /// 门户产品
    /// </summary>
    public class ProtalProductViewModel
    {
        public string id { get; set; }
        public string appClientCode { get; set; }
        public string productName { get; set; }
        /// <summary>
        /// 产品类型 1：客户端产品
        /// </summary>
        public string productType { get; set; }
        public string productImage { get; set; }
        public string homeIndexUrl { get; set; }
        public string homeSourcePackageId { get; set; }
        public string gateWayUrl { get; set; }
        public string webUrl { get; set; }
        public bool usingOnlineUrl { get; set; }
        public bool needLogin { get; set; }
        public int orderNo { get; set; }
        public string remark { get; set; }
    }

    /// <summary>
    /// 门户产品列表
    /// </summary>
    public class ProtalProductList
    {
        public List<ProtalProductViewModel> list { get; set; }
    }

    /// <summary>
    /// 用户行为
    /// </summary>
    public class AppBehaviorInput
    {
        public string operation { get; set; }
        public string sender { get; set; }
        public string fromType { get; set; }
        public List<string> points { get; set; } = new List<string>();
    }

    /// <summary>
    /// 键值缓存
    /// </summary>
    public class KeyValueCacheModel
    {
        public string key { get; set; }
        public object value { get; set; }
        public bool remain { get; set; }
    }

    /// <summary>
    /// 按键查询缓存
    /// </summary>
    public class QueryCacheByKeysModel
    {
        public List<string> keys { get; set; }
    }

    /// <summary>
    /// 硬件设备状态
    /// </summary>
    public class HardDeviceStatusModel
    {
    }
}
