/*
 * Shows a chart either as a compact preview (a chart canvas or a table) or as a popup with a
 * slider readout. It rebuilds its visual tree from DataTemplate resources whenever IsPopup,
 * IsActiveChart or IsChartShown changes. Painting is delegated to ChartViewModel.DrawChart, and
 * touches on the canvas feed ChartViewModel.UpdateSlider, whose result LayoutChildren spreads over
 * header and point labels in two columns. The flags recalculateSliderData and sliderDataUpdated
 * link paint, touch and layout: a canvas invalidation makes the next paint recompute slider data,
 * and each new slider data is laid out into labels once.
 */
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Mobile.ViewModels;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class ChartView
    {
        /// <summary>
        /// Its value is never read; a change, fed from the "InvalidateCanvas" binding, only
        /// triggers a repaint with slider recalculation, and Xamarin.Forms fires propertyChanged
        /// only when the new value differs from the old one.
        /// </summary>
        public static readonly BindableProperty InvalidateCanvasFlagProperty =
            BindableProperty.Create(nameof(InvalidateCanvasFlag), typeof(int), typeof(ChartView), propertyChanged: OnInvalidateCavasFlagChanged);

        /// <summary>
        /// Defaults to false, so a new control starts in preview mode; any change rebuilds the
        /// tree.
        /// </summary>
        public static readonly BindableProperty IsPopupProperty =
            BindableProperty.Create(nameof(IsPopup), typeof(bool), typeof(ChartView), propertyChanged: OnIsPopupChanged);

        /// <summary>
        /// Defaults to true; in preview mode it picks the chart canvas template over the table
        /// template.
        /// </summary>
        public static readonly BindableProperty IsChartShownProperty =
            BindableProperty.Create(nameof(IsChartShown), typeof(bool), typeof(ChartView), true, propertyChanged: OnIsChartShownChanged);

        /// <summary>
        /// Defaults to true; while false, IsChartShown changes do not rebuild the view.
        /// </summary>
        public static readonly BindableProperty IsActiveChartProperty =
            BindableProperty.Create(nameof(IsActiveChart), typeof(bool), typeof(ChartView), true, propertyChanged: OnIsActiveChartChanged);

        public int InvalidateCanvasFlag
        {
            get => (int)GetValue(InvalidateCanvasFlagProperty);
            set => SetValue(InvalidateCanvasFlagProperty, value);
        }

        public bool IsPopup
        {
            get => (bool)GetValue(IsPopupProperty);
            set => SetValue(IsPopupProperty, value);
        }

        public bool IsChartShown
        {
            get => (bool)GetValue(IsChartShownProperty);
            set => SetValue(IsChartShownProperty, value);
        }

        public bool IsActiveChart
        {
            get => (bool)GetValue(IsActiveChartProperty);
            set => SetValue(IsActiveChartProperty, value);
        }

        /// <summary>
        /// True from a Pressed touch until Released or Exited; slider updates happen only while it
        /// is set.
        /// </summary>
        private bool isCanvasTouchOngoing;

        /// <summary>
        /// Latest slider result, from a touch or from a paint-time recalculation; it can be null
        /// after recalculation.
        /// </summary>
        private ISliderData sliderData;

        private View sliderDataLabelView;

        /// <summary>
        /// Holds MaxItemsAllowed views: indices 0–9 sit in the left column and 10–19 in the right
        /// column.
        /// </summary>
        private IList<View> intersectionPointViews;

        /// <summary>
        /// Stops LayoutChildren from refilling labels more than once per slider data; it is reset
        /// to false each time sliderData is replaced.
        /// </summary>
        private bool sliderDataUpdated;

        /// <summary>
        /// Last size handled by OnSizeAllocated, so the popup orientation is reapplied only when
        /// the size really changes.
        /// </summary>
        private double width;

        private double height;

        private const int MaxItemsAllowed = 20;

        private SkiaSharp.Views.Forms.SKCanvasView chartCanvas;

        private StackLayout sliderDataHeader;

        private StackLayout sliderDataLayout1;

        private StackLayout sliderDataLayout2;

        private StackLayout sliderStack;

        private StackLayout chartStack;

        private Grid dataGrid;

        /// <summary>
        /// Set by UpdateCanvas and consumed by the next paint, which recomputes sliderData after
        /// drawing.
        /// </summary>
        private bool recalculateSliderData;

        public ChartView()
        {
            InitializeComponent();

            BindingContextChanged += OnBindingContextChanged;
            this.SetBinding(InvalidateCanvasFlagProperty, "InvalidateCanvas");
            // IsPopup still has its default false value here, so the preview tree is built first.
            CreatePreviewOrPopupView();
        }

        private void OnBindingContextChanged(object sender, System.EventArgs eventArgs)
        {
            // A new binding context means a new view model to draw, so the current canvas is
            // repainted.
            chartCanvas.InvalidateSurface();
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            // Labels are filled only in popup mode, only when slider data exists and only once per
            // new slider data.
            if (!IsPopup || sliderData == null || sliderDataUpdated)
            {
                return;
            }

            sliderDataUpdated = true;

            // The header shows only for a non-empty slider value other than "0"; otherwise it is
            // hidden and unbound.
            if (!string.IsNullOrEmpty(sliderData.SliderValue) && sliderData.SliderValue != "0")
            {
                sliderDataLabelView.BindingContext = sliderData;
                sliderDataLabelView.IsVisible = true;
            }
            else
            {
                sliderDataLabelView.BindingContext = null;
                sliderDataLabelView.IsVisible = false;
            }

            var noPointsToDisplay = 0;
            // Left column gets the rounded-up half, so 7 points give a midPoint of 4: four go left
            // and three go right.
            var midPoint = System.Math.Ceiling((sliderData.IntersectionPoints.Count + noPointsToDisplay) / 2d);
            var i = 0;
            var pointsUsedInLeftColumn = 0;
            var pointsUsedInRighttColumn = 0;

            // Every label is hidden and unbound first, so labels from an earlier, larger point set
            // don't stay visible.
            foreach (var intersectionPointView in intersectionPointViews)
            {
                intersectionPointView.BindingContext = null;
                intersectionPointView.IsVisible = false;
            }

            // Points are placed in ascending X order, filling the left column before the right.
            foreach (var point in sliderData.IntersectionPoints.OrderBy(point => point.X))
            {
                i++;

                if (i <= midPoint)
                {
                    var intersectionPointView = intersectionPointViews[pointsUsedInLeftColumn];
                    intersectionPointView.BindingContext = point;
                    intersectionPointView.IsVisible = true;

                    pointsUsedInLeftColumn++;
                }
                else
                {
                    // Right-column views start at index 10, the first view added to
                    // SliderDataLayout2.
                    var intersectionPointView = intersectionPointViews[10 + pointsUsedInRighttColumn];
                    intersectionPointView.BindingContext = point;
                    intersectionPointView.IsVisible = true;

                    pointsUsedInRighttColumn++;
                }
            }

            // Count / 2 is 10, so these loops clear the unused slots after each column's last used
            // label.
            if (pointsUsedInLeftColumn > 0)
            {
                for (int idx = pointsUsedInLeftColumn; idx < intersectionPointViews.Count / 2; idx++)
                {
                    intersectionPointViews[idx].IsVisible = false;
                    intersectionPointViews[idx].BindingContext = null;
                }

                for (int idx = 10 + pointsUsedInRighttColumn; idx < intersectionPointViews.Count; idx++)
                {
                    intersectionPointViews[idx].IsVisible = false;
                    intersectionPointViews[idx].BindingContext = null;
                }
            }
        }

        /// <summary>
        /// In popup mode the slider area adapts to orientation: a wider-than-tall size places chart
        /// and data side by side, e.g. 800×400 requests a slider stack of 320 high and 440 wide,
        /// while a portrait size stacks them vertically with 40% of the height and full width.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // BindingContext is cast to ChartViewModel here, so the control expects that view
            // model type.
            if (IsPopup && ((ChartViewModel)BindingContext).ShowChart)
            {
                // These elements are assigned only by CreatePopupView, so sizing before a popup
                // tree exists is skipped.
                if (chartStack == null || sliderStack == null || dataGrid == null)
                {
                    return;
                }

                if (width != this.width || height != this.height)
                {
                    this.width = width;
                    this.height = height;

                    if (width > height)
                    {
                        chartStack.Orientation = StackOrientation.Horizontal;
                        dataGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
                        sliderStack.HeightRequest = height / 100 * 80;
                        sliderStack.WidthRequest = width / 100 * 55;
                    }
                    else
                    {
                        chartStack.Orientation = StackOrientation.Vertical;
                        dataGrid.VerticalOptions = LayoutOptions.Start;
                        sliderStack.HeightRequest = height / 100 * 40;
                        sliderStack.WidthRequest = width;
                    }
                }
            }
        }

        private static void OnIsPopupChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((ChartView)bindable).CreatePreviewOrPopupView();
        }

        private static void OnIsChartShownChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var chartView = (ChartView)bindable;
            // Switching between chart and table applies only to the active chart.
            if (!chartView.IsActiveChart)
            {
                return;
            }

            chartView.CreatePreviewOrPopupView();
        }

        private static void OnIsActiveChartChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((ChartView)bindable).CreatePreviewOrPopupView();
        }

        private static void OnInvalidateCavasFlagChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((ChartView)bindable).UpdateCanvasFromStatic();
        }

        /// <summary>
        /// The chart is drawn at the surface's pixel size; when a canvas invalidation asked for it,
        /// slider data is then recomputed and a layout pass is requested so LayoutChildren
        /// refreshes the labels.
        /// </summary>
        public void OnChartCanvasViewPaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs args)
        {
            var chartViewModel = GetChartViewModel(sender);
            chartViewModel?.DrawChart(args.Info.Width, args.Info.Height, args.Surface.Canvas);

            if (recalculateSliderData)
            {
                // The flag is cleared first, so one UpdateCanvas causes a single recalculation
                // rather than one per paint.
                recalculateSliderData = false;
                sliderData = chartViewModel?.RecalculateSliderData();
                // recalulated values needs to be invalidated.
                sliderDataUpdated = false;
                InvalidateLayout();
            }
        }

        public void CreatePreviewOrPopupView()
        {
            // Clearing first leaves only the newly built tree as the container's child.
            ChartGridContainer.Children.Clear();

            if (IsPopup)
            {
                CreatePopupView();
            }
            else
            {
                CreatePreviewView();
            }
        }

        private void CreatePreviewView()
        {
            var gridView = new Grid();

            if (IsChartShown)
            {
                // The chart template's canvas is cached so binding-context changes and touches can
                // invalidate it.
                var view = (View)((DataTemplate)Resources["ChartPreview"]).CreateContent();
                chartCanvas = view.FindByName<SkiaSharp.Views.Forms.SKCanvasView>("ChartCanvas");

                gridView.Children.Add(view);
            }
            else
            {
                var tableView = (View)((DataTemplate)Resources["ChartTablePreview"]).CreateContent();
                gridView.Children.Add(tableView);
            }

            ChartGridContainer.Children.Add(gridView);
        }

        private void CreatePopupView()
        {
            // Popup parts are looked up by name in the template so size and slider handling can
            // change them later.
            var view = (View)((DataTemplate)Resources["ChartPopupView"]).CreateContent();
            sliderDataHeader = view.FindByName<StackLayout>("SliderDataHeader");
            sliderDataLayout1 = view.FindByName<StackLayout>("SliderDataLayout1");
            sliderDataLayout2 = view.FindByName<StackLayout>("SliderDataLayout2");
            sliderStack = view.FindByName<StackLayout>("SliderStack");
            chartStack = view.FindByName<StackLayout>("ChartStack");
            dataGrid = view.FindByName<Grid>("DataGrid");
            var intersectionPointLabel = (DataTemplate)Resources["IntersectionPointLabel"];
            var sliderHeaderLabel = (DataTemplate)Resources["SliderHeaderLabel"];

            // The header stays hidden until LayoutChildren receives a slider value worth showing.
            sliderDataLabelView = (View)sliderHeaderLabel.CreateContent();
            sliderDataLabelView.IsVisible = false;

            intersectionPointViews = new List<View>();
            sliderDataHeader.Children.Add(sliderDataLabelView);

            // The first ten labels go to the left column layout, the rest up to MaxItemsAllowed to
            // the right.
            for (int idx = 0; idx < 10; idx++)
            {
                var intersectionPointView = (View)intersectionPointLabel.CreateContent();
                intersectionPointView.IsVisible = false;
                intersectionPointViews.Add(intersectionPointView);
                sliderDataLayout1.Children.Add(intersectionPointView);
            }

            for (int idx = 10; idx < MaxItemsAllowed; idx++)
            {
                var intersectionPointView = (View)intersectionPointLabel.CreateContent();
                intersectionPointView.IsVisible = false;
                intersectionPointViews.Add(intersectionPointView);
                sliderDataLayout2.Children.Add(intersectionPointView);
            }

            chartCanvas = view.FindByName<SkiaSharp.Views.Forms.SKCanvasView>("ChartCanvas");

            ChartGridContainer.Children.Add(view);
        }

        /// <summary>
        /// With the slider enabled, a Pressed touch starts tracking, Released or Exited ends it,
        /// and each event while tracking, the Pressed one included, moves the slider to the touch
        /// location. A non-null result repaints the canvas and relayouts the labels, and marking
        /// the event handled keeps the canvas receiving the rest of the gesture.
        /// </summary>
        private void OnChartCanvasTouch(object sender, SkiaSharp.Views.Forms.SKTouchEventArgs e)
        {
            var chartViewModel = GetChartViewModel(sender);

            // With the slider disabled the event is left unhandled and nothing changes.
            if (chartViewModel.SliderEnabled)
            {
                if (e.ActionType == SkiaSharp.Views.Forms.SKTouchAction.Pressed)
                {
                    isCanvasTouchOngoing = true;
                }
                else if (e.ActionType == SkiaSharp.Views.Forms.SKTouchAction.Released)
                {
                    isCanvasTouchOngoing = false;
                }
                else if (e.ActionType == SkiaSharp.Views.Forms.SKTouchAction.Exited)
                {
                    isCanvasTouchOngoing = false;
                }

                if (isCanvasTouchOngoing)
                {
                    sliderData = chartViewModel.UpdateSlider(e.Location.X, e.Location.Y);
                    if (sliderData != null)
                    {
                        sliderDataUpdated = false;
                        chartCanvas.InvalidateSurface();
                        InvalidateLayout();
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Finds the canvas named "ChartCanvas" either directly under each container child or, for
        /// a Grid such as the preview wrapper, under each of that Grid's children.
        /// </summary>
        private void UpdateCanvasFromStatic()
        {
            foreach (var containerChild in ChartGridContainer.Children)
            {
                var chartCanvas = containerChild.FindByName<SkiaSharp.Views.Forms.SKCanvasView>("ChartCanvas");
                if (chartCanvas != null)
                {
                    UpdateCanvas(chartCanvas);
                }
                else if (containerChild is Grid)
                {
                    foreach (var view in ((Grid)containerChild).Children)
                    {
                        var skCanvasView = view.FindByName<SkiaSharp.Views.Forms.SKCanvasView>("ChartCanvas");
                        UpdateCanvas(skCanvasView);
                    }
                }
            }
        }

        /// <summary>
        /// A null canvas, e.g. from the table preview, is ignored; otherwise the slider is flagged
        /// for recalculation before the repaint so the paint handler recomputes it.
        /// </summary>
        private void UpdateCanvas(SkiaSharp.Views.Forms.SKCanvasView chartCanvas)
        {
            if (chartCanvas == null)
            {
                return;
            }

            recalculateSliderData = true;
            chartCanvas.InvalidateSurface();
        }

        /// <summary>
        /// The sender must be an SKCanvasView whose BindingContext is a ChartViewModel, or the
        /// casts throw.
        /// </summary>
        private static ChartViewModel GetChartViewModel(object sender)
        {
            return (ChartViewModel)((SkiaSharp.Views.Forms.SKCanvasView)sender).BindingContext;
        }
    }
}
