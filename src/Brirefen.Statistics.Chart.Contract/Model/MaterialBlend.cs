/*
 * A blend as a list of parts; the list starts null.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class MaterialBlend
    {
        public IList<BlendPart> Parts { get; set; }
    }
}
