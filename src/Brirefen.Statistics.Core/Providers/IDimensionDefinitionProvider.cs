/*
 * Turns a numeric value and its unit into a dimension definition string.
 */
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Providers
{
    public interface IDimensionDefinitionProvider
    {
        Task<string> GetDimensionDefinitionAsync(double value, string unit);
    }
}
