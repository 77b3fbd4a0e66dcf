/*
 * Four axis names, X through W, numbered 0 to 3 in vector component order.
 */
namespace Briletia.Extensions
{
    public enum Axes
    {
        X,
        Y,
        Z,
        W
    }
}
