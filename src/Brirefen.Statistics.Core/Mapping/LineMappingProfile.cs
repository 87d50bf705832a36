/*
 * Maps an API line to the chart contract line. Start and end horizontal values, the end vertical
 * value and the percentile are read through .Value, which needs them set. StartVerticalValue is
 * passed unwrapped, leaving its conversion to any map registered for its types.
 */
using AutoMapper;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Mapping
{
    public class LineMappingProfile : Profile
    {
        public LineMappingProfile()
        {
            this.CreateMap<Line, Brirefen.Statistics.Chart.Contract.Model.Line>()
                .ForMember(dest => dest.StartHorizontalValue, map => map.MapFrom(_ => _.StartHorizontalValue.Value))
                .ForMember(dest => dest.StartVerticalValue, map => map.MapFrom(_ => _.StartVerticalValue))
                .ForMember(dest => dest.EndHorizontalValue, map => map.MapFrom(_ => _.EndHorizontalValue.Value))
                .ForMember(dest => dest.EndVerticalValue, map => map.MapFrom(_ => _.EndVerticalValue.Value))
                .ForMember(dest => dest.Percentile, map => map.MapFrom(_ => _.Percentile.Value));
        }
    }
}
