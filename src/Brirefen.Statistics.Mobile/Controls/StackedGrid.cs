namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The items side by side, a column of equal width for each.</summary>
    public class StackedGrid : ItemsGrid
    {
        /// <summary>
        /// One column per item: 4 items give 4 equal columns.
        /// </summary>
        protected override int ColumnsFor(int itemCount) => itemCount;
    }
}
