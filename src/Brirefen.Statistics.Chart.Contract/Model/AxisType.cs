namespace Brirefen.Statistics.Chart.Contract.Model
{
    /// <summary>
    /// LinearLogarithmic and LogLog share Logarithmic's value, so they compare equal to it.
    /// </summary>
    public enum AxisType
    {
        Undefined = 0,
        Linear,
        Logarithmic,
        Equidistant,

        // The names the chart code gives a logarithmic axis.
        LinearLogarithmic = Logarithmic,
        LogLog = Logarithmic
    }
}
