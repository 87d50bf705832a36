/*
 * Vertical alignment of text: top, center or bottom.
 */
namespace Brirefen.Statistics.Chart.Domain
{
    public enum ETextVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
