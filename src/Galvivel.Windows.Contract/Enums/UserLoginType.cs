namespace Galvivel.Windows.Contract.Enums
{
    /// <summary>
    /// 用户登录类型
    /// </summary>
    public enum UserLoginType
    {
        /// <summary>
        /// 密码
        /// </summary>
        Password = 1,
        /// <summary>
        /// 验证码
        /// </summary>
        ValidateCode = 2,
        /// <summary>
        /// 加密狗
        /// </summary>
        SuperDog = 3
    }
}
