/*
 * Maps an API grid line to the chart contract grid line. The nullable IsMajor and Value are
 * unwrapped with .Value, and Tag is copied as it is.
 */
using AutoMapper;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Mapping
{
    public class GridLineMappingProfile : Profile
    {
        public GridLineMappingProfile()
        {
            this.CreateMap<GridLine, Brirefen.Statistics.Chart.Contract.Model.GridLine>()
                .ForMember(dest => dest.IsMajor, map => map.MapFrom(_ => _.IsMajor.Value))
                .ForMember(dest => dest.Tag, map => map.MapFrom(_ => _.Tag))
                .ForMember(dest => dest.Value, map => map.MapFrom(_ => _.Value.Value));
        }
    }
}
