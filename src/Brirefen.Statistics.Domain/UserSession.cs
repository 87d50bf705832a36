/*
 * Holds a user's object id, given name and family name for a session.
 */
namespace Brirefen.Statistics.Domain
{
    public class UserSession
    {
        public string ObjectId          { get; set; }
        public string GivenName         { get; set; }
        public string FamilyName        { get; set; }
    }
}
