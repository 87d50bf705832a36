// Stand-in for SkiaSharp.Extended.Svg's SKSvg (not served for SkiaSharp 2.88): hands on to the served Svg.Skia.
using System.IO;

namespace SkiaSharp.Extended.Svg
{
    public class SKSvg
    {
        private readonly global::Svg.Skia.SKSvg svg = new global::Svg.Skia.SKSvg();

        public SKPicture Picture => svg.Picture;

        public SKPicture Load(Stream stream) => svg.Load(stream);
    }
}
