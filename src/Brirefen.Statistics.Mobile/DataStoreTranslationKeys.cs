/*
 * Defines constant string keys for chart texts: candlestick labels, axis positions and groups,
 * plus polyline axis stages. The axis and group values are short strings such as "1" and "A", not
 * ints or chars.
 */
namespace Brirefen.Statistics.Mobile
{
    public static class DataStoreTranslationKeys
    {
        public const string CandlestickNslt = "NSLT";
        public const string CandlestickFd = "FD";
        public const string CandlestickVeg = "VEG";
        public const string CandlestickPp = "PP";
        public const string CandlestickAffectedShare = "AffectedShare";
        /// <summary>
        /// The four X-axis keys hold "1" to "4" as strings, so a numeric index has to be turned
        /// into text before it can match one of them.
        /// </summary>
        public const string CandlestickXAxis1 = "1";

        public const string CandlestickXAxis2 = "2";

        public const string CandlestickXAxis3 = "3";
        public const string CandlestickXAxis4 = "4";

        public const string CandlestickGroup1A = "A";
        public const string CandlestickGroup1B = "B";
        public const string CandlestickGroup1C = "C";
        public const string CandlestickGroup1D = "D";
        public const string CandlestickGroup1E = "E";
        public const string CandlestickGroup1F = "F";
        public const string CandlestickGroup1G = "G";
        public const string CandlestickGroup1H = "H";
        public const string CandlestickGroup1I = "I";
        /// <summary>
        /// The Group2 values "NS", "L" and "T" repeat none of the Group1 letters "A" to "I", so a
        /// value alone tells which group it comes from.
        /// </summary>
        public const string CandlestickGroup2Ns = "NS";
        public const string CandlestickGroup2L = "L";
        public const string CandlestickGroup2T = "T";

        /// <summary>
        /// The polyline values are PascalCase words with no underscores.
        /// </summary>
        public const string PolylineXAxisBale = "Bale";
        public const string PolylineXAxisCardMat = "CardMat";
        public const string PolylineXAxisCardSliver = "CardSliver";
        public const string PolylineXAxisDrawframeSliver = "DrawframeSliver";
        public const string PolylineXAxisRoving = "Roving";
    }
}
