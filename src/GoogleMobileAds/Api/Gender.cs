// Developers should be able to use this enum without referencing the GoogleMobileAds.Common
// package.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies a gender targeting value.
    /// </summary>
    public enum Gender {
        /// <summary>
        /// Unknown is declared first, so it is the default value.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
