/*
 * Maps one checked code to a row of the CodeChecks table through LINQ to SQL attributes. Its
 * columns mirror the per-code fields of OnlineCodeCheckResponse, with enum values such as the
 * error code and elimination state stored as nullable ints. Group ids, variable expirations and
 * ОГВ lists have no column here, and IsSellAllowed and IsSoldLocalInfo have no counterpart in that
 * response.
 */
using System;
using System.Data.Linq.Mapping;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
    [Table(Name = "CodeChecks")]
    internal sealed class CodeCheckEntity
    {
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid OnlineCheckId { get; set; }

        /// <summary>
        /// CodeCheckId is a field, not a property, and gets a new Guid when the object is built, so
        /// the caller need not set it. Together with OnlineCheckId it forms the composite key,
        /// letting many rows share one OnlineCheckId.
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid CodeCheckId = Guid.NewGuid();

        [Column(CanBeNull = false)]
        public bool IsSellAllowed { get; set; }

        [Column(CanBeNull = false)]
        public bool IsSoldLocalInfo { get; set; }

        /// <summary>
        /// Cis, PrintView and Gtin are mapped as non-null string columns, so each needs a value
        /// before the row is written.
        /// </summary>
        [Column(CanBeNull = false)]
        public string Cis { get; set; }

        [Column(CanBeNull = false)]
        public bool Found { get; set; }

        [Column(CanBeNull = false)]
        public bool Valid { get; set; }

        [Column(CanBeNull = false)]
        public string PrintView { get; set; }

        [Column(CanBeNull = false)]
        public string Gtin { get; set; }

        [Column(CanBeNull = false)]
        public bool Verified { get; set; }

        [Column(CanBeNull = false)]
        public bool Realizable { get; set; }

        [Column(CanBeNull = false)]
        public bool Utilised { get; set; }

        [Column(CanBeNull = true)]
        public DateTime? ExpireDate { get; set; }

        [Column(CanBeNull = true)]
        public DateTime? ProductionDate { get; set; }

        [Column(CanBeNull = true)]
        public int? ProductWeight { get; set; }

        [Column(CanBeNull = true)]
        public string PrVetDocument { get; set; }

        [Column(CanBeNull = true)]
        public bool? IsOwner { get; set; }
        
        [Column(CanBeNull = true)]
        public bool? IsBlocked { get; set; }

        [Column(CanBeNull = true)]
        public string Message { get; set; }

        [Column(CanBeNull = true)]
        public int? ErrorCode { get; set; }

        [Column(CanBeNull = false)]
        public bool IsTracking { get; set; }

        [Column(CanBeNull = false)]
        public bool Sold { get; set; }

        [Column(CanBeNull = true)]
        public int? EliminationState { get; set; }

        [Column(CanBeNull = true)]
        public int? Mrp { get; set; }

        [Column(CanBeNull = true)]
        public int? Smp { get; set; }

        [Column(CanBeNull = true)]
        public bool? GrayZone { get; set; }

        [Column(CanBeNull = true)]
        public int? InnerUnitCount { get; set; }

        [Column(CanBeNull = true)]
        public int? SoldUnitCount { get; set; }

        [Column(CanBeNull = true)]
        public string PackageType { get; set; }

        [Column(CanBeNull = true)]
        public string Parent { get; set; }

        [Column(CanBeNull = true)]
        public string ProducerInn { get; set; }
    }
}
