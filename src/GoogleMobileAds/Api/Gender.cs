namespace GoogleMobileAds.Api
{
    // Gender option used for ad request ad targeting.
    public enum Gender
    {
        // Unknown gender.
        Unknown = 0,

        // Male gender.
        Male = 1,

        // Female gender.
        Female = 2,
    }
}
