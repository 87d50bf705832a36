/*
 * Asynchronously reports whether a characteristic, given by name, exists.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Services
{
    public interface ICharacteristicValidationService
    {
        Task<bool> CharacteristicExistsAsync(string characteristic);
    }
}
