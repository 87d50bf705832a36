/*
 * Models chart tables. A table has a unit, a header row and rows, and each row maps column indices
 * to cells. Each cell has an alignment and a formatted text, which is either a fixed string or a
 * double formatted with a number format in the current culture.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Brirefen.Statistics.Core.Contract.Chart
{
    public enum ECellAlignment
    {
        Left,
        Center,
        Right
    }

    public class ChartTable
    {
        public string Unit { get; set; }

        /// <summary>
        /// The header starts as an empty row, so it is never null unless it is replaced.
        /// </summary>
        public ChartTableRow Header { get; set; } = new ChartTableRow();

        /// <summary>
        /// The property can't be replaced, but the list can be changed; AddRow and Rows.Add do the
        /// same thing.
        /// </summary>
        public IList<ChartTableRow> Rows { get; } = new List<ChartTableRow>();

        public void AddRow(ChartTableRow row)
        {
            Rows.Add(row);
        }
    }

    /// <summary>The cells of a row by column index.</summary>
    public class ChartTableRow
    {
        /// <summary>
        /// SortedDictionary enumerates the columns in index order, whatever order they were added
        /// in.
        /// </summary>
        public IDictionary<int, ChartTableValueBase> Columns { get; } = new SortedDictionary<int, ChartTableValueBase>();

        public int ColumnsCount => Columns.Count;

        public void AddColumn(ChartTableValueBase value)
        {
            // Uses the current count as the key, so appended cells get 0, 1, 2 and so on. If keys
            // were added to Columns directly with a gap, such as 0 and 2, the next AddColumn uses
            // key 2 and Add throws.
            Columns.Add(Columns.Count, value);
        }

        public void AddColumns(ChartTableValueBase[] values)
        {
            foreach (var value in values)
            {
                AddColumn(value);
            }
        }
    }

    /// <summary>A table cell: its text and its alignment.</summary>
    public abstract class ChartTableValueBase
    {
        protected ChartTableValueBase(ECellAlignment alignment)
        {
            Alignment = alignment;
        }

        public ECellAlignment Alignment { get; }

        public abstract string FormattedValue { get; }

        /// <summary>
        /// A cell prints as its formatted text.
        /// </summary>
        public override string ToString()
        {
            return FormattedValue;
        }
    }

    public class ChartTableStringValue : ChartTableValueBase
    {
        private readonly string value;

        public ChartTableStringValue(string value, ECellAlignment alignment)
            : base(alignment)
        {
            this.value = value;
        }

        public override string FormattedValue => value;
    }

    public class ChartTableDoubleValue : ChartTableValueBase
    {
        private readonly double value;
        private readonly string numberFormat;

        public ChartTableDoubleValue(double value, string numberFormat, ECellAlignment alignment)
            : base(alignment)
        {
            this.value = value;
            this.numberFormat = numberFormat;
        }

        /// <summary>
        /// Formats by the current culture at each read, so 1234.5 with "N1" gives "1,234.5" under
        /// English.
        /// </summary>
        public override string FormattedValue => value.ToString(numberFormat, CultureInfo.CurrentCulture);
    }
}
