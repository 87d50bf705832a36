/*
 * Registers an AutoMapper map from a statistics-API axis tick to the chart model's axis tick,
 * copying the tag and taking the tick value from the inner Value of the source's Value.
 */
namespace Brirefen.Statistics.Core.Mapping
{
    using AutoMapper;
    using Chart = Chart.Contract;
    using Statistics = Statistics.Domain.StatisticsApi.Models;

    public class AxisTickMappingProfile : Profile
    {
        public AxisTickMappingProfile()
        {
            this.CreateMap<Statistics.AxisTick, Chart.Model.AxisTick>()
                .ForMember(dest => dest.Tag, map => map.MapFrom(_ => _.Tag))
                .ForMember(dest => dest.Value, map => map.MapFrom(_ => _.Value.Value));
        }
    }
}
