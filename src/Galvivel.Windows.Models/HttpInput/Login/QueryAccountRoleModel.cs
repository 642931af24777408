/*
 * Asks for the roles of one human id within a product; each returned role carries its id, name and
 * product id.
 */
namespace Galvivel.Windows.Models.HttpInput.Login
{
    public class QueryAccountRoleInput
    {
        public string humanId { get; set; }
        public string productId { get; set; }
    }
    public class QueryAccountRoleModel
    {
        public string id { get; set; }
        public string roleName { get; set; }
        public string productId { get; set; }
    }
}
