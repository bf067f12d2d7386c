/*
 * Request base that attaches the GIS MT token: the constructor assigns a new Headers dictionary
 * whose only entry holds the token under HttpConsts.ApiKeyHeaderKey.
 */
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    [Serializable]
    public class OnlineCheckBaseRequest : BaseRequest
    {
        public OnlineCheckBaseRequest(string gisMtToken)
        {
            Headers = new Dictionary<string, string>
            {
                {HttpConsts.ApiKeyHeaderKey, gisMtToken}
            };
        }
    }
}
