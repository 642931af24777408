/*
 * Login request body carrying account code, password, user name, remember flag, terminal type and
 * product id; none has a default, so unset strings stay null and rememberMe stays false.
 */
namespace Galvivel.Windows.Models.HttpInput.Login
{
    /// <summary>登录输入模型</summary>
    public class LoginInputModel
    {
        /// <summary>邮箱/手机号</summary>
        public string loginCode { get; set; }

        /// <summary>登录密码</summary>
        public string password { get; set; }

        /// <summary>用户名</summary>
        public string userName { get; set; }

        /// <summary>//是否记住</summary>
        public bool rememberMe { get; set; }
        /// <summary>1：门户PC客户端,2:安卓客户端 3:IOS APP,4 H5客户端</summary>
        public string terminalType { get; set; }
        public string productId { get; set; }
    }
}
