using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Конфиг хранилища
    /// </summary>
    [Serializable]
    public class StorageServiceConfig
    {
        /// <summary>
        /// Лимит на количество дней, прошедших с момента генерации кодов маркировки
        /// </summary>
        public int ExpiredDaysLimit { get; set; }
    }
}
