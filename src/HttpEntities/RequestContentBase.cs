/*
 * Empty serializable base class for HTTP request content types.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    [System.Serializable]
    public class RequestContentBase
    {
        public RequestContentBase()
        {
        }
    }
}
