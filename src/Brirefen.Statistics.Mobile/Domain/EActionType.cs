/*
 * Lists six action kinds, and since Undefined is zero, a default EActionType value is Undefined.
 */
namespace Brirefen.Statistics.Mobile.Domain
{
    public enum EActionType
    {
        Undefined,
        ResetFilter,
        SaveFilter,
        ShowResult,
        ShowFilterProfiles,
        NewQuery
    }
}
