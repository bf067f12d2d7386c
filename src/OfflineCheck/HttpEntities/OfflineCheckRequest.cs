/*
 * Code check request sent to "/cis/check"; unlike the sell and return requests, the code goes into
 * Params under the "cis" key rather than into a JSON body field.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/cis/check";

        public const string CodeKey = "cis";

        public OfflineCheckRequest(string offlineCheckLogin, string offlineCheckPassword, string code)
            : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            Params.Add(CodeKey, code);
        }
    }
}
