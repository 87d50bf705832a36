// Stand-in for FFImageLoading.Forms' CachedImage and FFImageLoading.Svg.Forms' SvgImageSource (no registry serves
// FFImageLoading): a plain image element holding its source; nothing is loaded, cached or drawn.
using System;
using System.IO;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }
}

namespace FFImageLoading.Svg.Forms
{
    /// <summary>An SVG image: its data as a stream image source.</summary>
    public class SvgImageSource : ImageSource
    {
        private SvgImageSource(ImageSource imageSource)
        {
            ImageSource = imageSource;
        }

        public ImageSource ImageSource { get; }

        public static SvgImageSource FromStream(Func<Stream> streamFunc, int width, int height, bool resolutionIsInDips, System.Collections.Generic.Dictionary<string, string> replaceStringMap)
        {
            return new SvgImageSource(ImageSource.FromStream(streamFunc));
        }
    }
}
