namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    /// Values are set explicitly and have gaps, so never renumber them; 8, 11, 13 and 18 are
    /// unused.
    /// </summary>
    public enum OfflineCheckProductSettings
    {
        /// <summary>
        /// Лекарственные препараты
        /// </summary>
        Lp = 1,

        /// <summary>
        /// Обувь
        /// </summary>
        Shoes = 2,

        /// <summary>
        /// Табачная продукция
        /// </summary>
        Tobacco = 3,

        /// <summary>
        /// Духи и туалетная вода
        /// </summary>
        Perfumery = 4,

        /// <summary>
        /// Шины и покрышки пневматические резиновые новые
        /// </summary>
        Tires = 5,

        /// <summary>
        /// Фотокамеры
        /// </summary>
        Electronics = 6,

        /// <summary>
        /// Фармацевтическая продукция
        /// </summary>
        Farma = 7,

        /// <summary>
        /// Велосипеды и велосипедные рамы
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
        /// Товары из меха
        /// </summary>
        Furs = 14,

        /// <summary>
        /// Пиво, слабоалкогольные напитки, пивные напитки, сидр, пуаре, медовуха
        /// </summary>
        Beer = 15,

        /// <summary>
        /// Никотиносодержащая продукция
        /// </summary>
        Ncp = 16,

        /// <summary>
        /// БАД
        /// </summary>
        Bio = 17,

        /// <summary>
        /// Антисептики
        /// </summary>
        Antiseptic = 19
    }
}
