namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Offline module status. Nullable fields stay null when the response omits them.
    /// </summary>
    public class OfflineCheckStatusResultModel : OfflineCheckResultBaseModel {
        public long? LastSync { get; set; }

        public string Version { get; set; }

        public string Inst { get; set; }

        public string Name { get; set; }

        public string Status { get; set; }

        public string OperationMode { get; set; }

        public bool? RequiresDownload { get; set; }

        public string DbVersion { get; set; }

        public string ServiceUrl { get; set; }

        public long? LastUpdate { get; set; }

        public string Inn { get; set; }

        public string ExtraInfo { get; set; }
    }
}
