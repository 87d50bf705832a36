namespace Brirefen.Statistics.Domain
{
    /// <summary>
    /// Defines the different operators which can be used to combine domain terms.
    /// </summary>
    public enum EDomainOperator
    {
        /// <summary>
        /// Undefined (0) and None (4) are distinct values.
        /// </summary>
        Undefined = 0,
        LessThanOrEqual,
        Equal,
        GreaterThan,
        None
    }
}
