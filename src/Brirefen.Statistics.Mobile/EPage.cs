namespace Brirefen.Statistics.Mobile
{
    /// <summary>
    /// Pages navigated to by the name of their member (the routes of <see cref="Pages"/>).
    /// </summary>
    public enum EPage
    {
        /// <summary>
        /// The member names are the route names, so renaming a member changes its route.
        /// </summary>
        Level2FilterOverview,
        FilterProfiles
    }
}
