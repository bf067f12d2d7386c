/*
 * HTTP status codes with special meaning for online checks: 203 marks emergency mode and 429 marks
 * the service as unavailable.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    public enum OnlineCheckHttpStatusCode
    {
        EmergencyMode = 203,
        ServiceUnavailable = 429
    }
}
