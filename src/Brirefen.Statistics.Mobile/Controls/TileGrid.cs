/*
 * Uses ItemsPerRow as the column count whatever the number of items, so a short last row leaves
 * empty star columns.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The items as tiles, ItemsPerRow in each row.</summary>
    public class TileGrid : ItemsGrid
    {
        /// <summary>
        /// Defaults to 3; a change rebuilds the grid through the base class's OnLayoutChanged.
        /// </summary>
        public static readonly BindableProperty ItemsPerRowProperty = BindableProperty.Create(
            nameof(ItemsPerRow), typeof(int), typeof(TileGrid), 3, propertyChanged: OnLayoutChanged);

        public int ItemsPerRow
        {
            get => (int)GetValue(ItemsPerRowProperty);
            set => SetValue(ItemsPerRowProperty, value);
        }

        protected override int ColumnsFor(int itemCount) => ItemsPerRow;
    }
}
