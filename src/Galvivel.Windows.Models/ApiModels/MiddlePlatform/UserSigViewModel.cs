/*
 * Holds a user's signature record; userSigExpire is a long, and createTime is an untyped object.
 */
namespace Galvivel.Windows.Models.ApiModels.MiddlePlatform
{
    public class UserSigViewModel
    {
        public string id { get; set; }
        public string userId { get; set; }
        public string userSig { get; set; }

        public object createTime { get; set; }

        public long userSigExpire { get; set; }
    }
}
