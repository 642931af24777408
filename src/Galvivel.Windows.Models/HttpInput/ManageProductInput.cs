/*
 * Request body whose manageProductId is "1" unless a caller sets another value.
 */
namespace Galvivel.Windows.Models.HttpInput
{
    public class ManageProductInput
    {
        public string manageProductId { get; set; } = "1"; //接口要求的默认值

    }
}
