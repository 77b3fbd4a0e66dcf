/*
 * Reuses the Anchors numbers for the four corners, so a cast between the two enums keeps the
 * position.
 */
namespace Briletia.Extensions
{
    public enum Corners
    {
        TopLeft = (int)Anchors.TopLeft,
        TopRight = (int)Anchors.TopRight,
        BottomRight = (int)Anchors.BottomRight,
        BottomLeft = (int)Anchors.BottomLeft
    }
}
