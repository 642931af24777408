/*
 * Numbers four clinic kinds from 0 to 3; the default value 0 is 正式.
 */
using Galvivel.Windows.Contract;

namespace Galvivel.Windows.Contract.Enums
{
    public enum ClinicType
    {
        正式 = 0,
        培训 = 1,
        测试 = 2,
        拟正式 = 3
    }
}
