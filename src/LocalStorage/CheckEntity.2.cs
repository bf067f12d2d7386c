using System;
using System.Data.Linq.Mapping;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage {
    [Table(Name = "Checks")]
    internal sealed class CheckEntity {
        /// <summary>
        /// A new Guid is assigned on construction, so every new entity gets its own key unless one
        /// is set.
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid CheckId = Guid.NewGuid();

        [Column(CanBeNull = false)]
        public DateTime CheckDateTime { get; set; }
    }
}
