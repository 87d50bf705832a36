/*
 * Renders a collection of chart table models as a vertical stack of bordered grids, one per table,
 * rebuilt from scratch each time ItemsSource changes. Each inner grid alternates content columns
 * with one-pixel separator columns and content rows with one-pixel separator rows, so real cells
 * sit at odd indices. The header row, the header separator and the vertical separators are added
 * before the data rows, because horizontal separators take their column span from the column
 * definitions that exist when they are added. Cell views come from DataTemplates looked up in the
 * control's Resources.
 */
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Extensions;
using Xamarin.Forms;
using ChartTableModel = Brirefen.Statistics.Core.Contract.Chart.ChartTable;

namespace Brirefen.Statistics.Mobile.Controls
{

	public partial class ChartTable :Grid
	{
		#region Dependency Properties

		/// <summary>
		/// Any change to this property, including setting it to null, clears and rebuilds the whole
		/// layout through OnItemsSourceChanged; changes made inside the same collection instance do
		/// not trigger a rebuild.
		/// </summary>
		public static readonly BindableProperty ItemsSourceProperty =
			BindableProperty.Create(
				nameof(ItemsSource),
				typeof(ICollection<ChartTableModel>),
				typeof(ChartTable),
				null,
				BindingMode.TwoWay,
				propertyChanged: OnItemsSourceChanged);

		public ICollection<ChartTableModel> ItemsSource
		{
			get => (ICollection<ChartTableModel>)GetValue(ItemsSourceProperty);
			set => SetValue(ItemsSourceProperty, value);
		}

		/// <summary>
		/// Colours every separator segment below the header row, and the horizontal lines between
		/// data rows.
		/// </summary>
		public static readonly BindableProperty TableBorderColorProperty =
			BindableProperty.Create(
				nameof(TableBorderColor),
				typeof(Color),
				typeof(ChartTable),
				default(Color),
				BindingMode.TwoWay);

		public Color TableBorderColor
		{
			get => (Color)GetValue(TableBorderColorProperty);
			set => SetValue(TableBorderColorProperty, value);
		}

        /// <summary>
        /// Colour of the horizontal line directly under the header row.
        /// </summary>
        public static readonly BindableProperty HeaderSeparatorColorProperty =
            BindableProperty.Create(
                nameof(HeaderSeparatorColor),
                typeof(Color),
                typeof(ChartTable),
                default(Color),
                BindingMode.TwoWay);

        public Color HeaderSeparatorColor
        {
            get => (Color)GetValue(HeaderSeparatorColorProperty);
            set => SetValue(HeaderSeparatorColorProperty, value);
        }

        /// <summary>
        /// Header-row colour of the leftmost and rightmost vertical separators; inner header
        /// separators fall back to white.
        /// </summary>
        public static readonly BindableProperty HeaderBorderSeparatorColorProperty =
			BindableProperty.Create(
				nameof(HeaderBorderSeparatorColor),
				typeof(Color),
				typeof(ChartTable),
				default(Color),
				BindingMode.TwoWay);

		public Color HeaderBorderSeparatorColor
		{
			get => (Color)GetValue(HeaderBorderSeparatorColorProperty);
			set => SetValue(HeaderBorderSeparatorColorProperty, value);
		}

		#endregion

		#region Construction

		public ChartTable()
		{
			InitializeComponent();
		}

		#endregion

		#region Private methods

		private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			((ChartTable)bindable).InitializeTableGrid();
		}

		/// <summary>
		/// Clears rows, columns and children before reading ItemsSource, so a null source leaves an
		/// empty control.
		/// </summary>
		private void InitializeTableGrid()
		{
			ColumnDefinitions.Clear();
			RowDefinitions.Clear();
			Children.Clear();

			var items = ItemsSource;
			if (items == null)
				return;

			var tableCounter = 0;
			foreach (var sourceTable in items)
			{
				// Each table gets its own auto-height row, and its grid is placed in column 0 of
				// that row.
				RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				var grid = CreateTableGrid(sourceTable);
				Children.Add(grid, 0, tableCounter++);
			}
		}

		private Grid CreateTableGrid(ChartTableModel table)
		{
            var headerCellTemplate = (DataTemplate)Resources["HeaderCellTemplate"];
			var valueCellTemplate = (DataTemplate)Resources["ValueCellTemplate"];
			var firstColumnValueCellTemplate = (DataTemplate)Resources["FirstColumnValueCellTemplate"];

			var grid = new Grid
			{
				Margin = new Thickness(10),
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			var rowCounter = 0;
			// Example: 2 data rows give 5, i.e. indices 0 to 4, which is the extent the vertical
			// separators cover.
			var rows = table.Rows.Count * 2 + 1; // +1 for the final separator, *2 for the seperators between two rows
			var columns = table.Header.Columns.Count * 2 + 1;

			// Header vertical separators
			AddVerticalSeparator(grid, 0, rows, HeaderBorderSeparatorColor);
            // Integer division in star units: with 3 header columns this is 100 / 4 = 25, and the
            // first column gets 50, giving a 50:25:25 split.
            var columnWidth = 100 / (table.Header.ColumnsCount + 1);
            var firstColumnWidth = columnWidth * 2;

            // If the first column holds only numbers, every column gets an equal share, e.g. 100 /
            // 3 = 33 each.
            if (table.FirstColumnContainsOnlyNumbers())
            {
                columnWidth = firstColumnWidth =  100 / table.Header.ColumnsCount ;
            }

            
			// Header row
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Starts at 1 because column 0 is the left border separator added above.
			var columnCounter = 1;
			foreach (var column in table.Header.Columns)
			{
				
	            var width = columnCounter == 1 ? firstColumnWidth : columnWidth;
	            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });

                var viewHeader = (View)headerCellTemplate.CreateContent();
                viewHeader.BindingContext = column.Value;
                grid.Children.Add(viewHeader, columnCounter++, rowCounter);
				// The argument takes the even index first, and the comparison then sees the
				// incremented counter. With 2 header columns (columns = 5), the separators land at
				// 2 (3 < 4, white header segment) and 4 (5 < 4 fails, border colour), so only the
				// last one uses the border colour.
				AddVerticalSeparator(grid, columnCounter++, rows, columnCounter < columns - 1 ? default : HeaderBorderSeparatorColor);
			}
			rowCounter++;

			// Runs after the header loop so that its span covers every column definition.
			AddHorizontalSeparator(grid, rowCounter++, HeaderSeparatorColor);

			foreach (var row in table.Rows)
			{
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				var column = 1;
				foreach (var value in row.Columns)
				{
					// Only the first cell of a row uses the first-column template.
					var view = column == 1 ? (View)firstColumnValueCellTemplate.CreateContent() : (View)valueCellTemplate.CreateContent();
					view.BindingContext = value.Value;
					grid.Children.Add(view, column, rowCounter);
					// Steps by 2 to skip the separator column between cells, placing values at 1,
					// 3, 5 to match the header cells.
					column += 2;
				}
				rowCounter++;
				AddHorizontalSeparator(grid, rowCounter++);
			}

			return grid;
		}

		private void AddHorizontalSeparator(Grid grid, int rowIndex) => AddHorizontalSeparator(grid, rowIndex, TableBorderColor);

		/// <summary>
		/// Adds its own 1-pixel row definition, so callers must pass the index equal to the current
		/// row count, as the rowCounter++ calls do.
		/// </summary>
		private void AddHorizontalSeparator(Grid grid, int rowIndex, Color color)
		{
			grid.RowDefinitions.Add(new RowDefinition { Height = 1 });
			var boxView = new BoxView
			{
				BackgroundColor = color,
				WidthRequest = 1,
				HeightRequest = 1
			};
			grid.Children.Add(boxView, 0, rowIndex);
			// Spans the column definitions present at call time, so every column must already be
			// defined.
			Grid.SetColumnSpan(boxView, grid.ColumnDefinitions.Count);
		}

		/// <summary>
		/// Appends the column definition, so columnIndex must equal the current column count. The
		/// header cell gets the given colour, and the rest of the column, from row 1 onward, gets
		/// TableBorderColor.
		/// </summary>
		private void AddVerticalSeparator(Grid grid, int columnIndex, int rowCount, Color headerSeparatorColor = default)
		{
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });

			#region Header seperator

			var headerBoxView = new BoxView
			{
				BackgroundColor = headerSeparatorColor == default(Color) ? Xamarin.Forms.Color.White : headerSeparatorColor,
				WidthRequest = 1,
				HeightRequest = 1
			};
			grid.Children.Add(headerBoxView, columnIndex, 0);

			#endregion

			#region Fill rest of column
			// When there are no data rows, rowCount is 1, so only the header segment is drawn.
			if (rowCount > 1)
			{
				var boxView = new BoxView
				{
					BackgroundColor = TableBorderColor,
					WidthRequest = 1,
					HeightRequest = 1
				};

				grid.Children.Add(boxView, columnIndex, 1);
				Grid.SetRowSpan(boxView, rowCount - 1);
			}
			#endregion
		}

		#endregion
	}
}
