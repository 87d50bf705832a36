/*
 * Registers an AutoMapper map copying Identification and ContentDescriptionKey from the statistics
 * API statistic header to the chart contract header.
 */
using AutoMapper;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Mapping
{
    public class StatisticHeaderMappingProfile : Profile
    {
        public StatisticHeaderMappingProfile()
        {
            // Unqualified StatisticHeader here is the imported API type.
            CreateMap<StatisticHeader, Chart.Contract.Model.StatisticHeader>()
                .ForMember(
                    dest => dest.Identification,
                    map => map.MapFrom(src => src.Identification))
                .ForMember(
                    dest => dest.ContentDescriptionKey,
                    map => map.MapFrom(src => src.ContentDescriptionKey));
        }
    }
}
