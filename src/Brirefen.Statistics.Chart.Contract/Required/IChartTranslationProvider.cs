/*
 * Maps a key to its translated string; unit keys come through GetUnitTranslation.
 */
namespace Brirefen.Statistics.Chart.Contract.Required
{
    public interface IChartTranslationProvider
    {
        string GetTranslation(string key);
    }
}
