/*
 * Numbers sex values 0 to 2; the default value 0 is 保密.
 */
namespace Galvivel.Windows.Contract.Enums
{
    public enum Sex
    {
        保密=0,
        男=1,
        女=2,
    }
}
