namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    /// Per-code result from the offline module.
    /// </summary>
    public enum OfflineCodeCheckStatus
    {
        IsAllowed = 0,

        CodeIsBlocked = 1,

        IsSold = 2
    }
}
