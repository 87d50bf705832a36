/*
 * Holds four string keys: two built with nameof, which equal their names, and two written out with
 * a "Loading_" prefix.
 */
namespace Brirefen.Statistics.Mobile
{
    public static class StaticApplicationTranslationKeys
    {
        public const string SignUpOrSignInFailedMessage = nameof(SignUpOrSignInFailedMessage);
        public const string SignUpOrSignInSuccessfulMessage = nameof(SignUpOrSignInSuccessfulMessage);

        public const string LoadingInitializeRepositories = "Loading_InitializeRepositories";
        public const string LoadingDownloadStatisticsData = "Loading_DownloadStatisticsData";
    }
}
