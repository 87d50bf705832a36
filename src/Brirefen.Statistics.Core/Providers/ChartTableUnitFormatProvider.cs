/*
 * Looks up number formats and unit lists for chart axes and derives decimal counts from those
 * formats. Vertical-axis lookups are keyed by product, characteristic and unit in the
 * characteristic repository. Horizontal-axis lookups first map the material state type to its
 * group through the statistics repository, then query the material state group repository. Each
 * decimals method reuses its format method and passes the resulting string to GetNumberOfDecimals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Providers
{
    public class ChartTableUnitFormatProvider : IChartTableUnitFormatProvider
    {
        private readonly IStatisticsRepository statisticsRepository;
        private readonly ICharacteristicUnitFormatRepository characteristicUnitFormatRepository;
        private readonly IMaterialStateGroupUnitFormatRepository materialStateGroupUnitFormatRepository;
        private readonly IOrderingService orderingService;
        private readonly ILogger logger;

        public ChartTableUnitFormatProvider(IStatisticsRepository statisticsRepository, ICharacteristicUnitFormatRepository characteristicUnitFormatRepository, IMaterialStateGroupUnitFormatRepository materialStateGroupUnitFormatRepository, IOrderingService orderingService, ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(characteristicUnitFormatRepository, nameof(characteristicUnitFormatRepository));
            Guard.ArgumentNotNull(materialStateGroupUnitFormatRepository, nameof(materialStateGroupUnitFormatRepository));
            Guard.ArgumentNotNull(orderingService, nameof(orderingService));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.statisticsRepository = statisticsRepository;
            this.characteristicUnitFormatRepository = characteristicUnitFormatRepository;
            this.materialStateGroupUnitFormatRepository = materialStateGroupUnitFormatRepository;
            this.orderingService = orderingService;
            logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// Returns the stored format string or null. A missing format is logged as a warning but
        /// not treated as an error.
        /// </summary>
        public async Task<string> GetVerticalAxisNumberFormatAsync(string brirefenProduct, string characteristic, string unit)
        {
            Guard.ArgumentNotNullOrEmpty(brirefenProduct, nameof(brirefenProduct));
            Guard.ArgumentNotNullOrEmpty(characteristic, nameof(characteristic));
            Guard.ArgumentNotNullOrEmpty(unit, nameof(unit));

            var numberFormat = await characteristicUnitFormatRepository.GetNumberFormatAsync(brirefenProduct, characteristic, unit).ConfigureAwait(false);

            if (numberFormat == null)
            {
                logger.Warning($"No number format found for brirefen product '{brirefenProduct}', characteristic '{characteristic}' and unit '{unit}'");
            }

            return numberFormat;
        }

        /// <summary>
        /// The guards here and the ones inside the format method both run, so an invalid argument
        /// fails before any repository access.
        /// </summary>
        public async Task<int?> GetVerticalAxisNumberOfDecimalsAsync(string brirefenProduct, string characteristic, string unit)
        {
            Guard.ArgumentNotNullOrEmpty(brirefenProduct, nameof(brirefenProduct));
            Guard.ArgumentNotNullOrEmpty(characteristic, nameof(characteristic));
            Guard.ArgumentNotNullOrEmpty(unit, nameof(unit));

            var numberFormat = await GetVerticalAxisNumberFormatAsync(brirefenProduct, characteristic, unit).ConfigureAwait(false);

            // Null and empty formats both give null, so callers can tell "no format" apart from
            // zero decimals, and an empty string is never parsed.
            if (string.IsNullOrEmpty(numberFormat))
            {
                return null;
            }

            return numberFormat.GetNumberOfDecimals();
        }

        /// <summary>
        /// Returns the units available for a product and characteristic in the order the ordering
        /// service produces. ChartProvider offers this list as the selectable vertical units.
        /// </summary>
        public async Task<IList<string>> GetVerticalAxisUnitsAsync(string brirefenProduct, string characteristic)
        {
            Guard.ArgumentNotNullOrEmpty(brirefenProduct, nameof(brirefenProduct));
            Guard.ArgumentNotNullOrEmpty(characteristic, nameof(characteristic));

            var units = await characteristicUnitFormatRepository.GetUnitsAsync(brirefenProduct, characteristic).ConfigureAwait(false);

            return await orderingService.OrderUnitsAsync(units).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike the vertical lookup, a missing horizontal format is returned without logging a
        /// warning.
        /// </summary>
        public async Task<string> GetHorizontalAxisNumberFormatAsync(string materialStateType, string unit)
        {
            Guard.ArgumentNotNullOrEmpty(materialStateType, nameof(materialStateType));
            Guard.ArgumentNotNullOrEmpty(unit, nameof(unit));

            // The format table is keyed by material state group, so the type is resolved to its
            // group first.
            var materialStateGroup = await statisticsRepository.GetMaterialStateGroupByMaterialStateTypeAsync(materialStateType).ConfigureAwait(false);

            return await materialStateGroupUnitFormatRepository.GetNumberFormatAsync(materialStateGroup, unit).ConfigureAwait(false);
        }

        public async Task<int?> GetHorizontalAxisNumberForDecimalsAsync(string materialStateType, string unit)
        {
            Guard.ArgumentNotNullOrEmpty(materialStateType, nameof(materialStateType));
            Guard.ArgumentNotNullOrEmpty(unit, nameof(unit));

            var numberFormat = await GetHorizontalAxisNumberFormatAsync(materialStateType, unit).ConfigureAwait(false);

            // Same null-or-empty rule as the vertical decimals method.
            if (string.IsNullOrEmpty(numberFormat))
            {
                return null;
            }

            return numberFormat.GetNumberOfDecimals();
        }
    }
}
