/*
 * String constants for the offline check's operation modes (active, service) and system states
 * (not configured, initialization, sync error, ready), grouped in nested static classes.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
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
