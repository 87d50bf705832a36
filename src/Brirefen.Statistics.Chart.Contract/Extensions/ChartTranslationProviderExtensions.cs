/*
 * Builds a unit's translation key by prefixing "Unit-", so key "kg" is looked up as "Unit-kg".
 */
using Brirefen.Statistics.Chart.Contract.Required;

namespace Brirefen.Statistics.Chart.Contract.Extensions
{
    public static class ChartTranslationProviderExtensions
    {
        public static string GetUnitTranslation(this IChartTranslationProvider chartTranslationProvider, string key)
        {
            return chartTranslationProvider.GetTranslation("Unit-" + key);
        }
    }
}
