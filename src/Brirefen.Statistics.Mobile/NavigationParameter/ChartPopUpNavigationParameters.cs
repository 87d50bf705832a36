/*
 * Packs the statistic id, the chart visibility flag and the vertical unit for a chart pop-up into
 * one object. It stores that object in Prism navigation parameters under a single key, so the
 * receiving page reads all three together.
 */
using Prism.Navigation;

namespace Brirefen.Statistics.Mobile.NavigationParameter
{
    public class ChartPopUpNavigationParameters
    {
        public string StatisticsId { get; set; }

        public bool ShowChart { get; set; }

        public string VerticalUnit { get; set; }

        public static NavigationParameters GetParameters(string statisticId, bool showChart, string verticalUnit)
        {
            var chartPopUpNavigationParameters = new ChartPopUpNavigationParameters {
                StatisticsId = statisticId,
                ShowChart = showChart,
                VerticalUnit = verticalUnit
            };

            var navigationParameters = new NavigationParameters();

            navigationParameters.Add("ChartPage_ChartPopUpData", chartPopUpNavigationParameters);

            return navigationParameters;
        }
    }
}
