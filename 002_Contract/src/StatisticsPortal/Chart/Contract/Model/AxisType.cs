namespace Brirefen.Statistics.Chart.Contract.Model
{
    public enum AxisType
    {
        Undefined = 0,
        Linear,
        Logarithmic,
        Equidistant,
        LinearLogarithmic = Logarithmic,
        LogLog = Logarithmic
    }
}
