/*
 * Holds the state of one chart card and hands drawing, slider updates and table fetches to the
 * chart provider. Setting ChartData replaces the tables and bumps the InvalidateCanvas counter,
 * which the view binds in order to redraw; a new vertical unit bumps it as well. The toggle
 * command moves the chart data on to its next vertical unit and fetches the tables for that unit.
 * CopyTo carries every shown value of one card over to another.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Chart.Contract.Charts;
    using Brirefen.Statistics.Core.Contract.Chart;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Mobile.Extensions;
    using Prism.Mvvm;
    using SkiaSharp;

    /// <summary>
    /// One chart card: its texts, its chart (drawn and slid through the <see cref="IChartProvider"/>) and its tables.
    /// </summary>
    public class ChartViewModel : BindableBase
    {
        /// <summary>
        /// The only collaborator; every drawing call, slider update and table fetch goes through
        /// it.
        /// </summary>
        private readonly IChartProvider chartProvider;
        private bool showChart;
        private bool isActive;
        private string title;
        private bool isProvisional;
        private string selectedFilterCriterias;
        private string remainingStatisticDescriptions;
        private ChartData chartData;
        private ICollection<ChartTable> chartTables;
        private string verticalChartUnit;
        private bool hasVerticalUnits;
        /// <summary>
        /// Only ever incremented, and its value has no meaning of its own; a change is the signal
        /// to redraw.
        /// </summary>
        private int invalidateCanvas;

        public ChartViewModel(IChartProvider chartProvider)
        {
            Guard.ArgumentNotNull(chartProvider, nameof(chartProvider));

            this.chartProvider = chartProvider;
            // Created once here; its handler returns at once while HasVerticalUnits is false.
            this.ToggleVerticalAxisUnitCommand = new AsyncCommand(this.ToggleVerticalAxisUnitAsync);
        }

        public string StatisticIdentifier { get; set; }

        public bool SliderEnabled { get; set; }

        public IAsyncCommand ShowPopUpCommand { get; set; }

        public IAsyncCommand ToggleVerticalAxisUnitCommand { get; }

        public bool ShowChart
        {
            get => this.showChart;
            set => this.SetProperty(ref this.showChart, value);
        }

        public bool IsActive
        {
            get => this.isActive;
            set => this.SetProperty(ref this.isActive, value);
        }

        public string Title
        {
            get => this.title;
            set => this.SetProperty(ref this.title, value);
        }

        public bool IsProvisional
        {
            get => this.isProvisional;
            set => this.SetProperty(ref this.isProvisional, value);
        }

        public string SelectedFilterCriterias
        {
            get => this.selectedFilterCriterias;
            set => this.SetProperty(ref this.selectedFilterCriterias, value);
        }

        public string RemainingStatisticDescriptions
        {
            get => this.remainingStatisticDescriptions;
            set => this.SetProperty(ref this.remainingStatisticDescriptions, value);
        }

        public ChartData ChartData
        {
            get => this.chartData;
            set
            {
                // SetProperty returns false when the same instance is assigned again, so that case
                // neither resets the tables nor redraws.
                if (this.SetProperty(ref this.chartData, value))
                {
                    // The tables follow the new data, and null data clears them.
                    this.ChartTables = value?.ChartTables;
                    this.InvalidateCanvas++;
                }
            }
        }

        public ICollection<ChartTable> ChartTables
        {
            get => this.chartTables;
            set => this.SetProperty(ref this.chartTables, value);
        }

        /// <summary>The unit label of the vertical axis; a new one redraws the chart in it.</summary>
        public string VerticalChartUnit
        {
            get => this.verticalChartUnit;
            set
            {
                // Only an actual change of the label triggers a redraw.
                if (this.SetProperty(ref this.verticalChartUnit, value))
                {
                    this.InvalidateCanvas++;
                }
            }
        }

        public bool HasVerticalUnits
        {
            get => this.hasVerticalUnits;
            set => this.SetProperty(ref this.hasVerticalUnits, value);
        }

        /// <summary>Counts up whenever the chart must be drawn anew (the chart view binds it).</summary>
        public int InvalidateCanvas
        {
            get => this.invalidateCanvas;
            // Private, so only this class can request a redraw.
            private set => this.SetProperty(ref this.invalidateCanvas, value);
        }

        /// <summary>
        /// Copies every settable value but not the commands or the provider. ChartData is assigned
        /// before ChartTables, so the source's current tables replace the ones that the ChartData
        /// setter took from the data. This matters after a unit toggle, when the two differ.
        /// </summary>
        public void CopyTo(ChartViewModel target)
        {
            target.StatisticIdentifier = this.StatisticIdentifier;
            target.ShowChart = this.ShowChart;
            target.SliderEnabled = this.SliderEnabled;
            target.Title = this.Title;
            target.IsProvisional = this.IsProvisional;
            target.SelectedFilterCriterias = this.SelectedFilterCriterias;
            target.RemainingStatisticDescriptions = this.RemainingStatisticDescriptions;
            target.ChartData = this.ChartData;
            target.ChartTables = this.ChartTables;
            target.VerticalChartUnit = this.VerticalChartUnit;
            target.HasVerticalUnits = this.HasVerticalUnits;
        }

        public void DrawChart(int width, int height, SKCanvas canvas)
        {
            if (this.ChartData != null)
            {
                // Draws at the canvas origin over the full width and height; the three true flags
                // and SliderEnabled go to the provider unchanged.
                this.chartProvider.DrawChart(this.ChartData, canvas, width, height, 0, 0, true, true, true, this.SliderEnabled);
            }
        }

        public ISliderData UpdateSlider(float x, float y)
        {
            // Passes the touch position and the current data to the provider and returns the
            // slider data it produces.
            return this.chartProvider.UpdateSlider(this.ChartData, x, y);
        }

        public ISliderData RecalculateSliderData()
        {
            // Without data the provider is not asked, and the result is null.
            return this.ChartData == null ? null : this.chartProvider.RecalculateSliderData(this.ChartData);
        }

        private async Task ToggleVerticalAxisUnitAsync()
        {
            // Guard for charts with a single unit or none; after this point ChartData and its unit
            // list are used without null checks.
            if (!this.HasVerticalUnits)
            {
                return;
            }

            var units = this.ChartData.VerticalChartUnits;
            // Finds the selected unit by its untranslated text, compared ordinally. Single throws
            // if no unit, or more than one unit, has that text.
            var actualUnit = units.Single(c => string.Equals(c.OriginalText, this.ChartData.SelectedVerticalChartUnit.OriginalText, StringComparison.Ordinal));
            // The modulo wraps around: with three units and the selected one at index 2, the next
            // index is (2 + 1) % 3 = 0, the first unit.
            var nextUnit = units[(units.IndexOf(actualUnit) + 1) % units.Count];

            // The selection is written to the data before the fetch, so a second toggle during the
            // await starts from this unit.
            this.ChartData.SelectedVerticalChartUnit = nextUnit;
            // With ConfigureAwait(false), ChartTables and VerticalChartUnit may be set off the UI
            // thread.
            this.ChartTables = await this.chartProvider.GetChartTablesAsync(this.StatisticIdentifier, nextUnit.OriginalText).ConfigureAwait(false);
            // Setting the label last bumps InvalidateCanvas, so the redraw happens after the new
            // tables are in place.
            this.VerticalChartUnit = nextUnit.TranslatedText.ToUnitLabel();
        }
    }
}
