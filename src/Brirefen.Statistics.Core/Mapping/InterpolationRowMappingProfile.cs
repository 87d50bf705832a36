/*
 * Maps an API interpolation row to the contract row. Value is copied, and Unit goes through
 * AxisConverterUtility.ConvertAxisUnit, the same conversion the continuous axis map applies to its
 * AxisUnit.
 */
using AutoMapper;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Mapping
{
    public class InterpolationRowMappingProfile : Profile
    {
        public InterpolationRowMappingProfile()
        {
            this.CreateMap<InterpolationRow, Brirefen.Statistics.Chart.Contract.Model.InterpolationRow>()
                .ForMember(dest => dest.Value, map => map.MapFrom(_ => _.Value))
                .ForMember(dest => dest.Unit, map => map.MapFrom(_ => AxisConverterUtility.ConvertAxisUnit(_.Unit)));
        }
    }
}
