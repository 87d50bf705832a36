/*
 * Produces translated text for filter criteria and statistic descriptions; when the optional flag
 * is true, the full description leaves out the Brirefen product.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Providers
{
    public interface IFilterTranslationProvider
    {
        Task<string> TranslateFilterCriteriaTextAsync();

        Task<string> GetRemainingStatisticDescriptionsByStatisticAsync(Statistic statistic);

        Task<string> GetFullStatisticDescriptionByStatisticAsync(Statistic statistic, bool withoutBrirefenProduct = false);
    }
}
