/*
 * Result of querying the local code database: success, a database file error, or a query error.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    public enum LocalDatabaseCheckStatus
    {
        Success = 0,

        DatabaseFileError = 1,
        
        QueryError = 2
    }
}
