using System;
using System.Data.Linq.Mapping;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage
{
    /// <summary>
    /// Класс описывает таблицу [Checks], которая содержит
    /// информацию о результатах проверок кодов маркировки [без учета их результата]
    /// </summary>
    [Table(Name = "Checks")]
    internal sealed class CheckEntity
    {
        /// <summary>
        /// Уникальный идентификатор результата проверки
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid CheckId = Guid.NewGuid();

        /// <summary>
        /// Дата и время выполнения проверки
        /// </summary>
        [Column(CanBeNull = false)]
        public DateTime CheckDateTime { get; set; }
    }
}
