/*
 * Values for a user's gender; Unknown comes first and is therefore the default.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female,

    }
}
