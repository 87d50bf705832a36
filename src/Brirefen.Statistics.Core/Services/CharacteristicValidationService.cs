/*
 * Answers whether a characteristic appears under any product in the provider's
 * product-to-characteristics map. The map is fetched again on each call.
 */
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Services
{
    public class CharacteristicValidationService : ICharacteristicValidationService
    {
        private readonly ICharacteristicProvider characteristicProvider;

        public CharacteristicValidationService(ICharacteristicProvider characteristicProvider)
        {
            Guard.ArgumentNotNull(characteristicProvider, nameof(characteristicProvider));

            this.characteristicProvider = characteristicProvider;
        }

        /// <summary>
        /// Whether a stored statistic is about the characteristic.
        /// </summary>
        public async Task<bool> CharacteristicExistsAsync(string characteristic)
        {
            var characteristicsByProduct = await this.characteristicProvider.GetCharacteristicsByProductAsync().ConfigureAwait(false);

            // Any stops at the first product list that contains the characteristic, and an empty
            // map gives false. Example: with the map {A: [x, y], B: [z]}, looking up "z" gives
            // true.
            return characteristicsByProduct.Values.Any(c => c.Contains(characteristic));
        }
    }
}
