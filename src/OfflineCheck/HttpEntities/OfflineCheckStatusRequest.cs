/*
 * Status request to "/status"; like the stats request it sends only the Basic Authorization
 * header, with no parameters or body fields.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckStatusRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/status";

        public OfflineCheckStatusRequest(string offlineCheckLogin, string offlineCheckPassword)
            : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
        }
    }
}
