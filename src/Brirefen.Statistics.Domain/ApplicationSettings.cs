/*
 * Holds application settings: two API base URLs, an edition id, an optional chart-text scaling
 * flag and a version string.
 */
namespace Brirefen.Statistics.Domain
{
    public class ApplicationSettings
    {
        public string ServicesApiUrl { get; set; }
        public string StatisticsApiUrl { get; set; }
        public string StatisticsEditionId { get; set; }
        public bool? ScaleChartText { get; set; }
        public string ApplicationLastVersion { get; set; }
    }
}
