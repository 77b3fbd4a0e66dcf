/*
 * Nine anchor positions: Center is 0, then TopLeft onward clockwise around the edge.
 */
namespace Briletia.Extensions
{
    public enum Anchors
    {
        Center,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        BottomLeft,
        Left
    }
}
