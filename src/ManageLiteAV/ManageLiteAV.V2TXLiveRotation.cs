/*
 * Rotation steps in quarter turns, with implicit values 0 through 3 in declared order.
 */
namespace ManageLiteAV
{
    public enum V2TXLiveRotation
    {
        V2TXLiveRotation0,
        V2TXLiveRotation90,
        V2TXLiveRotation180,

        V2TXLiveRotation270
    }
}
