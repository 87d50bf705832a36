/*
 * Builds a Statistic from a StatisticWithChart, which pairs a statistic with its chart data. The
 * provisional flag, header and description come from its Statistic part. The candlestick,
 * multi-line and multi-polyline charts come from its Chart part.
 */
using AutoMapper;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Domain;
using CandlestickChart = Brirefen.Statistics.Chart.Contract.Model.CandlestickChart;
using MultiLineChart = Brirefen.Statistics.Chart.Contract.Model.MultiLineChart;
using MultiPolylineChart = Brirefen.Statistics.Chart.Contract.Model.MultiPolylineChart;
using StatisticHeader = Brirefen.Statistics.Chart.Contract.Model.StatisticHeader;

namespace Brirefen.Statistics.Core.Mapping
{
    public class StatisticMappingProfile : Profile
    {
        public StatisticMappingProfile()
        {
            // Each nested value goes through the map registered for its own types, for example
            // those in StatisticHeaderMappingProfile, StatisticsDescriptionMappingProfile and
            // MultiPolylineChartMappingProfile. Those profiles must be in the same AutoMapper
            // configuration, or mapping a Statistic throws for lack of a type map.
            CreateMap<StatisticWithChart, Statistic>().
                ForMember(
                    dest => dest.IsProvisional,
                    map => map.MapFrom(src => src.Statistic.IsProvisional)).
                ForMember(
                    dest => dest.StatisticHeader,
                    map => map.MapFrom(src => src.Statistic.StatisticHeader)).
                ForMember(
                    dest => dest.CandlestickCharts,
                    map => map.MapFrom(src => src.Chart.CandlestickCharts)).
                ForMember(
                    dest => dest.MultiLineChart,
                    map => map.MapFrom(src => src.Chart.MultiLineChart)).
                ForMember(
                    dest => dest.MultiPolylineChart,
                    map => map.MapFrom(src => src.Chart.MultiPolylineChart)).
                ForMember(
                    dest => dest.StatisticsDescription,
                    map => map.MapFrom(src => src.Statistic.StatisticsDescription));
        }
    }
}
