/*
 * Orientation choice with explicit values: landscape is 0, portrait is 1.
 */
namespace ManageLiteAV
{
    public enum V2TXLiveVideoResolutionMode
    {
        V2TXLiveVideoResolutionModeLandscape = 0,
        V2TXLiveVideoResolutionModePortrait = 1
    }
}
