/*
 * Row mapping for a stored local check in the LocalChecks table; the status enums are stored as
 * their int values.
 */
using System;
using System.Data.Linq.Mapping;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.LocalCheck
{
    [Table(Name = "LocalChecks")]
    internal class LocalCodeCheckEntity
    {
        [Column(CanBeNull = false)]
        public string Code { get; set; }

        [Column(CanBeNull = false)]
        public int DatabaseStatus { get; set; }

        [Column(CanBeNull = false)]
        public int DatabaseCodeCheckStatus { get; set; }

        [Column(CanBeNull = false)]
        public int PriceCodeCheckStatus { get; set; }

        [Column(CanBeNull = false)]
        public int ActualPrice { get; set; }

        [Column(CanBeNull = true)]
        public int? DecodedPrice { get; set; }

        /// <summary>
        /// A new Guid for each instance is the key, so storing a check for the same code twice adds
        /// a second row.
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid LocalCheckId { get; set; } = Guid.NewGuid();
    }
}
