// Stand-in for Xamarin.Forms' value types and enums (no registry serves Xamarin.Forms): colours, thickness, grid
// lengths, layout options, sizes, keyboards, image sources, and the conversion of XAML strings and bound values to them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public enum StackOrientation { Vertical, Horizontal }

    public enum ScrollOrientation { Vertical, Horizontal, Both }

    public enum TextAlignment { Start, Center, End }

    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }

    public enum GridUnitType { Absolute, Star, Auto }

    public enum Aspect { AspectFit, AspectFill, Fill }

    [Flags]
    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }

    public enum NamedSize { Default, Micro, Small, Medium, Large }

    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct Color
    {
        public static readonly Color Default = new Color(-1, -1, -1, -1);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color White = new Color(1, 1, 1);

        /// <summary>
        /// Components are kept exactly as given, whereas Xamarin.Forms clamps each one to the range
        /// 0 to 1. So Color(2, 0, 0) keeps R = 2 here but has R = 1 there.
        /// </summary>
        public Color(double r, double g, double b, double a = 1)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public double R { get; }

        public double G { get; }

        public double B { get; }

        public double A { get; }

        public bool IsDefault => this == Default;

        /// <summary>
        /// This stub throws for null, non-hex digits or more than eight digits, and reads five or
        /// seven digits as opaque RGB. Xamarin.Forms instead returns Color.Default for strings too
        /// short or of a length other than 3, 4, 6 or 8 digits.
        /// </summary>
        public static Color FromHex(string hex)
        {
            var digits = hex.TrimStart('#');
            if (digits.Length == 3 || digits.Length == 4)
            {
                digits = string.Concat(digits.Select(c => new string(c, 2)));
            }

            var argb = uint.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            var a = digits.Length == 8 ? (argb >> 24) & 0xff : 0xff;
            return new Color(((argb >> 16) & 0xff) / 255d, ((argb >> 8) & 0xff) / 255d, (argb & 0xff) / 255d, a / 255d);
        }

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);

        public override bool Equals(object obj) => obj is Color c && c.R == R && c.G == G && c.B == B && c.A == A;

        public override int GetHashCode() => (R, G, B, A).GetHashCode();

        public override string ToString() => $"[Color: A={A}, R={R}, G={G}, B={B}]";
    }

    public struct Thickness
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {
        }

        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);

        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
    }

    public struct GridLength
    {
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);

        public GridLength(double value) : this(value, GridUnitType.Absolute)
        {
        }

        /// <summary>
        /// There is no check on value here, while Xamarin.Forms throws ArgumentException for a
        /// negative or NaN length.
        /// </summary>
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }

        public GridUnitType GridUnitType { get; }

        public bool IsAuto => GridUnitType == GridUnitType.Auto;

        public bool IsStar => GridUnitType == GridUnitType.Star;

        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);

        public override string ToString() => $"{Value}.{GridUnitType}";
    }

    public struct LayoutOptions
    {
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public LayoutAlignment Alignment { get; }

        public bool Expands { get; }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }

        public double Y { get; }

        public double Width { get; }

        public double Height { get; }
    }

    public struct SizeRequest
    {
        public SizeRequest(Size request, Size minimum)
        {
            Request = request;
            Minimum = minimum;
        }

        public SizeRequest(Size request) : this(request, request)
        {
        }

        public Size Request { get; }

        public Size Minimum { get; }
    }

    public class Keyboard
    {
        private readonly string name;

        private Keyboard(string name) => this.name = name;

        public static Keyboard Default { get; } = new Keyboard(nameof(Default));

        public static Keyboard Numeric { get; } = new Keyboard(nameof(Numeric));

        public static Keyboard Text { get; } = new Keyboard(nameof(Text));

        public override string ToString() => name;
    }

    public abstract class ImageSource
    {
        /// <summary>
        /// The delegate runs synchronously when Stream is invoked, and the token is ignored.
        /// Xamarin.Forms runs it through Task.Run with that token.
        /// </summary>
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = token => Task.FromResult(stream()) };

        public static ImageSource FromResource(string resource, Type resolvingType) => FromResource(resource, resolvingType.GetTypeInfo().Assembly);

        public static ImageSource FromResource(string resource) => FromResource(resource, Assembly.GetCallingAssembly());

        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        private static ImageSource FromResource(string resource, Assembly assembly)
        {
            return new StreamImageSource { Stream = token => Task.FromResult(assembly.GetManifestResourceStream(resource)) };
        }
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    internal static class TypeConversion
    {
        private static readonly BindingFlags Statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase;

        public static object Convert(object value, Type type)
        {
            if (!TryConvert(value, type, out var result))
            {
                throw new Xaml.XamlParseException($"Cannot convert '{value}' to {type}");
            }

            return result;
        }

        public static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
            {
                return !type.IsValueType || underlying != type;
            }

            if (type.IsInstanceOfType(value))
            {
                return true;
            }

            try
            {
                if (value is string text && TryParse(text.Trim(), underlying, out result))
                {
                    return true;
                }

                var implicitOperator = FindImplicit(value.GetType(), value.GetType(), underlying) ?? FindImplicit(underlying, value.GetType(), underlying);
                if (implicitOperator != null)
                {
                    result = implicitOperator.Invoke(null, new[] { value });
                    return true;
                }

                if (underlying == typeof(string))
                {
                    result = System.Convert.ToString(value, CultureInfo.CurrentCulture);
                    return true;
                }

                if (value is IConvertible && (underlying.IsPrimitive || underlying == typeof(decimal)))
                {
                    result = System.Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (ArgumentException)
            {
            }

            result = null;
            return false;
        }

        private static bool TryParse(string text, Type type, out object result)
        {
            result = null;
            if (type.IsEnum)
            {
                result = Enum.Parse(type, text, true);
            }
            else if (type == typeof(double) && Enum.GetNames(typeof(NamedSize)).Contains(text))
            {
                var size = (NamedSize)Enum.Parse(typeof(NamedSize), text);
                // These are fixed sizes: Micro 10, Medium 17, Large 22, and Default or Small 14.
                // Xamarin.Forms gets named sizes from the platform through Device.GetNamedSize.
                // The name match above is case-sensitive, so "large" is not taken as a size here.
                result = size == NamedSize.Micro ? 10d : size == NamedSize.Medium ? 17d : size == NamedSize.Large ? 22d : 14d;
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                result = System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            else if (type == typeof(Color))
            {
                // After #-prefixed hex, only the three colours declared on Color in this stub
                // resolve by name. So "Red" fails here, though Xamarin.Forms' converter knows it.
                result = text.StartsWith("#", StringComparison.Ordinal) ? Color.FromHex(text) : typeof(Color).GetField(text, Statics)?.GetValue(null);
            }
            else if (type == typeof(Thickness))
            {
                var n = text.Split(',').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                result = n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            else if (type == typeof(GridLength))
            {
                result = text.Equals("Auto", StringComparison.OrdinalIgnoreCase) ? GridLength.Auto
                    : text.EndsWith("*", StringComparison.Ordinal)
                        ? new GridLength(text.Length == 1 ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star)
                        : new GridLength(double.Parse(text, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(LayoutOptions))
            {
                result = typeof(LayoutOptions).GetField(text, Statics)?.GetValue(null);
            }
            else if (type == typeof(Keyboard))
            {
                result = typeof(Keyboard).GetProperty(text, Statics)?.GetValue(null);
            }
            else if (type == typeof(ImageSource))
            {
                // Any non-empty text becomes a FileImageSource, even an absolute URI, for which
                // Xamarin.Forms' converter makes a UriImageSource. Empty text succeeds with a null
                // result.
                return text.Length == 0 || (result = ImageSource.FromFile(text)) != null;
            }

            return result != null;
        }

        private static MethodInfo FindImplicit(Type owner, Type from, Type to)
        {
            return owner.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == to
                && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
        }
    }
}
