/*
 * Stats request to "/stats"; it carries no body fields or parameters, only the Basic Authorization
 * header set by the base constructor.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckStatsRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/stats";

        public OfflineCheckStatsRequest(string offlineCheckLogin, string offlineCheckPassword)
            : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
        }
    }
}
