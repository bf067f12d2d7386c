/*
 * Status snapshot on top of the base result fields; LastSync is a nullable long as in the status
 * response, and the other fields are plain strings.
 */
using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    /// <summary>
    /// Service status snapshot. LastSync and RequiresDownload stay null when unreported.
    /// </summary>
    public partial class OfflineCheckStatusResultModel : OfflineCheckResultBaseModel
    {
        public long? LastSync { get; set; }

        public string Version { get; set; }

        public string Inst { get; set; }

        public string Name { get; set; }

        public string Status { get; set; }

        public string OperationMode { get; set; }
    }
}
