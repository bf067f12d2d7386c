namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    /// <summary>
    /// Outcome of accessing the local database itself, not of any one code.
    /// </summary>
    public enum LocalDatabaseCheckStatus
    {
        Success = 0,

        DatabaseFileError = 1,
        QueryError = 2
    }
}
