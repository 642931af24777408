/*
 * Kinds of capture source with explicit values, so Unknown sits below the others at -1.
 */
namespace ManageLiteAV
{
    public enum V2TXLiveScreenCaptureSourceType
    {
        V2TXLiveScreenCaptureSourceTypeUnknown = -1,
        V2TXLiveScreenCaptureSourceTypeWindow = 0,
        V2TXLiveScreenCaptureSourceTypeScreen = 1,

        V2TXLiveScreenCaptureSourceTypeCustom = 2
    }
}
