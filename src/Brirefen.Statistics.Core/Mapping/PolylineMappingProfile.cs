/*
 * Maps the statistics API polyline onto the chart contract polyline with AutoMapper.
 */
using AutoMapper;

namespace Brirefen.Statistics.Core.Mapping
{
    public class PolylineMappingProfile : Profile
    {
        public PolylineMappingProfile()
        {
            // Only the Value member of the source's PercentileValue is copied, not the object
            // itself; Nodes are converted element by element through the registered node map.
            CreateMap<Statistics.Domain.StatisticsApi.Models.Polyline, Chart.Contract.Model.Polyline>().
                ForMember(
                   dest => dest.PercentileValue,
                   map => map.MapFrom(_ => _.PercentileValue.Value)).
                ForMember(
                   dest => dest.Nodes,
                   map => map.MapFrom(_ => _.Nodes));
        }
    }
}
