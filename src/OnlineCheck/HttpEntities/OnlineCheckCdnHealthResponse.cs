using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Health-check answer. Only its HTTP status is read; the latency is measured by the caller.
    /// </summary>
    [Serializable]
    public class OnlineCheckCdnHealthResponse : OnlineCheckBaseResponse
    {
    }
}
