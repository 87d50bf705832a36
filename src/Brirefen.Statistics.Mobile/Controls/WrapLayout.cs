/*
 * Measures and arranges through one shared pass, Arrange, which places each visible child at its
 * requested size from left to right. It wraps to a new row when the next child would cross the
 * given width. OnMeasure reports the bounding box of those cells. LayoutChildren repeats the pass
 * with the final width and offsets each cell by the layout's origin. Spacing is read from bindable
 * properties on the layout itself, and changing either value invalidates the layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>Lays its visible children out left to right, starting a new row where the width ends.</summary>
    public class WrapLayout : Layout<View>
    {
        public static readonly BindableProperty HorizontalSpacingProperty = BindableProperty.Create(
            "HorizontalSpacing", typeof(double), typeof(WrapLayout), 0d, propertyChanged: OnSpacingChanged);

        public static readonly BindableProperty VerticalSpacingProperty = BindableProperty.Create(
            "VerticalSpacing", typeof(double), typeof(WrapLayout), 0d, propertyChanged: OnSpacingChanged);

        public static double GetHorizontalSpacing(BindableObject bindable) => (double)bindable.GetValue(HorizontalSpacingProperty);

        public static void SetHorizontalSpacing(BindableObject bindable, double value) => bindable.SetValue(HorizontalSpacingProperty, value);

        public static double GetVerticalSpacing(BindableObject bindable) => (double)bindable.GetValue(VerticalSpacingProperty);

        public static void SetVerticalSpacing(BindableObject bindable, double value) => bindable.SetValue(VerticalSpacingProperty, value);

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var cells = Arrange(widthConstraint);
            // The size is the right-most and bottom-most cell edge. DefaultIfEmpty(0) makes a
            // layout with no visible children measure 0 by 0 instead of throwing in Max.
            var size = new Size(cells.Select(c => c.X + c.Width).DefaultIfEmpty(0).Max(), cells.Select(c => c.Y + c.Height).DefaultIfEmpty(0).Max());
            return new SizeRequest(size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // Arrange runs again here because the final width can differ from the width the layout
            // was measured with.
            foreach (var cell in Arrange(width))
            {
                LayoutChildIntoBoundingRegion(cell.Child, new Rectangle(x + cell.X, y + cell.Y, cell.Width, cell.Height));
            }
        }

        private static void OnSpacingChanged(BindableObject bindable, object oldValue, object newValue) => ((WrapLayout)bindable).InvalidateLayout();

        private List<(View Child, double X, double Y, double Width, double Height)> Arrange(double width)
        {
            var cells = new List<(View, double, double, double, double)>();
            double left = 0, top = 0, rowHeight = 0;
            foreach (var child in Children.Where(c => c.IsVisible))
            {
                var size = child.Measure(width, double.PositiveInfinity).Request;
                // The left > 0 test keeps the first child of a row on that row even when it is
                // wider than the width, so a wide child never leaves an empty row. With width 100,
                // no spacing, and children 60 and 50 wide, 60 + 50 > 100, so the second child
                // starts a new row.
                if (left > 0 && left + size.Width > width)
                {
                    left = 0;
                    // The next row starts below the tallest child of the previous row, plus
                    // VerticalSpacing.
                    top += rowHeight + GetVerticalSpacing(this);
                    rowHeight = 0;
                }

                cells.Add((child, left, top, size.Width, size.Height));
                // Spacing is added after each child, so it counts toward the next child's wrap
                // test but not the current one's.
                left += size.Width + GetHorizontalSpacing(this);
                rowHeight = Math.Max(rowHeight, size.Height);
            }

            return cells;
        }
    }
}
