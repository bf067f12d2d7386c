namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// String values for the operation mode and system status fields, compared as raw strings.
    /// </summary>
    internal static class OfflineCheckStatusConsts
    {
        public static class OperationMode
        {
            public const string ActiveMode = "active";
            public const string ServiceMode = "service";
        }

        public static class SystemStatus
        {
            public const string NotConfigured = "not_configured";
            public const string Initialization = "initialization";
            public const string SyncError = "sync_error";
            public const string Ready = "ready";
        }
    }
}
