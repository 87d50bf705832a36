/*
 * Maps an API discrete gridline onto the chart contract gridline. A null Tag, GroupLevel1,
 * GroupLevel2 or Key becomes an empty string, so the mapped object holds no null in those four
 * strings. Order is copied unchanged.
 */
using System.Linq;
using AutoMapper;

namespace Brirefen.Statistics.Core.Mapping
{
    public class DiscreteGridlineMappingProfile : Profile
    {
        public DiscreteGridlineMappingProfile()
        {
            this.CreateMap<Brirefen.Statistics.Domain.StatisticsApi.Models.DiscreteGridline, Brirefen.Statistics.Chart.Contract.Model.DiscreteGridline>()
                .ForMember(dest => dest.Tag, map => map.MapFrom(_ => _.Tag ?? string.Empty))
                .ForMember(dest => dest.GroupLevel1, map => map.MapFrom(_ => _.GroupLevel1 ?? string.Empty))
                .ForMember(dest => dest.GroupLevel2, map => map.MapFrom(_ => _.GroupLevel2 ?? string.Empty))
                .ForMember(dest => dest.Key, map => map.MapFrom(_ => _.Key ?? string.Empty))
                .ForMember(dest => dest.Order, map => map.MapFrom(_ => _.Order));
        }
    }
}
