namespace Brirefen.Statistics.Domain
{
    /// <summary>
    /// Enumeration for possible domain view types. Each of them represents different presentations of the statistics.
    /// </summary>
    public enum EDomainViewType
    {
        /// <summary>
        /// Zero is the default, so an unset view type stays Undefined.
        /// </summary>
        Undefined = 0,
        Charts,
        Tables
    }
}
