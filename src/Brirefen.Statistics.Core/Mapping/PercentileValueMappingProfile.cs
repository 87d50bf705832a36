/*
 * Registers an AutoMapper map copying Percentile and Value from the statistics API percentile
 * value to the chart contract one; both types carry their namespaces because neither namespace is
 * imported.
 */
using AutoMapper;

namespace Brirefen.Statistics.Core.Mapping
{
    public class PercentileValueMappingProfile : Profile
    {
        public PercentileValueMappingProfile()
        {
            CreateMap<Statistics.Domain.StatisticsApi.Models.PercentileValue, Chart.Contract.Model.PercentileValue>().
                ForMember(
                   dest => dest.Percentile,
                   map => map.MapFrom(_ => _.Percentile)).
                ForMember(
                   dest => dest.Value,
                   map => map.MapFrom(_ => _.Value));
        }
    }
}
