/*
 * Outcome codes of a token validation: Success is zero, Ignored is negative, and each positive
 * value names another outcome.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    public enum TokenValidationStatus
    {
        Ignored = -1,
        Success = 0,
        NotConfigured = 1,
        Unauthorized = 2,
        ConfigurationError = 3,
        RequestError = 4,
        ServiceUnavailable = 5,
        Canceled = 6,
        NotConnected = 7
    }
}
