namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The items one below the other.</summary>
    public class StackedList : ItemsGrid
    {
        /// <summary>
        /// A single column, whatever the item count.
        /// </summary>
        protected override int ColumnsFor(int itemCount) => 1;
    }
}
