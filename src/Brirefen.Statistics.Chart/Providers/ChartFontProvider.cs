/*
 * Opens this assembly's embedded Segoe UI font resource as a new stream on each call, or returns
 * null if the resource is absent.
 */
using System.IO;
using System.Reflection;

namespace Brirefen.Statistics.Chart.Providers
{
    public class ChartFontProvider : Contract.Providers.IChartFontProvider
    {
        public Stream GetFont()
        {
            return typeof(ChartFontProvider).GetTypeInfo().Assembly
                                            .GetManifestResourceStream("Brirefen.Statistics.Chart.Resources.segoeui.ttf");
        }
    }
}
