/*
 * Input that carries an integer type and a nested flag, data.isShow.
 */
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class AppFunctionVisibleInput
    {
        public AppFunctionVisibleInputData data { get; set; }
        public int type { get; set; }
    }

    public class AppFunctionVisibleInputData
    {
        public bool isShow { get; set; }
    }
}
