/*
 * Registers an AutoMapper map from a statistics-API candlestick to the chart model's candlestick,
 * copying its horizontal key, percentile values and product characteristic.
 */
namespace Brirefen.Statistics.Core.Mapping
{
    using AutoMapper;
    using Chart = Chart.Contract;
    using Statistics = Statistics.Domain.StatisticsApi.Models;

    public class CandlestickMappingProfile : Profile
    {
        public CandlestickMappingProfile()
        {
            // CandlestickChartMappingProfile's Candlesticks collection is mapped element by
            // element with this map.
            this.CreateMap<Statistics.Candlestick, Chart.Model.Candlestick>()
                .ForMember(dest => dest.HorizontalKey, map => map.MapFrom(_ => _.HorizontalKey))
                .ForMember(dest => dest.PercentileValues, map => map.MapFrom(_ => _.PercentileValues))
                .ForMember(dest => dest.BrirefenProductCharacteristic, map => map.MapFrom(_ => _.BrirefenProductCharacteristic));
        }
    }
}
