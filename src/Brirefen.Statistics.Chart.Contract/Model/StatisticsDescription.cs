/*
 * Descriptive metadata of a statistic: two edition forms, product and characteristic strings, a
 * material blend, material state, application, finishing and dimension strings, and lists of
 * sample origins and production parameters. Nothing is initialized, so every reference member may
 * be null.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class StatisticsDescription
    {
        public EditionRed EditionRed { get; set; }

        public EditionBlue EditionBlue { get; set; }

        public string BrirefenProductCharacteristic { get; set; }

        public MaterialBlend Blend { get; set; }

        public string MaterialStateType { get; set; }

        public string YarnApplication { get; set; }

        public string Finishing { get; set; }

        public string MaterialStateForm { get; set; }

        public string FabricApplication { get; set; }

        public string DimensionDefinition { get; set; }

        public string BrirefenProduct { get; set; }

        public IList<OriginOfSample> OriginOfSamples { get; set; }

        public IList<ProductionParameter> ProductionParameters { get; set; }
    }
}
