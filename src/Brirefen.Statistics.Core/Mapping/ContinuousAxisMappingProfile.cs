/*
 * Builds the AutoMapper map from the statistics API continuous axis to the chart contract axis.
 * Axis type and unit pass through AxisConverterUtility. Start, end, auxiliary axis, grid lines and
 * interpolation rows are handed on as they are, so nested values depend on the other maps
 * registered in the same configuration.
 */
using AutoMapper;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Mapping
{
    public class ContinuousAxisMappingProfile : Profile
    {
        public ContinuousAxisMappingProfile()
        {
            this.CreateMap<ContinuousAxis, Brirefen.Statistics.Chart.Contract.Model.ContinuousAxis>()
                .ForMember(dest => dest.AuxiliaryAxis, map => map.MapFrom(_ => _.AuxiliaryAxis))
                .ForMember(dest => dest.AxisType, map => map.MapFrom(_ => AxisConverterUtility.ConvertAxisType(_.AxisType)))
                .ForMember(dest => dest.AxisUnit, map => map.MapFrom(_ => AxisConverterUtility.ConvertAxisUnit(_.AxisUnit)))
                .ForMember(dest => dest.AxisUnitLabelKey, map => map.MapFrom(_ => _.AxisUnit))
                .ForMember(dest => dest.End, map => map.MapFrom(_ => _.End))
                .ForMember(dest => dest.GridLines, map => map.MapFrom(_ => _.GridLines))
                .ForMember(dest => dest.Start, map => map.MapFrom(_ => _.Start))
                .ForMember(dest => dest.InterpolationRows, map => map.MapFrom(_ => _.InterpolationRows));
        }
    }
}
