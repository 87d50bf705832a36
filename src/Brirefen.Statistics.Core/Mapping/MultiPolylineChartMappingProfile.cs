/*
 * Registers an AutoMapper map from the statistics API multi-polyline chart to the chart contract
 * one, copying both axes and the polylines.
 */
using AutoMapper;

namespace Brirefen.Statistics.Core.Mapping
{
    public class MultiPolylineChartMappingProfile : Profile
    {
        public MultiPolylineChartMappingProfile()
        {
           // Polylines are converted through the map AutoMapper holds for their element type, such
           // as the one in PolylineMappingProfile.
           CreateMap<Statistics.Domain.StatisticsApi.Models.MultiPolylineChart, Chart.Contract.Model.MultiPolylineChart>().
                ForMember(
                   dest => dest.HorizontalAxis,
                   map => map.MapFrom(_ => _.HorizontalAxis)).
                ForMember(
                   dest => dest.Polylines,
                   map => map.MapFrom(_ => _.Polylines)).
                ForMember(
                   dest => dest.VerticalAxis,
                   map => map.MapFrom(_ => _.VerticalAxis));
        }
    }
}
