/*
 * Date format for JSON fields: seconds with three fractional digits, and K adds "Z" for UTC or a
 * numeric offset for local times.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    public static class JsonFormats
    {
        public const string DefaultDateFormat = "yyyy-MM-dd'T'HH:mm:ss.fffK";
    }
}
