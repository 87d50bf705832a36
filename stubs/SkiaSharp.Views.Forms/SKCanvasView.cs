// Stand-in for SkiaSharp.Views.Forms' SKCanvasView (no registry serves SkiaSharp.Views.Forms): invalidating it paints
// at once on a real offscreen SKSurface (SkiaSharp) of CanvasSize, raising PaintSurface; the drawn image is kept in
// LastImage; a canvas paints too when it gets its binding context, as a platform draws a canvas once it is shown. With
// no layout pass the size is not measured: CanvasSize is set by a host or test (default: the full width of a 1080x1920
// phone screen). Touches come from the platform through SendTouch.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public static readonly BindableProperty EnableTouchEventsProperty = BindableProperty.Create(nameof(EnableTouchEvents), typeof(bool), typeof(SKCanvasView), false);

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public event EventHandler<SKTouchEventArgs> Touch;

        public bool EnableTouchEvents { get => (bool)GetValue(EnableTouchEventsProperty); set => SetValue(EnableTouchEventsProperty, value); }

        /// <summary>
        /// Settable here, with a fixed default of 1080x720; in SkiaSharp CanvasSize is read-only
        /// and follows the view's measured size in pixels.
        /// </summary>
        public SKSize CanvasSize { get; set; } = new SKSize(1080, 720);

        /// <summary>The image of the last paint.</summary>
        public SKImage LastImage { get; private set; }

        public void InvalidateSurface()
        {
            var info = new SKImageInfo((int)CanvasSize.Width, (int)CanvasSize.Height);
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                LastImage = surface.Snapshot();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            InvalidateSurface();
        }

        /// <summary>What a platform does when the user touches the canvas (only with EnableTouchEvents).</summary>
        public void SendTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
            {
                Touch?.Invoke(this, e);
            }
        }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public enum SKTouchAction
    {
        Pressed,
        Moved,
        Released,
        Exited,
    }

    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(SKTouchAction type, SKPoint location)
        {
            ActionType = type;
            Location = location;
        }

        public SKTouchAction ActionType { get; }

        public SKPoint Location { get; }

        public bool Handled { get; set; }
    }
}
