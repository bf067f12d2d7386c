/*
 * Flattened outcome of one code check. It joins request-level data from TsPiotCheckResponse with
 * the fields of one TsPiotCheckCodeResponse, on top of the HTTP code, exception and status from
 * the base.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities;
using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    public class TsPiotCheckResultModel : TsPiotResultModelBase
    {
        public TsPiotCheckStatus CheckStatus { get; set; }

        /// <summary>
        /// Non-nullable, so a result that was never stamped holds DateTime.MinValue.
        /// </summary>
        public DateTime CheckDateTime { get; set; }

        /// <summary>
        /// Nullable here, unlike in TsPiotCheckResponse, so a result built without a response, such
        /// as the adapter's NotConnected result, leaves it null.
        /// </summary>
        public TsPiotBodyStatusCode? BodyCode { get; set; }
        
        public string Description { get; set; }

        /// <summary>
        /// These mirror the request metadata of TsPiotCheckResponse with the same types.
        /// </summary>
        public string ReqId { get; set; }
        public long? ReqTimestamp { get; set; }
        public bool? IsCheckedOffline { get; set; }

        public string Inst { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// From here on each property matches a TsPiotCheckCodeResponse field of the same name and
        /// type, so values copy across without conversion.
        /// </summary>
        public string Cis { get; set; }
        public bool Found { get; set; }
        public bool Valid { get; set; }
        public string PrintView { get; set; }
        public string Gtin { get; set; }
        public int[] GroupIds { get; set; }
        public bool Verified { get; set; }
        public bool Realizable { get; set; }
        public bool Utilised { get; set; }
        public DateTime? ExpireDate { get; set; }
        public Dictionary<string, DateTime> VariableExpirations { get; set; }
        public DateTime? ProductionDate { get; set; }
        public int? ProductWeight { get; set; }
        public string PrVetDocument { get; set; }
        public bool? IsOwner { get; set; }
        public bool? IsBlocked { get; set; }
        public Ogv[] Ogvs { get; set; }
        public string Message { get; set; }
        public CodesCheckErrorCode? ErrorCode { get; set; }
        public bool IsTracking { get; set; }
        public bool Sold { get; set; }
        public EliminationState? EliminationState { get; set; }
        public int? Mrp { get; set; }
        public int? Smp { get; set; }
        public bool? GrayZone { get; set; }
        public int? InnerUnitCount { get; set; }
        public int? SoldUnitCount { get; set; }
        public string PackageType { get; set; }
        public string Parent { get; set; }
        public string ProducerInn { get; set; }
        public string ProductionSerialNumber { get; set; }
        public string ProductionBatchNumber { get; set; }
        public string FactorySerialNumber { get; set; }
        public string PackageQuantity { get; set; }
    }
}
