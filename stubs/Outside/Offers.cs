// Stand-in for the Chillingo PopTheOffer plug-in (iOS, namespace Offers), not its code: only the
// enums that the PopTheOffer actions keep in their inspector fields. Their values are placeholders;
// the actions do nothing with them (their DoAction is empty).
namespace Offers
{
    public enum OffersCornerToDisplayFrom
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum OffersUIFrameInterval
    {
        Every1Frame = 1,
        Every2Frames = 2,
        Every3Frames = 3,
        Every4Frames = 4
    }

    public enum OffersUIUpdateMethod
    {
        Timer,
        DisplayLink
    }
}
