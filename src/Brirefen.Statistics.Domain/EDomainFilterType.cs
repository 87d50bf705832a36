/*
 * Names the kinds of domain filter as integer values; Undefined is 0, which is the value of an
 * unset field of this type.
 */
namespace Brirefen.Statistics.Domain
{
    /// <summary>
    /// Enumeration for the possible domain filter types.
    /// </summary>
    public enum EDomainFilterType
    {
        Undefined = 0,
        /// <summary>
        /// The members after Undefined count up from 1 in declaration order, so inserting or
        /// reordering a member changes the values of the members below it.
        /// </summary>
        MaterialStateGroup,
        MaterialStateType,
        MaterialStateForm,
        RawMaterialProcessType,
        RawMaterialBlendRatio,
        YarnApplication,
        FabricApplication,
        DimensionDefinition,
        BrirefenProduct,
        BrirefenProductCharacteristic,
        ProcessSequence,
        InteractiveTable,
        MaterialState,
        YarnMaterial,
        MaterialBlendFilter,
        AverageAxis
    }
}
