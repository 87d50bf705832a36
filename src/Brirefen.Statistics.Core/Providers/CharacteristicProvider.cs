namespace Brirefen.Statistics.Core.Providers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Contract.Providers;
    using DataAccess.Contract;
    using Helpers;

    /// <summary>
    /// Defines the <see cref="CharacteristicProvider" />.
    /// </summary>
    public class CharacteristicProvider : ICharacteristicProvider
    {
        /// <summary>
        /// Defines the statisticsRepository.
        /// </summary>
        private readonly IStatisticsRepository statisticsRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="CharacteristicProvider"/> class.
        /// </summary>
        /// <param name="statisticsRepository">The statistics repository.</param>
        public CharacteristicProvider(IStatisticsRepository statisticsRepository)
        {
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));

            this.statisticsRepository = statisticsRepository;
        }

        /// <summary>
        /// Gets the characteristic result of the product.
        /// </summary>
        /// <returns>
        /// Key is a BrirefenProductCharacteristic.
        /// Values is a list of strings.
        /// </returns>
        public async Task<IDictionary<string, IList<string>>> GetCharacteristicsByProductAsync()
        {
            var characteristicsByProduct = new Dictionary<string, IList<string>>();

            // An empty filter list is passed to fetch all statistics, which are then grouped by
            // product.
            foreach (var statisticByProduct in (await this.statisticsRepository.GetStatisticsByFilterAsync(new List<Statistics.Domain.Filter>()).ConfigureAwait(false)).GroupBy(c => c.StatisticsDescription.BrirefenProduct))
            {
                // Duplicate characteristics within a product collapse to one entry.
                var characteristics = statisticByProduct.Select(c => c.StatisticsDescription.BrirefenProductCharacteristic).Distinct().ToList();

                // GroupBy yields each product key once, so Add sees no duplicates; a null product
                // key would make Add throw.
                characteristicsByProduct.Add(statisticByProduct.Key, characteristics);
            }

            return characteristicsByProduct;
        }
    }
}
