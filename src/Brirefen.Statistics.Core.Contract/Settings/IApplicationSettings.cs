using System;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Contract.Settings
{
    public interface IApplicationSettings
    {
        /// <summary>The Services API id of the application's own texts and icons.</summary>
        string ApplicationId { get; }

        /// <summary>The Services API id of the texts and icons of the statistic data.</summary>
        string DataStoreId { get; }

        string DefaultLanguage { get; }

        /// <summary>
        /// Nullable, so a missing setting reads as null.
        /// </summary>
        int? StatisticsPerFile { get; }

        /// <summary>
        /// Read as a Uri but set from a string.
        /// </summary>
        Task<Uri> GetStatisticsApiUrlAsync();

        Task SetStatisticsApiUrlAsync(string url);

        Task<Uri> GetServicesApiUrlAsync();

        Task SetServicesApiUrlAsync(string url);

        Task<string> GetStatisticsEditionIdAsync();

        Task SetStatisticsEditionIdAsync(string statisticsEditionId);

        Task<bool> GetScaleChartTextAsync();

        Task SetScaleChartTextAsync(bool scaleChartText);

        /// <summary>
        /// The version is kept as a string.
        /// </summary>
        Task<string> GetApplicationLastVersion();

        Task SetApplicationLastVersion(string version);
    }
}
