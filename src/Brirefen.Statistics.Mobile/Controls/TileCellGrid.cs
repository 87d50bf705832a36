/*
 * Adds two bindable colors, both defaulting to Color.Default, to a plain grid. Nothing in this
 * class applies them.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>The grid of a tile: the platform shows HoverBackgroundColor while pointed at and TouchBackgroundColor while touched.</summary>
    public class TileCellGrid : Grid
    {
        /// <summary>
        /// Color.Default as the default lets a reader of this property tell that no color was set.
        /// </summary>
        public static readonly BindableProperty HoverBackgroundColorProperty = BindableProperty.Create(
            nameof(HoverBackgroundColor), typeof(Color), typeof(TileCellGrid), Color.Default);

        public static readonly BindableProperty TouchBackgroundColorProperty = BindableProperty.Create(
            nameof(TouchBackgroundColor), typeof(Color), typeof(TileCellGrid), Color.Default);

        public Color HoverBackgroundColor
        {
            get => (Color)GetValue(HoverBackgroundColorProperty);
            set => SetValue(HoverBackgroundColorProperty, value);
        }

        public Color TouchBackgroundColor
        {
            get => (Color)GetValue(TouchBackgroundColorProperty);
            set => SetValue(TouchBackgroundColorProperty, value);
        }
    }
}
