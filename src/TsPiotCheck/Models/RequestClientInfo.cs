/*
 * Holds the single client identity that the requests copy into client_info. The instance is
 * created on first access to Instance and then reused; its properties are settable, so a change
 * affects requests built afterwards.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    public class RequestClientInfo
    {
        private const string clientId = "<CLIENT_ID>";

        private static RequestClientInfo instance;

        private RequestClientInfo()
        {
            Name = "Brarovo.Front.Api.OnlineMarkingVerificationPlugin";
            Version = "1.0.284.7295";
            Id = clientId;
            Token = "<CLIENT_TOKEN>";
        }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Id { get; set; }

        public string Token { get; set; }

        public static RequestClientInfo Instance => instance ?? (instance = new RequestClientInfo());
    }
}
