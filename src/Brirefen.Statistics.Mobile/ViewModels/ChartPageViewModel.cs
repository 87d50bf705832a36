/*
 * Drives the chart page: it shows one chart per statistic that matches the current filter,
 * together with an action bar and the filter view model. LoadDataAsync is the entry point on each
 * navigation. It refreshes the title and action bar and loads the filter. It then does one of
 * three things: applies a vertical unit sent back from the chart pop-up, merges a fresh chart list
 * into the existing one, or builds the list from scratch. Chart data is fetched lazily per chart,
 * and the page-wide ShowChart flag is pushed to every chart so all of them switch between chart
 * and table together.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Brirefen.Statistics.Core.Contract.Chart;
    using Brirefen.Statistics.Core.Contract.Domain;
    using Prism.Navigation;
    using System.Linq;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Required;
    using Brirefen.Statistics.Core.Contract.Services;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Logging.Contract;
    using Brirefen.Statistics.Mobile.Extensions;
    using Brirefen.Statistics.Mobile.Services;
    using Brirefen.Statistics.Mobile.NavigationParameter;
    using Brirefen.Statistics.Mobile.Helpers;
    using Brirefen.Statistics.Mobile.Domain;
    using Brirefen.Statistics.Core.Contract.Settings;

    [DebuggerDisplay("ChartPageViewModel: Charts={this.Charts.Count}")]
    public class ChartPageViewModel : ViewModelBase
    {
        private readonly IFilterService filterService;
        private readonly ITranslationProvider translationProvider;
        private readonly IUserSettingsService userSettingsService;
        private readonly IChartProvider chartProvider;
        private readonly IFilterProfileUiService filterProfileUiService;
        private readonly IReportUiService reportUiService;
        private readonly IDisplayDensityProvider displayDensityProvider;
        private readonly IApplicationSettings applicationSettings;
        private ObservableCollection<ActionBarTileViewModel> navigationItems;
        /// <summary>
        /// Starts as an empty collection rather than null, so the constructor's ShowChart
        /// assignment and the Any() check in LoadDataAsync both work before any chart is loaded.
        /// </summary>
        private ObservableCollection<ChartViewModel> charts = new ObservableCollection<ChartViewModel>();
        private ChartViewModel selectedChart;
        private bool showChart;
        private BrirefenProductAndCharacteristicFilterViewModel filter;

        /// <summary>
        /// filterValueProvider is only handed on to the filter view model and is not kept in a
        /// field.
        /// </summary>
        public ChartPageViewModel(IFilterService filterService, IFilterValueProvider filterValueProvider, IIconService iconService, INavigationService navigationService, ITranslationProvider translationProvider, IUserDialogService userDialogService, IUserSettingsService userSettingsService, IChartProvider chartProvider, IMetrics metrics, ILoggerFactory loggerFactory, IViewModeService viewModeService, IFilterProfileUiService filterProfileUiService, IReportUiService reportUiService, IDisplayDensityProvider displayDensityProvider, IApplicationSettings applicationSettings)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(filterService, nameof(filterService));
            Guard.ArgumentNotNull(filterValueProvider, nameof(filterValueProvider));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(userSettingsService, nameof(userSettingsService));
            Guard.ArgumentNotNull(chartProvider, nameof(chartProvider));
            Guard.ArgumentNotNull(filterProfileUiService, nameof(filterProfileUiService));
            Guard.ArgumentNotNull(reportUiService, nameof(reportUiService));
            Guard.ArgumentNotNull(displayDensityProvider, nameof(displayDensityProvider));
            Guard.ArgumentNotNull(applicationSettings, nameof(applicationSettings));
            
            this.filterService = filterService;
            this.translationProvider = translationProvider;
            this.userSettingsService = userSettingsService;
            this.chartProvider = chartProvider;
            this.filterProfileUiService = filterProfileUiService;
            this.reportUiService = reportUiService;
            this.displayDensityProvider = displayDensityProvider;
            this.applicationSettings = applicationSettings;

            // showChart starts false, so this assignment goes through UpdateShowChart; with Charts
            // still empty, that only raises a change for Charts. LoadDataAsync may overwrite the
            // value from user settings on a forward navigation.
            this.ShowChart = true;

            // The page counts as busy from construction until LoadDataAsync finishes.
            this.IsBusy = true;

            this.ToggleChartToTableCommand = new AsyncCommand(() => this.ToggleChartToTable());
            this.ShowReportCommand = new AsyncCommand(this.ShowReportAsync);

            this.Filter = new BrirefenProductAndCharacteristicFilterViewModel(this.Metrics, this.filterService, filterValueProvider, this.translationProvider, this.NavigationService);
        }

        public IAsyncCommand ToggleChartToTableCommand { get; }
        public IAsyncCommand ShowReportCommand { get; }

        public ObservableCollection<ActionBarTileViewModel> NavigationItems
        {
            get => this.navigationItems;
            private set => this.SetProperty(ref this.navigationItems, value);
        }

        public ObservableCollection<ChartViewModel> Charts
        {
            get => this.charts;
            private set => this.SetProperty(ref this.charts, value);
        }

        public BrirefenProductAndCharacteristicFilterViewModel Filter
        {
            get => this.filter;
            set => this.SetProperty(ref this.filter, value);
        }

        public ChartViewModel SelectedChart
        {
            get => this.selectedChart;
            set
            {
                // The previous chart is deactivated before the new value is stored, so an old
                // selection does not stay active while the new one loads.
                if (this.selectedChart != null)
                {
                    this.selectedChart.IsActive = false;
                }

                // Data is loaded only when the selection actually changed to a non-null chart;
                // clearing the selection just deactivates the old chart.
                if (this.SetProperty(ref this.selectedChart, value) && this.selectedChart != null)
                {
                    this.InitChartData();
                }
            }
        }

        /// <summary>
        /// Fire-and-forget from the SelectedChart setter, because a property setter cannot await.
        /// It loads the chart's data and then marks the chart active, but only if no other chart
        /// was selected in the meantime.
        /// </summary>
        private async void InitChartData()
        {
            var chart = this.selectedChart;
            // IndexOf is zero-based, hence the +1 for the log: the second of five charts logs as
            // [2/5].
            var chartIndex = this.Charts.IndexOf(chart) + 1;
            var chartCount = this.Charts.Count;
            Logger.Info(string.Format("Selected chart [{0}/{1}]", chartIndex, chartCount));

            await this.LoadChartDataAsync(chart).ConfigureAwait(false);
            // A newer selection may have replaced this one during the load; without this check a
            // chart that is no longer selected would be marked active.
            if (ReferenceEquals(chart, this.selectedChart))
            {
                chart.IsActive = true;
            }
        }

        public bool ShowChart
        {
            get => this.showChart;
            set
            {
                if (this.SetProperty(ref this.showChart, value))
                {
                    this.UpdateShowChart(value);
                }
            }
        }

        /// <summary>
        /// Runs on each navigation to the page. The branches at the end pick how charts are filled:
        /// the pop-up result first, then a merge into existing charts, otherwise a first build.
        /// </summary>
        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            this.IsBusy = true;

            await this.LoadTitleAsync().ConfigureAwait(false);

            // The action bar is built once; later loads update the existing tiles in place,
            // matched by their Type, instead of replacing the collection.
            if (this.NavigationItems == null)
            {
                this.NavigationItems = this.CreateNavigation();
            }
            else
            {
                this.UpdateNavigation();
            }

            await this.Filter.LoadDataAsync(isFirstTimeInitialization, parameters).ConfigureAwait(false);

            // Only a forward navigation reads the user's default view; coming back from another
            // page, such as the chart pop-up, keeps the current chart/table choice.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                var viewType = await this.userSettingsService.GetDefaultViewType(EViewType.Charts).ConfigureAwait(false);
                this.ShowChart = viewType == EViewType.Charts;
            }

            // The as cast yields null when the key is absent or holds another type, as on a normal
            // navigation; the pop-up sends this key back when it closes.
            var chartPopUpParameters = parameters["ChartPage_ChartPopUpData"] as ChartPopUpNavigationParameters;

            if (chartPopUpParameters != null)
            {
                // Coming back from the pop-up, only the vertical unit chosen there is applied; the
                // chart list itself is not reloaded.
                await this.SetVerticalUnitFromPopUpPageAsync(chartPopUpParameters).ConfigureAwait(false);
            }
            else if (this.Charts.Any())
            {
                await this.UpdateChartViewModelsAsync().ConfigureAwait(false);
            }
            else
            {
                await this.LoadChartViewModelsAsync().ConfigureAwait(false);
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Single throws unless exactly one chart has the returned statistic id, so the chart the
        /// pop-up was opened for must still be in Charts. If the returned unit is unknown or
        /// already selected, nothing changes. Otherwise the unit and its label are updated, and the
        /// tables are fetched again using the new unit's OriginalText.
        /// </summary>
        private async Task SetVerticalUnitFromPopUpPageAsync(ChartPopUpNavigationParameters parameters)
        {
            var chartViewModel = this.Charts.Single(c => string.Equals(c.StatisticIdentifier, parameters.StatisticsId, StringComparison.Ordinal));
            var verticalUnit =
                chartViewModel.ChartData.VerticalChartUnits.SingleOrDefault(c => string.Equals(c.OriginalText, parameters.VerticalUnit, StringComparison.Ordinal));

            if (verticalUnit != null && chartViewModel.ChartData.SelectedVerticalChartUnit != verticalUnit)
            {
                chartViewModel.ChartData.SelectedVerticalChartUnit = verticalUnit;
                chartViewModel.VerticalChartUnit = chartViewModel.ChartData.SelectedVerticalChartUnit.TranslatedText.ToUnitLabel();
                chartViewModel.ChartTables = await this.chartProvider.GetChartTablesAsync(chartViewModel.StatisticIdentifier, verticalUnit.OriginalText).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Merges a fresh list of matching statistics into the existing charts, matched by
        /// StatisticIdentifier, with CopyTo carrying values between matched instances. The merge
        /// runs on a copy that is then assigned to Charts, so the bound collection is replaced in
        /// one step rather than edited item by item.
        /// </summary>
        private async Task UpdateChartViewModelsAsync()
        {
            var updatedChartViewModels = await this.GetChartViewModelsAsync().ConfigureAwait(false);
            var previousChartViewModels = new ObservableCollection<ChartViewModel>(this.Charts);

            ObservableCollectionUpdater.UpdateCollection(previousChartViewModels, updatedChartViewModels, c => c.StatisticIdentifier, null, (source, target) => source.CopyTo(target));

            this.Charts = previousChartViewModels;

            // Reloads data for the current selection; LoadChartDataAsync skips any chart whose
            // ChartData is already set.
            await this.LoadChartDataAsync(this.SelectedChart).ConfigureAwait(false);
        }

        /// <summary>
        /// First build of the list. The first chart's data is fetched before the list is published,
        /// so that chart has data when it first appears; an empty result leaves Charts as an empty
        /// collection.
        /// </summary>
        private async Task LoadChartViewModelsAsync()
        {
            var chartViewModels = await this.GetChartViewModelsAsync().ConfigureAwait(false);

            if (chartViewModels.Any())
            {
                var firstChartViewModel = chartViewModels.First();
                await this.LoadChartDataAsync(firstChartViewModel).ConfigureAwait(false);
            }

            this.Charts = chartViewModels;
        }

        /// <summary>
        /// Creates one chart view model per statistic id matched by the current filter, in the
        /// order the filter service returns them; no chart data is fetched here.
        /// </summary>
        private async Task<ObservableCollection<ChartViewModel>> GetChartViewModelsAsync()
        {
            var statisticIdentifiers = await this.filterService.GetMatchingStatisticIdentifiersAsync().ConfigureAwait(false);

            var chartViewModels = new ObservableCollection<ChartViewModel>();
            foreach (var statisticIdentifier in statisticIdentifiers)
            {
                // Page charts copy the page's chart/table flag and have the slider off; the pop-up
                // builds its own chart with the slider on.
                var chartViewModel = new ChartViewModel(this.chartProvider) { StatisticIdentifier = statisticIdentifier, ShowChart = this.ShowChart, SliderEnabled = false };
                // Each command captures its own chartViewModel, because a foreach loop variable is
                // a fresh variable on each pass.
                chartViewModel.ShowPopUpCommand = new AsyncCommand(() => this.ShowPopUpAsync(chartViewModel));

                chartViewModels.Add(chartViewModel);
            }

            return chartViewModels;
        }

        /// <summary>
        /// Fetches and maps chart data only when the chart has none yet, so each chart instance is
        /// loaded once and later calls do nothing.
        /// </summary>
        private async Task LoadChartDataAsync(ChartViewModel chartViewModel)
        {
            if (chartViewModel.ChartData == null)
            {
                var chartDataConfig = new ChartDataConfig
                {
                    ChartSliderEnabled = chartViewModel.SliderEnabled
                };

                var scaleChartText = await this.applicationSettings.GetScaleChartTextAsync().ConfigureAwait(false);
                
                if (scaleChartText)
                {
                    // Chart text is scaled by the display density only when the scale-chart-text
                    // setting is on; for example, a density of 2.0 gives a factor of 2.0f.
                    chartDataConfig.TextScaleFactor = (float)this.displayDensityProvider.GetDisplayDensity();
                }
         
                var chartData = await this.chartProvider.GetChartDataAsync(chartViewModel.StatisticIdentifier, chartDataConfig).ConfigureAwait(false);

                chartViewModel.SelectedFilterCriterias = chartData.SelectedFilterCriterias;
                chartViewModel.RemainingStatisticDescriptions = chartData.RemainingStatisticDescriptions;

                chartViewModel.Title = chartData.Title;
                chartViewModel.IsProvisional = chartData.IsProvisional;
                
                chartViewModel.ChartData = chartData;
                chartViewModel.VerticalChartUnit = chartData.SelectedVerticalChartUnit.TranslatedText.ToUnitLabel();
                // The unit selector is offered only when there is more than one unit; a single
                // unit gives false.
                chartViewModel.HasVerticalUnits = chartData.VerticalChartUnits.Count > 1;
            }
        }

        private async Task LoadTitleAsync()
        {
            var titleText = await this.filterService.GetFirstFilterLevelTitleAsync(this.translationProvider).ConfigureAwait(false);

            this.Title = titleText;
        }

        /// <summary>
        /// Builds fresh tiles and merges them into the existing NavigationItems by Type instead of
        /// replacing the collection.
        /// </summary>
        private void UpdateNavigation()
        {
            var navigationItems = this.CreateNavigation();

            ObservableCollectionUpdater.UpdateCollection(this.NavigationItems, navigationItems, c => c.Type, null, (source, target) => source.CopyTo(target, false));
        }

        /// <summary>
        /// Three fixed actions; each Text is looked up from the translation provider on every call.
        /// </summary>
        private ObservableCollection<ActionBarTileViewModel> CreateNavigation()
        {
            return new ObservableCollection<ActionBarTileViewModel>
            {
                new ActionBarTileViewModel
                {
                    Type = EActionType.ShowFilterProfiles,
                    Text = this.translationProvider.GetApplicationTranslation("Chart_Action_FilterProfile"),
                    IconKey = "Filter_profiles",
                    SelectedCommand = new AsyncCommand(this.NavigateToFilterProfilesAsync)
                },
                new ActionBarTileViewModel
                {
                    Type = EActionType.SaveFilter,
                    Text = this.translationProvider.GetApplicationTranslation("Chart_Action_Save"),
                    IconKey = "Save_query",
                    SelectedCommand = new AsyncCommand(this.SaveFilterProfileAsync)
                },
                new ActionBarTileViewModel
                {
                    Type = EActionType.NewQuery,
                    Text = this.translationProvider.GetApplicationTranslation("Chart_Action_NewQuery"),
                    IconKey = "New_query",
                    SelectedCommand = new AsyncCommand(this.ResetFilterAndNavigateToFirstFilterLevel)
                }
            };
        }

        private void ToggleChartToTable()
        {
            this.ShowChart = !this.ShowChart;
        }

        /// <summary>
        /// Pushes the page-wide flag to every chart, then raises a change for Charts so views bound
        /// to the collection refresh as well.
        /// </summary>
        private void UpdateShowChart(bool value)
        {
            foreach (var c in this.Charts)
            {
                c.ShowChart = value;
            }

            this.RaisePropertyChanged(nameof(this.Charts));
        }

        /// <summary>
        /// The report gets every chart on the page and the page's current chart/table mode.
        /// </summary>
        private async Task ShowReportAsync()
        {
            this.IsBusy = true;

            await this.reportUiService.CreateAndShowReportAsync(this.Charts, this.ShowChart).ConfigureAwait(false);

            this.IsBusy = false;
        }

        private async Task SaveFilterProfileAsync()
        {
            await this.filterProfileUiService.SaveCurrentFilterProfileAsync().ConfigureAwait(false);
        }

        private async Task ResetFilterAndNavigateToFirstFilterLevel()
        {
            // Clears the current filter profile, passing an empty list of filter types, before
            // leaving the page.
            await this.filterProfileUiService.ClearCurrentFilterProfileAsync(new List<EFilterType>()).ConfigureAwait(false);

            // The leading slash makes this an absolute Prism navigation, which replaces the
            // navigation stack rather than pushing onto it.
            await this.NavigationService.NavigateWithoutAnimationAsync("/Level1FilterOverview").ConfigureAwait(false);
        }

        private async Task NavigateToFilterProfilesAsync()
        {
            await this.NavigationService.NavigateWithoutAnimationAsync("FilterProfiles").ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the pop-up with the chart's id, mode and the OriginalText of its selected unit, so
        /// ChartData must already be loaded. The pop-up hands back the same kind of parameters,
        /// which LoadDataAsync reads under the pop-up key.
        /// </summary>
        private async Task ShowPopUpAsync(ChartViewModel chartViewModel)
        {
            var parameters = ChartPopUpNavigationParameters.GetParameters(chartViewModel.StatisticIdentifier, chartViewModel.ShowChart, chartViewModel.ChartData.SelectedVerticalChartUnit.OriginalText);

            await this.NavigationService.NavigateWithoutAnimationAsync("ChartPopUp", parameters).ConfigureAwait(false);
        }
    }
}
