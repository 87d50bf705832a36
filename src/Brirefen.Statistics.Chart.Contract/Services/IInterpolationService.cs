/*
 * Interpolation contract. Interpolate reads a value along a line using both axes' settings, and
 * five helpers take two points (x0, y0) and (x1, y1) plus a target. InterpolateLogLogInv takes a y
 * target instead of an x. InterpolateUspFromCandlestick maps a value on a candlestick to a
 * nullable integer.
 */
using Brirefen.Statistics.Chart.Contract.Model;

namespace Brirefen.Statistics.Chart.Contract.Services
{
    public interface IInterpolationService
    {
        double Interpolate(ContinuousAxis verticalAxis, ContinuousAxis horizontalAxis, Line line, double horizontalInterpolationValue);

        double InterpolateLinLin(double x0, double y0, double x1, double y1, double x);

        double InterpolateLogLog(double x0, double y0, double x1, double y1, double x);

        double InterpolateLogLogInv(double x0, double y0, double x1, double y1, double y);

        double InterpolateLinLog(double x0, double y0, double x1, double y1, double x);

        double InterpolateLogLin(double x0, double y0, double x1, double y1, double x);

        int? InterpolateUspFromCandlestick(Candlestick candlestick, double value);
    }
}
