/*
 * Registers DoubleTypeConverter for every nullable-to-plain double conversion this AutoMapper
 * configuration performs.
 */
using AutoMapper;
using Brirefen.Statistics.Core.Mapping.TypeConverter;

namespace Brirefen.Statistics.Core.Mapping
{
    public class DoubleMappingProfile : Profile
    {
        public DoubleMappingProfile()
        {
            this.CreateMap<double?, double>().ConvertUsing<DoubleTypeConverter>();
        }
    }
}
