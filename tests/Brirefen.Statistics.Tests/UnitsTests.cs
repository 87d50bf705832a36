/*
 * Checks the ConvertTo extension on doubles: values convert within one unit family and round-trip
 * back, and a conversion between families throws NotSupportedException.
 */
using Brirefen.Statistics.Units;
using Brirefen.Statistics.Units.Exceptions;
using Brirefen.Statistics.Units.Extensions;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void FinenessConvertsBetweenUnitsAndBack()
        {
            var ne = 20.0.ConvertTo(TexUnit.Tex, TexUnit.Ne);

            // Only two decimals are compared here, since 20 tex gives about 29.53 Ne, while the
            // round trip is held to nine.
            Assert.Equal(29.53, ne, 2);
            Assert.Equal(20.0, ne.ConvertTo(TexUnit.Ne, TexUnit.Tex), 9);
            Assert.Equal(200.0, 20.0.ConvertTo(TexUnit.Tex, TexUnit.Dtex), 9);
            // Assert.Same requires FromFullname to return the very Dtex instance, not an equal
            // copy.
            Assert.Same(TexUnit.Dtex, TexUnit.FromFullname(TexUnit.Dtex.FullName));
        }

        [Fact]
        public void LengthConvertsBetweenUnitsAndBack()
        {
            var inches = 0.0254.ConvertTo(LengthUnit.Meter, LengthUnit.Inch);

            Assert.Equal(1.0, inches, 9);
            Assert.Equal(25.4, inches.ConvertTo(LengthUnit.Inch, LengthUnit.Millimeter), 9);
        }

        [Fact]
        public void ConversionToAnotherFamilyIsRefused()
        {
            // Tex and Meter belong to different unit families.
            Assert.Throws<System.NotSupportedException>(() => 1.0.ConvertTo(TexUnit.Tex, LengthUnit.Meter));
        }
    }
}
