/*
 * Screen anchors a banner can take, passed to CreateBannerView when a banner is made.
 */
#region Using Directives


#endregion

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
} // namespace GoogleMobileAds.Api
