/*
 * Per-code offline verdict: allowed (0), blocked, or already sold.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    public enum OfflineCodeCheckStatus
    {
        IsAllowed = 0,

        CodeIsBlocked = 1,

        IsSold = 2
    }
}
