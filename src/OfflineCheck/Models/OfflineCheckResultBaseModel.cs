/*
 * Fields shared by the offline-check result models: overall status, HTTP status, the nullable body
 * code and the description from the response, the check time and the token used.
 */
using System;
using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    public class OfflineCheckResultBaseModel
    {
        public OfflineCheckStatus OfflineCheckStatus { get; set; }

        public HttpStatusCode HttpCode { get; set; }

        public OfflineCheckBodyStatusCode? BodyCode { get; set; }

        public string Description { get; set; }

        public DateTime CheckDateTime { get; set; }

        public string GisMtRequestToken { get; set; }
    }
}
