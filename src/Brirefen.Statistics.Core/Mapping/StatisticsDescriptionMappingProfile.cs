/*
 * Registers an AutoMapper map from the statistics API statistics description to the chart contract
 * one. It copies eight members by rule and ignores five others: Blend, EditionBlue, EditionRed,
 * OriginOfSamples and ProductionParameters.
 */
using AutoMapper;

namespace Brirefen.Statistics.Core.Mapping
{
    public class StatisticsDescriptionMappingProfile : Profile
    {
        public StatisticsDescriptionMappingProfile()
        {
            // Ignore makes AutoMapper skip these members, so a newly created destination keeps
            // their default values. When mapping onto an existing object, their current values are
            // left as they are. Configuration validation also stops reporting them as unmapped.
            // Any destination member added later without a rule here would still be reported.
            CreateMap<Statistics.Domain.StatisticsApi.Models.StatisticsDescription, Chart.Contract.Model.StatisticsDescription>().
                ForMember(
                    dest => dest.Blend,
                    map => map.Ignore()).
                ForMember(
                    dest => dest.DimensionDefinition,
                    map => map.MapFrom(_ => _.DimensionDefinition)).
                ForMember(
                    dest => dest.EditionBlue,
                    map => map.Ignore()).
                ForMember(
                    dest => dest.EditionRed,
                    map => map.Ignore()).
                ForMember(
                    dest => dest.FabricApplication,
                    map => map.MapFrom(_ => _.FabricApplication)).
                ForMember(
                    dest => dest.Finishing,
                    map => map.MapFrom(_ => _.Finishing)).
                ForMember(
                    dest => dest.MaterialStateForm,
                    map => map.MapFrom(_ => _.MaterialStateForm)).
                ForMember(
                    dest => dest.MaterialStateType,
                    map => map.MapFrom(_ => _.MaterialStateType)).
                ForMember(
                    dest => dest.OriginOfSamples,
                    map => map.Ignore()).
                ForMember(
                    dest => dest.ProductionParameters,
                    map => map.Ignore()).
                ForMember(
                    dest => dest.BrirefenProduct,
                    map => map.MapFrom(_ => _.BrirefenProduct)).
                ForMember(
                    dest => dest.BrirefenProductCharacteristic,
                    map => map.MapFrom(_ => _.BrirefenProductCharacteristic)).
                ForMember(
                    dest => dest.YarnApplication,
                    map => map.MapFrom(_ => _.YarnApplication));
        }
    }
}
