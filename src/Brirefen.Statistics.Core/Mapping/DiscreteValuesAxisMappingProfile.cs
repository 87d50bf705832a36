/*
 * Maps an API discrete values axis to its chart contract form. Identification is copied, and
 * Gridlines is left to whichever registered map matches its type.
 */
using AutoMapper;

namespace Brirefen.Statistics.Core.Mapping
{
    public class DiscreteValuesAxisMappingProfile : Profile
    {
        public DiscreteValuesAxisMappingProfile()
        {
            this.CreateMap<Brirefen.Statistics.Domain.StatisticsApi.Models.DiscreteValuesAxis, Brirefen.Statistics.Chart.Contract.Model.DiscreteValuesAxis>()
                .ForMember(dest => dest.Identification, map => map.MapFrom(_ => _.Identification))
                .ForMember(dest => dest.Gridlines, map => map.MapFrom(_ => _.Gridlines));
        }
    }
}
