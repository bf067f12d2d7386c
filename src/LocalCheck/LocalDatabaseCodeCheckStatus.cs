/*
 * Per-code result of the local database lookup: success, found, or already sold.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    public enum LocalDatabaseCodeCheckStatus
    {
        Success = 0,

        IsFound = 1,

        IsSold = 2
    }
}
