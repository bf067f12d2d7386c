namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    /// Настройки товаров в Офлайн проверке
    /// </summary>
    public enum OfflineCheckProductSettings
    {
        /// <summary>
        /// Лёгкая промышленность
        /// </summary>
        Lp = 1,

        /// <summary>
        /// Обувь
        /// </summary>
        Shoes = 2,

        /// <summary>
        /// Табак
        /// </summary>
        Tobacco = 3,

        /// <summary>
        /// Парфюмерия
        /// </summary>
        Perfumery = 4,

        /// <summary>
        /// Шины
        /// </summary>
        Tires = 5,

        /// <summary>
        /// Электроника
        /// </summary>
        Electronics = 6,

        /// <summary>
        /// Фарма
        /// </summary>
        Farma = 7,

        /// <summary>
        /// Велосипеды
        /// </summary>
        Bicycle = 9,

        /// <summary>
        /// Инвалидные коляски
        /// </summary>
        Wheelchairs = 10,

        /// <summary>
        /// Упакованная вода
        /// </summary>
        Otp = 12,

        /// <summary>
        /// Одежда из натурального меха
        /// </summary>
        Furs = 14,

        /// <summary>
        /// Пиво
        /// </summary>
        Beer = 15,

        /// <summary>
        /// Никотиносодержащая продукция
        /// </summary>
        Ncp = 16,

        /// <summary>
        /// Биопрепараты
        /// </summary>
        Bio = 17,

        /// <summary>
        /// The numbers are not consecutive: 8, 11, 13 and 18 are absent. Keep each value as it is,
        /// because any code that stores or sends the number depends on it.
        /// </summary>
        Antiseptic = 19,
    }
}
