namespace Brirefen.Statistics.Domain
{
    /// <summary>
    /// Enumeration for the possible application view modes.
    /// </summary>
    public enum EDomainViewMode
    {
        /// <summary>
        /// Zero, so an unassigned or defaulted value reads as Undefined.
        /// </summary>
        Undefined = 0,
        ChartAndTable,
        Processing,
        InteractiveTable
    }
}
