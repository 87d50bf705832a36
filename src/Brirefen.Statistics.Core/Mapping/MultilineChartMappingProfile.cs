/*
 * Maps the API multi-line chart onto the contract chart. Both axes, the lines and label placement
 * are handed to the maps registered for their types. The alias picks the contract MultiLineChart,
 * since both imported namespaces define that name.
 */
using AutoMapper;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using MultiLineChart = Brirefen.Statistics.Chart.Contract.Model.MultiLineChart;

namespace Brirefen.Statistics.Core.Mapping
{
    public class MultilineChartMappingProfile : Profile
    {
        public MultilineChartMappingProfile()
        {
            this.CreateMap<Brirefen.Statistics.Domain.StatisticsApi.Models.MultiLineChart, MultiLineChart>()
                .ForMember(dest => dest.HorizontalAxis, map => map.MapFrom(_ => _.HorizontalAxis))
                .ForMember(dest => dest.Lines, map => map.MapFrom(_ => _.Lines))
                .ForMember(dest => dest.VerticalAxis, map => map.MapFrom(_ => _.VerticalAxis))
                .ForMember(dest => dest.LabelPlacement, map => map.MapFrom(_ => _.LabelPlacement));
        }
    }
}
