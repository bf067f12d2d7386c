namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    /// <summary>
    /// Nonzero values describe what was found about the code.
    /// </summary>
    public enum LocalDatabaseCodeCheckStatus
    {
        Success = 0,

        IsFound = 1,
        IsSold = 2
    }
}
