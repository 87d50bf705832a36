/*
 * Looks up a dimension definition for a value given with an axis unit string. Only units that
 * convert to a TexUnit are supported: the value becomes a Tex, and its Ne value is the repository
 * key. Any other unit returns null without touching the repository.
 */
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Providers
{
    public class DimensionDefinitionProvider : IDimensionDefinitionProvider
    {
        private readonly IDimensionDefinitionRepository dimensionDefinitionRepository;

        public DimensionDefinitionProvider(IDimensionDefinitionRepository dimensionDefinitionRepository)
        {
            Guard.ArgumentNotNull(dimensionDefinitionRepository, nameof(dimensionDefinitionRepository));

            this.dimensionDefinitionRepository = dimensionDefinitionRepository;
        }
        
        public async Task<string> GetDimensionDefinitionAsync(double value, string unit)
        {
            var convertedUnit = AxisConverterUtility.ConvertAxisUnit(unit);

            if (convertedUnit is TexUnit)
            {
                var tex = new Tex(value, (TexUnit)convertedUnit);
                var ne = tex.Ne;
                return await dimensionDefinitionRepository.GetDimensionDefinitionByValueAsync(ne).ConfigureAwait(false);
            }

            return null;
        }
    }
}
