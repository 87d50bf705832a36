/*
 * Dependency that supplies the directory path where the data access layer keeps its database.
 */
namespace Brirefen.Statistics.DataAccess.Contract.Required
{
    public interface IDatabaseDirectoryProvider
    {
        string GetDatabaseDirectoryPath();
    }
}
