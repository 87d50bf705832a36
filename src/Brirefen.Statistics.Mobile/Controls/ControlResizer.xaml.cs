/*
 * Measures the control so that, when it is narrow or the nearest enclosing AlwaysScrollView is
 * short, it fills the available width at a 4:3 aspect. Otherwise it uses the default measure.
 * OnSizeAllocated requests a new measure whenever an allocation falls under these limits.
 */
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class ControlResizer
    {
        private const int MinWidth = 400;
        private const int MinHeight = 400;

        public ControlResizer()
        {
            this.InitializeComponent();
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var height = GetHeight(Parent);

            if (ShouldUseFullWidth(widthConstraint, height))
            {
                // For example, a width constraint of 360 requests a height of 270.
                var ratio = 0.75d;
                return new SizeRequest(new Size(widthConstraint, widthConstraint * ratio), new Size(widthConstraint, widthConstraint * ratio));
            }

            return base.OnMeasure(widthConstraint, heightConstraint);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (ShouldUseFullWidth(width, height))
            {
                this.InvalidateMeasure();
            }

            base.OnSizeAllocated(width, height);
        }

        private static bool ShouldUseFullWidth(double width, double height)
        {
            // A width or height of -1 counts as unknown, as does an infinite width, and these keep
            // the default layout.
            return !double.IsInfinity(width) && !width.Equals(-1) && !height.Equals(-1) && (width < MinWidth || height < MinHeight);
        }

        private static double GetHeight(Element element)
        {
            // Walks up the parent chain and returns -1 if no AlwaysScrollView ancestor exists.
            if (element is AlwaysScrollView scrollView)
            {
                return scrollView.Height;
            }
            if (element == null)
            {
                return -1;
            }
            return (GetHeight(element.Parent));
        }
    }
}
