using Brirefen.Statistics.Core.Contract.InteractiveTable;

namespace Brirefen.Statistics.Core.Reports.Extensions
{
    public static class EuspRangeExtensions
    {
        public static string ToSign(this EuspRange uspRange)
        {
            switch (uspRange)
            {
                case EuspRange.WithinLimit:
                    return "<";
                case EuspRange.WithinUspFifty:
                    return ">";
            }

            return null;
        }
    }
}
