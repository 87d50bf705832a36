/*
 * Registers an AutoMapper map copying a statistics API node's horizontal key and vertical value
 * into the chart contract node.
 */
using AutoMapper;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Node = Brirefen.Statistics.Chart.Contract.Model.Node;

namespace Brirefen.Statistics.Core.Mapping
{
    public class NodeMappingProfile : Profile
    {
        public NodeMappingProfile()
        {
            // The source type is written out in full because the alias makes plain Node mean the
            // contract type.
            CreateMap<Statistics.Domain.StatisticsApi.Models.Node, Node>()
                .ForMember(
                    dest => dest.HorizontalKey,
                    map => map.MapFrom(_ => _.HorizontalKey))
                .ForMember(
                    dest => dest.VerticalValue,
                    map => map.MapFrom(_ => _.VerticalValue));
        }
    }
}
