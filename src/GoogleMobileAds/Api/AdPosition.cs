namespace GoogleMobileAds.Api
{
    // The set of values for banner ad positioning.
    public enum AdPosition
    {
        /// <summary>
        /// Values are implicit, starting with Top at 0. Reordering changes the stored numbers.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
    }
}
