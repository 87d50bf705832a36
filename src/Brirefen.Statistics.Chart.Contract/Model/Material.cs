/*
 * Material description: a yarn material name, fineness and length ranges in the units their
 * property suffixes name, and a process type.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class Material
    {
        public string YarnMaterial { get; set; }

        public double FinenessMinMtex { get; set; }

        public double FinenessMaxMtex { get; set; }

        public double LengthMinMm { get; set; }

        public double LengthMaxMm { get; set; }

        public string RawMaterialProcessType { get; set; }
    }
}
