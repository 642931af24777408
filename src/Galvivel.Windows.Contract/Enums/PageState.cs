/*
 * Save (0) or Next (1), each with Description attribute text for display.
 */
namespace Galvivel.Windows.Contract.Enums
{ 
    public enum SaveOrNext
    {
        [System.ComponentModel.Description("保存")]
        Save = 0,
        [System.ComponentModel.Description("下一步")]
        Next = 1
    }
}
