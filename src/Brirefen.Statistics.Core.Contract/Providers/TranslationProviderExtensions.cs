/*
 * Builds translation keys for statistic values from a kind prefix and the value, then asks
 * ITranslationProvider for the text or for a TranslatedItem. Text lookups join the prefix and
 * value themselves and call GetDataStoreTranslation. Item lookups hand the prefix and value over
 * separately. Operators are the one case that reads application translations instead of data-store
 * ones.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Core.Contract.Providers
{
    /// <summary>Data-store translations of statistic values: the key is "&lt;Kind&gt;-" + value.</summary>
    public static class TranslationProviderExtensions
    {
        /// <summary>
        /// Prefixes used by both a text lookup and an item lookup are kept as constants so the two
        /// stay in step. Prefixes used only once are written inline.
        /// </summary>
        private const string Unit = "Unit-";
        private const string Characteristic = "BrirefenProductCharacteristic-";
        /// <summary>
        /// Not an extension of Characteristic: the short prefix ends in a hyphen, so keys built
        /// from the two prefixes never overlap.
        /// </summary>
        private const string CharacteristicLong = "BrirefenProductCharacteristicLong-";
        private const string BrirefenProduct = "BrirefenProduct-";

        /// <summary>
        /// Example: value "X" looks up "MaterialStateType-X", and a missing key gives
        /// "$MaterialStateType-X$". A null value joins as empty, giving the key
        /// "MaterialStateType-".
        /// </summary>
        public static string GetMaterialStateTypeTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("MaterialStateType-" + value);

        public static string GetMaterialStateFormTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("MaterialStateForm-" + value);

        public static string GetYarnApplicationTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("YarnApplication-" + value);

        public static string GetFabricApplicationTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("FabricApplication-" + value);

        public static string GetRawMaterialTypeTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("RawMaterialType-" + value);

        public static string GetRawMaterialProcessTypeTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("RawMaterialProcessType-" + value);

        public static string GetDimensionDefinitionTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("DimensionDefinition-" + value);

        public static string GetProcessSequenceTypeReportTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation("ProcessSequenceTypeReport-" + value);

        /// <summary>
        /// The BrirefenProduct constant serves both this text lookup and
        /// GetBrirefenProductTranslationItem.
        /// </summary>
        public static string GetBrirefenProductTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation(BrirefenProduct + value);

        public static string GetUnitTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation(Unit + value);

        public static string GetCharacteristicTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation(Characteristic + value);

        public static string GetCharacteristicLongTranslation(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslation(CharacteristicLong + value);

        /// <summary>Operators are application texts "Operator_" + name.</summary>
        public static string GetOperatorTranslation(this ITranslationProvider translationProvider, ECoreOperator value) => translationProvider.GetApplicationTranslation("Operator_" + value);

        /// <summary>
        /// Item lookups pass the same prefix constant as their text counterparts, with the raw
        /// value as the key.
        /// </summary>
        public static TranslatedItem GetBrirefenProductTranslationItem(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslationItem(BrirefenProduct, value);

        /// <summary>
        /// The characteristic group is the only kind with an item lookup here but no text lookup,
        /// so its prefix is written inline.
        /// </summary>
        public static TranslatedItem GetBrirefenProductCharacteristicGroupTranslationItem(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslationItem("BrirefenProductCharacteristicGroup-", value);

        public static TranslatedItem GetUnitTranslationItem(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslationItem(Unit, value);

        public static TranslatedItem GetCharacteristicTranslationItem(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslationItem(Characteristic, value);

        public static TranslatedItem GetCharacteristicLongTranslationItem(this ITranslationProvider translationProvider, string value) => translationProvider.GetDataStoreTranslationItem(CharacteristicLong, value);

        /// <summary>
        /// Hands the whole sequence to the provider in one call under the Unit- prefix.
        /// </summary>
        public static IList<TranslatedItem> GetUnitTranslationItems(this ITranslationProvider translationProvider, IEnumerable<string> values) => translationProvider.GetDataStoreTranslationItems(Unit, values);
    }
}
