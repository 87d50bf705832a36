/*
 * Builds translation keys and passes the lookups to the provider. Material state groups and
 * process sequence types become data store keys with a fixed prefix, and filter types map through
 * a fixed table to application translation keys.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public static class TranslationProviderExtensions
    {
        public static string GetMaterialStateGroupTranslation(this ITranslationProvider translationProvider, string materialStateGroup)
        {
            // For example a material state group "X" is looked up as "MaterialStateGroup-X".
            return translationProvider.GetDataStoreTranslation("MaterialStateGroup-" + materialStateGroup);
        }

        public static string GetProcessSequenceTypeTranslation(this ITranslationProvider translationProvider, string processSequenceType)
        {
            return translationProvider.GetDataStoreTranslation("ProcessSequenceType-" + processSequenceType);
        }

        public static string GetFilterNameByType(this ITranslationProvider translationProvider, EFilterType filterType)
        {
            // A filter type missing from the table makes the lookup throw KeyNotFoundException
            // before the provider is asked.
            var key = GetTranslationKey(filterType);
            return translationProvider.GetApplicationTranslation(key);
        }

        private static string GetTranslationKey(EFilterType filterType)
        {
            // The table is built again on every call and holds one key for each of the ten listed
            // filter types.
            var filterTypeKey = new Dictionary<EFilterType, string>
            {
                { EFilterType.MaterialState, "Filter_MaterialStateGroup" },
                { EFilterType.MaterialStateType, "Filter_MaterialStateType" },
                { EFilterType.MaterialStateForm, "Filter_MaterialStateForm" },
                { EFilterType.RawMaterialProcessType, "Filter_RawMaterialProcessType" },
                { EFilterType.RawMaterialBlendRatio, "Filter_RawMaterialBlendRatio" },
                { EFilterType.YarnApplication, "Filter_YarnApplication" },
                { EFilterType.FabricApplication, "Filter_FabricApplication" },
                { EFilterType.BrirefenProduct, "Filter_BrirefenProduct" },
                { EFilterType.BrirefenProductCharacteristic, "Filter_BrirefenProductCharacteristic" },
                { EFilterType.ProcessSequence, "Filter_ProcessSequence" }
            };
            return filterTypeKey[filterType];
        }

    }
}
