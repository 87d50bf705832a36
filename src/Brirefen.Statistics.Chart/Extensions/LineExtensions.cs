/*
 * For each Percentile group of lines, picks the line with the smallest StartHorizontalValue or the
 * largest EndHorizontalValue. Groups come out in order of first appearance, and on ties the stable
 * sort keeps the earlier line.
 */
using System.Collections.Generic;
using System.Linq;

using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Extensions
{
    
    public static class LineExtensions
    {
        public static IEnumerable<Line> GetLeftPercentiles(this IEnumerable<Line> lines) =>
            lines.GroupBy(line => line.Percentile)
                 .Select(groups => groups.OrderBy(n => n.StartHorizontalValue).FirstOrDefault());

        public static IEnumerable<Line> GetRightPercentiles(this IEnumerable<Line> lines) =>
            lines.GroupBy(line => line.Percentile)
                 .Select(groups => groups.OrderByDescending(n => n.EndHorizontalValue).FirstOrDefault());
    }
}
