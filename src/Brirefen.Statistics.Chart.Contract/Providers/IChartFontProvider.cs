/*
 * Supplies font data as a Stream.
 */
using System.IO;

namespace Brirefen.Statistics.Chart.Contract.Providers
{
    public interface IChartFontProvider
    {
        Stream GetFont();
    }
}
