// Developers should be able to use this enum without referencing the GoogleMobileAds.Common
// package.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the position on the screen where a banner ad will be shown.
    /// </summary>
    public enum AdPosition {
        /// <summary>
        /// Only top and bottom placement exist for a banner.
        /// </summary>
        Top,
        Bottom,
    }
}
