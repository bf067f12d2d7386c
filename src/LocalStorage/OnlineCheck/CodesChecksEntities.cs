/*
 * Maps the tables of stored online checks. An OnlineCheckEntity row describes one request and its
 * HTTP outcome, and OnlineCodeCheckEntity rows hold per-code results that point back to it through
 * OnlineCheckId. GroupIdEntity, OgvEntity and VariableExpirationEntity rows each carry one list
 * item of a code result and point to it through CodeCheckId. Most key columns get a fresh Guid on
 * creation; the link columns start empty and must be set by the caller.
 */
using System;
using System.Data.Linq.Mapping;


namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
    [Table(Name = "CodesChecks")]
    internal sealed class OnlineCheckEntity
    {
        [Column(CanBeNull = false)]
        public DateTime CheckDateTime { get; set; }

        /// <summary>
        /// The HTTP status is stored as a plain int and is never null; BodyCode may be absent.
        /// </summary>
        [Column(CanBeNull = false)]
        public int HttpCode { get; set; }

        [Column(CanBeNull = true)]
        public int? BodyCode { get; set; }

        [Column(CanBeNull = true)]
        public string Description { get; set; }

        [Column(CanBeNull = true)]
        public string ReqId { get; set; }

        [Column(CanBeNull = true)]
        public long? ReqTimestamp { get; set; }

        [Column(CanBeNull = true)]
        public string GisMtRequestToken { get; set; }

        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid OnlineCheckId { get; set; } = Guid.NewGuid();
    }

    [Table(Name = "CodeChecks")]
    internal sealed class OnlineCodeCheckEntity
    {
        /// <summary>
        /// Links the row to its OnlineCheckEntity. It is marked as a key column together with
        /// CodeCheckId, so the two form a composite key.
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid OnlineCheckId { get; set; }

        [Column(CanBeNull = false)]
        public bool IsSellAllowed { get; set; }

        [Column(CanBeNull = false)]
        public bool IsSoldLocalInfo { get; set; }

        [Column(CanBeNull = false)]
        public string Cis { get; set; }

        [Column(CanBeNull = false)]
        public bool Found { get; set; }

        [Column(CanBeNull = false)]
        public bool Valid { get; set; }

        [Column(CanBeNull = true)]
        public string PrintView { get; set; }

        [Column(CanBeNull = true)]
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

        /// <summary>
        /// Declared as a field rather than a property and initialized per instance. The storage
        /// service reads it to find this code's child rows.
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid CodeCheckId = Guid.NewGuid();
    }

    [Table(Name = "GroupIds")]
    internal sealed class GroupIdEntity
    {
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid CodeCheckGroupId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Id of the owning OnlineCodeCheckEntity. One row is written per group id, so a code with
        /// three group ids has three rows.
        /// </summary>
        [Column(CanBeNull = false)]
        public Guid CodeCheckId { get; set; }

        [Column(CanBeNull = false)]
        public int GroupId { get; set; }
    }

    [Table(Name = "Ogvs")]
    internal sealed class OgvEntity
    {
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid CodeCheckOgvId { get; set; } = Guid.NewGuid();

        [Column(CanBeNull = false)]
        public Guid CodeCheckId { get; set; }

        /// <summary>
        /// Stored as int and cast back to the Ogv enum when read.
        /// </summary>
        [Column(CanBeNull = false)]
        public int Ogv { get; set; }
    }

    [Table(Name = "VariableExpirations")]
    internal sealed class VariableExpirationEntity
    {
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid CodeCheckExpirationId { get; set; } = Guid.NewGuid();

        [Column(CanBeNull = false)]
        public Guid CodeCheckId { get; set; }

        /// <summary>
        /// Read back into a dictionary keyed by Number, so one code may hold each Number only once.
        /// </summary>
        [Column(CanBeNull = false)]
        public string Number { get; set; }

        [Column(CanBeNull = false)]
        public DateTime ExpirationDate { get; set; }
    }
}
