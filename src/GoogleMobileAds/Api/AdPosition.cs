namespace GoogleMobileAds.Api
{
    // Specifies the position of an AdView on the screen.
    public enum AdPosition
    {
        // Positions the AdView at the top of the screen, horizontally centered.
        Top = 0,

        // Positions the AdView at the bottom of the screen, horizontally centered.
        Bottom = 1,

        // Positions the AdView at the top-left corner of the screen.
        TopLeft = 2,

        // Positions the AdView at the top-right corner of the screen.
        TopRight = 3,

        // Positions the AdView at the bottom-left corner of the screen.
        BottomLeft = 4,

        // Positions the AdView at the bottom-right corner of the screen.
        BottomRight = 5,

        // Positions the AdView in the center of the screen.
        Center = 6,
    }
}
