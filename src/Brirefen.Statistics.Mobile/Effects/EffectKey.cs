/*
 * Holds a single constant string, a dotted name for use as a prefix.
 */
namespace Brirefen.Statistics.Mobile.Effects
{
    public static class EffectKey
    {
        public const string Prefix = "Brirefen.Statistics.Mobile";
    }
}
