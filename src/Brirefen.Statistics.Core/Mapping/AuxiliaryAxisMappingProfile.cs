/*
 * Registers an AutoMapper map from a statistics-API auxiliary axis to the chart model's auxiliary
 * axis, copying its ticks and order.
 */
namespace Brirefen.Statistics.Core.Mapping
{
    using AutoMapper;
    using Utils;
    using Chart = Chart.Contract;
    using Statistics = Statistics.Domain.StatisticsApi.Models;

    public class AuxiliaryAxisMappingProfile : Profile
    {
        public AuxiliaryAxisMappingProfile()
        {
            this.CreateMap<Statistics.AuxiliaryAxis, Chart.Model.AuxiliaryAxis>()
                .ForMember(dest => dest.AxisUnit, map => map.MapFrom(_ => AxisConverterUtility.ConvertAxisUnit(_.AxisUnit)))
                .ForMember(dest => dest.AxisUnitLabelKey, map => map.MapFrom(_ => _.AxisUnit))
                .ForMember(dest => dest.Ticks, map => map.MapFrom(_ => _.Ticks))
                .ForMember(dest => dest.Order, map => map.MapFrom(_ => _.Order));
        }
    }
}
