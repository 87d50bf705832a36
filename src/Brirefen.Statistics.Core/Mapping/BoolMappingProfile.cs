/*
 * Registers a converter so AutoMapper maps each nullable bool to bool through BoolTypeConverter.
 */
namespace Brirefen.Statistics.Core.Mapping
{
    using AutoMapper;
    using TypeConverter;

    public class BoolMappingProfile : Profile
    {
        public BoolMappingProfile()
        {
            this.CreateMap<bool?, bool>().ConvertUsing<BoolTypeConverter>();
        }
    }
}
