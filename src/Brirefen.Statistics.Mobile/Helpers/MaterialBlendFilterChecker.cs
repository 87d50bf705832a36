using System;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.Helpers
{
    /// <summary>
    /// Checks whether MaterialBlendFilter is default value. This is static because MaterialBlendFilter is a proto object.
    /// </summary>
    public static class MaterialBlendFilterChecker
    {
        /// <summary>
        /// Default yarn material.
        /// </summary>
        private const string DefaultYarnMaterial = null;
        /// <summary>
        /// Default blend percentage
        /// </summary>
        private const int DefaultBlendPercentage = 100;
        /// <summary>
        /// Default raw material process type
        /// </summary>
        private const string DefaultRawMaterialProcessType = null;
        /// <summary>
        /// Default fineness operator
        /// </summary>
        private const ECoreOperator DefaultFinenessOperator = ECoreOperator.Undefined;
        /// <summary>
        /// Default fineness
        /// </summary>
        private static readonly double? DefaultFinenessDtex = null;

        /// <summary>
        /// Determines whether the specified material blend filter is default material blend filter.
        /// </summary>
        /// <param name="materialBlendFilter">The material blend filter.</param>
        /// <returns><c>true</c> if the specified material blend filter is default material blend filter; otherwise, <c>false</c>.</returns>
        public static bool IsDefaultMaterialBlendFilter(MaterialBlendFilter materialBlendFilter)
        {
            // Only a filter with exactly one blend can be the default; an empty filter or one with
            // several blends returns false. A null filter throws.
            if (materialBlendFilter.MaterialBlends.Count() == 1)
            {
                // Count() and Single() each enumerate MaterialBlends; with a count of one, Single
                // returns that blend.
                var defaultMaterialBlend = materialBlendFilter.MaterialBlends.Single();
                // Default means one blend with no material, 100 percent, no process type, no
                // fineness and an Undefined operator; any single field set otherwise makes the
                // filter non-default.
                return defaultMaterialBlend.YarnMaterial == DefaultYarnMaterial &&
                       defaultMaterialBlend.BlendPercentage == DefaultBlendPercentage &&
                       defaultMaterialBlend.RawMaterialProcessType == DefaultRawMaterialProcessType &&
                       defaultMaterialBlend.FinenessDtex == DefaultFinenessDtex &&
                       defaultMaterialBlend.Operator == DefaultFinenessOperator;
            }

            return false;
        }
    }
}
