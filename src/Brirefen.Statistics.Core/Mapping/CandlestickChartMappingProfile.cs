/*
 * Registers an AutoMapper map from a statistics-API candlestick chart to the chart model's
 * candlestick chart, copying both axes, the order, the percentile-label flag and the candlesticks.
 */
namespace Brirefen.Statistics.Core.Mapping
{
    using Chart.Contract.Model;
    using AutoMapper;
    using Statistics = Statistics.Domain.StatisticsApi.Models;

    public class CandlestickChartMappingProfile : Profile
    {
        public CandlestickChartMappingProfile()
        {
            this.CreateMap<Statistics.CandlestickChart, CandlestickChart>()
                .ForMember(dest => dest.HorizontalAxis, map => map.MapFrom(_ => _.HorizontalAxis))
                .ForMember(dest => dest.VerticalAxis, map => map.MapFrom(_ => _.VerticalAxis))
                .ForMember(dest => dest.Order, map => map.MapFrom(_ => _.Order))
                .ForMember(dest => dest.DisplayPercentileLabel, map => map.MapFrom(_ => _.DisplayPercentileLabel))
                .ForMember(dest => dest.Candlesticks, map => map.MapFrom(_ => _.Candlesticks));
        }
    }
}
