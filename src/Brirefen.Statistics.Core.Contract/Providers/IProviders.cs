/*
 * Read-side contracts that the Core offers: chart data, tables and drawing, icons, display
 * resolution, filter values, languages, filter order, the statistics version, units, and
 * characteristics per product. Data lookups are asynchronous. The chart drawing and slider members
 * and the display resolution are synchronous.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Units;
using CSharpFunctionalExtensions;
using SkiaSharp;

namespace Brirefen.Statistics.Core.Contract.Providers
{
    public interface IChartProvider
    {
        Task<ChartData> GetChartDataAsync(string statisticIdentifier, ChartDataConfig config);

        Task<ICollection<ChartTable>> GetChartTablesAsync(string statisticIdentifier, string verticalAxisUnit);

        /// <summary>
        /// Draws onto the SKCanvas the caller passes in. The four booleans are positional, so call
        /// sites must keep their order: horizontal centering, vertical centering, slider without
        /// intersection points, then slider handle.
        /// </summary>
        SKRect DrawChart(ChartData chartData, SKCanvas canvas, int width, int height, int offsetX, int offsetY, bool horizontallyCenterChart, bool verticallyCenterChart, bool drawSliderWithoutIntersectionPoints, bool drawSliderHandle);

        ISliderData UpdateSlider(ChartData chartData, float x, float y);

        ISliderData RecalculateSliderData(ChartData chartData);
    }

    public interface IIconProvider
    {
        /// <summary>
        /// Maybe lets a missing key be answered as Maybe.None. Application icons and data-store
        /// icons are looked up separately.
        /// </summary>
        Task<Maybe<IconData>> GetApplicationIconDataAsync(string key);

        Task<Maybe<IconData>> GetDataStoreIconDataAsync(string key);

        Task<IDictionary<string, IconData>> GetAllApplicationIconsAsync();

        Task<IDictionary<string, IconData>> GetAllDataStoreIconsAsync();
    }

    public interface IDisplayResolutionProvider
    {
        EDisplayResolution GetDisplayResolution();
    }

    public interface IFilterValueProvider
    {
        Task<IList<TranslatedItemWithIcon>> GetFilterItemsAsync(EFilterType filterType);

        Task<IList<TranslatedItemWithIcon>> GetFilterItemsWithCurrentFilterAppliedAndExcludedFiltersAsync(EFilterType filterType, IEnumerable<EFilterType> excludedFilterTypes);

        /// <summary>
        /// filter defaults to null, so callers may pass only the excluded filter types.
        /// </summary>
        Task<IList<RawMaterialFilterSpecification>> GetRawMaterialFilterSpecificationsAsync(IEnumerable<EFilterType> excludedFilterTypes, RawMaterialFilterSpecificationFilter filter = null);
    }

    public interface ILanguageProvider
    {
        Task<IList<TranslatedItem>> GetLanguagesAsync();
    }

    public interface IOrderProvider
    {
        Task<IList<EFilterType>> GetFilterTypeOrderAsync();
    }

    public interface IStatisticsVersionProvider
    {
        Task<Version> GetEditionRedVersionAsync();
    }

    public interface IUnitProvider
    {
        Task RebuildCache();

        Task<IList<Unit>> GetUnitsByMaterialStateGroupAsync(string materialStateGroup);
    }

    public interface ICharacteristicProvider
    {
        /// <summary>
        /// Maps each product key to its list of characteristics. CharacteristicValidationService
        /// searches all of these lists.
        /// </summary>
        Task<IDictionary<string, IList<string>>> GetCharacteristicsByProductAsync();
    }
}
