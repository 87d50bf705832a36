/*
 * Turns the ordering groups held by a DomainModelEnumOrdering into plain lists of enum value
 * strings, with one method per group. Every method reads its group's EnumOrderValues, sorts them
 * by the numeric Order, keeps only EnumValue and copies the result into a new list. Because each
 * call builds a fresh list, callers can change the returned list without affecting the ordering
 * data, and nothing is cached between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class DomainModelEnumOrderingExtensions
    {
        public static IList<string> GetBrirefenProductCharacteristicOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            // OrderBy is a stable sort, so entries that share an Order keep their source order:
            // for example {A, 2}, {B, 1}, {C, 2} gives [B, A, C]. Duplicate EnumValue strings are
            // kept, and an empty group yields an empty list.
            return domainModelEnumOrdering.BrirefenProductCharacteristicOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        /// <summary>
        /// This and the remaining methods repeat the same steps and differ only in which group they
        /// read, so supporting a new group means adding another method of the same shape.
        /// </summary>
        public static IList<string> GetBrirefenProductOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.BrirefenProductOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetRawMaterialProcessTypeOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.RawMaterialProcessTypeOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetRawMaterialTypeOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.RawMaterialTypeOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetUnitOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.UnitOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetMaterialStateGroupOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.MaterialStateGroupOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetProcessSequenceTypeOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.ProcessSequenceTypeOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetFabricApplicationOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.FabricApplicationOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetMaterialStateFormOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.MaterialStateFormOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetMaterialStateTypeOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.MaterialStateTypeOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetYarnApplicationOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.YarnApplicationOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetAutolevelInfoOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.AutolevelInfoOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetDimensionDefinitionOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.DimensionDefinitionOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetFinishingOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.FinishingOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetMaterialProcessApplicationOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.MaterialProcessApplicationOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }

        public static IList<string> GetRegionOrder(this DomainModelEnumOrdering domainModelEnumOrdering)
        {
            return domainModelEnumOrdering.RegionOrder.EnumOrderValues.OrderBy(c => c.Order)
                                          .Select(c => c.EnumValue)
                                          .ToList();
        }
    }
}
