/*
 * Edition given as a date range from FromProperty to To.
 */
using System;

namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class EditionBlue
    {
        public DateTime FromProperty { get; set; }

        public DateTime To { get; set; }
    }
}
