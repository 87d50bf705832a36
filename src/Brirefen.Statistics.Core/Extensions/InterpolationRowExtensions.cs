/*
 * Orders interpolation rows by value, descending when the first row's unit is tex and ascending
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class InterpolationRowExtensions
    {
        public static IOrderedEnumerable<InterpolationRow> OrderByUnit(this IEnumerable<InterpolationRow> interpolationRows)
        {
            var rows = interpolationRows.ToList();
            var firstRow = rows.FirstOrDefault();
            Unit texUnit = TexUnit.Tex;

            // Only the first row's unit decides the direction; an empty input has no first row,
            // takes the ascending branch and returns an empty ordering.
            if (firstRow != null && string.Equals(firstRow.Unit.FullName, texUnit.FullName, StringComparison.Ordinal))
            {
                return rows.OrderByDescending(row => row.Value);
            }

            return rows.OrderBy(row => row.Value);
        }
    }
}
