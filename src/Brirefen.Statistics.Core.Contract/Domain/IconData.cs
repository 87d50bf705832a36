using System;

namespace Brirefen.Statistics.Core.Contract.Domain
{
    public class IconData
    {
        public IconData(byte[] binary, string resolution)
        {
            Binary = binary;
            // Only "Orig", in any case, counts as SVG. A null resolution gives false.
            IsSvg = string.Equals(resolution, nameof(EDisplayResolution.Orig), StringComparison.OrdinalIgnoreCase);
        }

        public byte[] Binary { get; }

        /// <summary>Icons of the original resolution are SVG; the others are bitmaps.</summary>
        public bool IsSvg { get; }
    }
}
