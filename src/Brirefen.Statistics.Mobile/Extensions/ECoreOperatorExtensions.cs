using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;

namespace Brirefen.Statistics.Mobile.Extensions
{
    /// <summary>
    /// Provides an extensional method for ECoreOperator {<see cref="ECoreOperator"/>} to convert operator to mobile's operator.
    /// </summary>
    public static class ECoreOperatorExtensions
    {
        /// <summary>
        /// Converts an operator to a mobile's operator.
        /// </summary>
        /// <param name="uiOperator">The operator.</param>
        /// <returns>Mobile's operator.</returns>
        public static ECoreOperator ToUiOperator(this ECoreOperator uiOperator)
        {
            // Source and target type arguments are both ECoreOperator, so the result has the same
            // enum type as the input.
            return uiOperator.CastEnum<ECoreOperator, ECoreOperator>();
        }
    }
}
