/*
 * Turns the display density reported by the injected density provider into a display resolution
 * category. The constructor builds a fixed table of density thresholds in ascending order. Each
 * call to GetDisplayResolution reads the density once and returns the category of the first
 * threshold at or above it.
 */
using System;
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Providers
{
    public class DisplayResolutionProvider : IDisplayResolutionProvider
    {
        private readonly IDisplayDensityProvider displayDensityProvider;
        /// <summary>
        /// The entries are ordered by ascending threshold, and the first-match scan in
        /// GetDisplayResolution relies on this order, so a new entry must go in its sorted place.
        /// </summary>
        private readonly IList<Tuple<double, EDisplayResolution>> densityToResolutionMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayResolutionProvider"/> class.
        /// </summary>
        /// <param name="displayDensityProvider">The display density provider.</param>
        /// <exception cref="System.ArgumentNullException">displayDensityProvider can not be null.</exception>
        public DisplayResolutionProvider(IDisplayDensityProvider displayDensityProvider)
        {
            Guard.ArgumentNotNull(displayDensityProvider, nameof(displayDensityProvider));

            this.displayDensityProvider = displayDensityProvider;

            densityToResolutionMapping = new List<Tuple<double, EDisplayResolution>>
            {
                new Tuple<double, EDisplayResolution>(0.75, EDisplayResolution.Ldpi),
                new Tuple<double, EDisplayResolution>(1, EDisplayResolution.Ref),
                new Tuple<double, EDisplayResolution>(1.5, EDisplayResolution.Pdpi),
                new Tuple<double, EDisplayResolution>(2, EDisplayResolution.Hdpi),
                new Tuple<double, EDisplayResolution>(3, EDisplayResolution.x4),
                new Tuple<double, EDisplayResolution>(4, EDisplayResolution.x8)
            };
        }

        /// <summary>
        /// Gets the display resolution.
        /// </summary>
        /// <returns>The adapted display resolution.</returns>
        public EDisplayResolution GetDisplayResolution()
        {
            var displayDensity = displayDensityProvider.GetDisplayDensity();

            foreach (var mappingRecord in densityToResolutionMapping)
            {
                // Thresholds are inclusive upper bounds: a density of 1.2 passes 0.75 and 1, stops
                // at 1.5 and yields Pdpi, while a density of exactly 2 yields Hdpi.
                if (displayDensity <= mappingRecord.Item1)
                {
                    return mappingRecord.Item2;
                }
            }

            // Reached only when no threshold matches, such as for densities above 4, which get the
            // same category as the last table entry.
            return EDisplayResolution.x8;
        }
    }
}
