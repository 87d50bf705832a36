/*
 * Shows a single chart opened from the chart page with a statistic id, a chart/table flag and a
 * vertical unit. LoadDataAsync fetches the chart data itself, with the slider enabled and the
 * requested unit, and builds its own ChartViewModel from it. Closing navigates back with the id,
 * the mode and the unit now selected, and the chart page reads these to apply the unit.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Core.Contract.Chart;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Required;
    using Brirefen.Statistics.Helpers;
    using Prism.Navigation;
    using Brirefen.Statistics.Logging.Contract;
    using Brirefen.Statistics.Mobile.Extensions;
    using Brirefen.Statistics.Mobile.NavigationParameter;
    using Brirefen.Statistics.Mobile.Services;
    using Brirefen.Statistics.Core.Contract.Settings;

    public class ChartPopUpPageViewModel : ViewModelBase
    {
        private readonly IReportUiService reportUiService;
        private readonly IChartProvider chartProvider;
        private readonly IDisplayDensityProvider displayDensityProvider;
        private readonly IApplicationSettings applicationSettings;
        private ChartViewModel chart;

        /// <summary>
        /// The page starts busy and stays busy until LoadDataAsync has built the chart.
        /// </summary>
        public ChartPopUpPageViewModel(INavigationService navigationService, IUserDialogService userDialogService, IIconService iconService, IMetrics metrics, ILoggerFactory loggerFactory, IViewModeService viewModeService, IReportUiService reportUiService, IChartProvider chartProvider, IDisplayDensityProvider displayDensityProvider, IApplicationSettings applicationSettings)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(reportUiService, nameof(reportUiService));
            Guard.ArgumentNotNull(chartProvider, nameof(chartProvider));
            Guard.ArgumentNotNull(displayDensityProvider, nameof(displayDensityProvider));
            Guard.ArgumentNotNull(applicationSettings, nameof(applicationSettings));

            this.reportUiService = reportUiService;
            this.chartProvider = chartProvider;
            this.displayDensityProvider = displayDensityProvider;
            this.applicationSettings = applicationSettings;

            this.CloseCommand = new AsyncCommand(this.CloseAsync);
            this.ShowReportCommand = new AsyncCommand(this.ShowReportAsync);
            this.ToggleChartToTableCommand = new AsyncCommand(this.ToggleChartToTableAsync);
            this.IsBusy = true;
            this.CanGoBack = false;
            this.HasTitleBar = false;
        }

        public ChartViewModel Chart
        {
            get => this.chart;
            set => this.SetProperty(ref this.chart, value);
        }

        public IAsyncCommand CloseCommand { get; }
        public IAsyncCommand ShowReportCommand { get; }
        public IAsyncCommand ToggleChartToTableCommand { get; }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            this.IsBusy = true;

            var navigationParameters = parameters["ChartPage_ChartPopUpData"] as ChartPopUpNavigationParameters;
            // The pop-up cannot work without the chart page's parameters, so a missing entry or
            // one of the wrong type is an error.
            if (navigationParameters == null)
            {
                throw new ArgumentException("Parameters not passed.");
            }

            // The requested unit is passed to the provider, and the slider is on here, unlike on
            // the chart page.
            var chartDataConfig = new ChartDataConfig { VerticalAxisUnit = navigationParameters.VerticalUnit, ChartSliderEnabled = true };

            var scaleChartText = await this.applicationSettings.GetScaleChartTextAsync().ConfigureAwait(false);

            if (scaleChartText)
            {
                chartDataConfig.TextScaleFactor = (float) this.displayDensityProvider.GetDisplayDensity();
            }

            var chartData = await this.chartProvider.GetChartDataAsync(navigationParameters.StatisticsId, chartDataConfig).ConfigureAwait(false);
            
            // The requested unit is also matched against the returned units by OriginalText, using
            // ordinal comparison. If none matches, the provider's own selection is kept, so the
            // assignment below leaves it unchanged. SingleOrDefault throws if two units share the
            // same OriginalText.
            if (!string.IsNullOrEmpty(navigationParameters.VerticalUnit))
            {
                var selectedVerticalUnit = chartData.VerticalChartUnits.SingleOrDefault(c => string.Equals(c.OriginalText, navigationParameters.VerticalUnit, StringComparison.Ordinal));
                
                if (selectedVerticalUnit == null)
                {
                    selectedVerticalUnit = chartData.SelectedVerticalChartUnit;
                }
                
                chartData.SelectedVerticalChartUnit = selectedVerticalUnit;
            }

            // Built with all its data already set, so this chart needs no lazy load the way the
            // page's charts do.
            var chartViewModel = new ChartViewModel(this.chartProvider)
            {
                StatisticIdentifier = chartData.StatisticIdentifier,
                ShowChart = navigationParameters.ShowChart,
                SliderEnabled = true,
                SelectedFilterCriterias = chartData.SelectedFilterCriterias,
                RemainingStatisticDescriptions = chartData.RemainingStatisticDescriptions,
                Title = chartData.Title,
                IsProvisional = chartData.IsProvisional,
                ChartData = chartData,
                VerticalChartUnit = chartData.SelectedVerticalChartUnit.TranslatedText.ToUnitLabel(),
                HasVerticalUnits = chartData.VerticalChartUnits.Count > 1
            };

            this.Chart = chartViewModel;

            // The pop-up title is the full statistic description, not the chart's own Title.
            this.Title = chartData.FullStatisticDescriptions;

            this.IsBusy = false;
        }

        /// <summary>
        /// Sends back the current id, mode and selected unit; the chart page applies only the unit
        /// from these.
        /// </summary>
        private async Task CloseAsync()
        {
            var parameters = ChartPopUpNavigationParameters.GetParameters(this.Chart.StatisticIdentifier, this.Chart.ShowChart, this.Chart.ChartData.SelectedVerticalChartUnit.OriginalText);

            await this.NavigationService.GoBackWithoutAnimationAsync(parameters).ConfigureAwait(false);
        }

        private async Task ShowReportAsync()
        {
            this.IsBusy = true;

            // The report covers just this chart, in its own chart/table mode.
            await this.reportUiService.CreateAndShowReportAsync(new List<ChartViewModel> { this.Chart }, this.Chart.ShowChart).ConfigureAwait(false);

            this.IsBusy = false;
        }

        private async Task ToggleChartToTableAsync()
        {
            // Only flips this chart's mode; the chart page's mode is not changed. The method runs
            // synchronously despite its async signature.
            this.Chart.ShowChart = !this.Chart.ShowChart;
        }
    }
}
