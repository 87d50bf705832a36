/*
 * Supplies axis number format strings: vertical by product, characteristic and unit; horizontal by
 * material state type and unit.
 */
namespace Brirefen.Statistics.Chart.Contract.Required
{
    public interface IChartUnitFormatProvider
    {
        string GetVerticalAxisNumberFormat(string brirefenProduct, string characteristic, string unit);

        string GetHorizontalAxisNumberFormat(string materialStateType, string unit);
    }
}
