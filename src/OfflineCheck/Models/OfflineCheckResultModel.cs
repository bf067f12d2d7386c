/*
 * Check result holding the per-code results, request id, timestamp and "inst" value, mirroring the
 * check response on top of the base fields.
 */
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    public partial class OfflineCheckResultModel : OfflineCheckResultBaseModel
    {
        public List<OfflineCodeCheckResultModel> Codes { get; set; }

        public string ReqId { get; set; }

        public long? ReqTimestamp { get; set; }

        public string Inst { get; set; }
    }
}
