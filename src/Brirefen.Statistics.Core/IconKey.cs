/*
 * Holds string keys used to look up icons; each value equals its constant's name.
 */
namespace Brirefen.Statistics.Core
{
    public static class IconKey
    {
        public const string BrirefenLogo = "BrirefenLogo";
        public const string Provisional = "Provisional";
    }
}
