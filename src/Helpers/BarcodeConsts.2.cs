namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Fixed lengths and prefixes used to split marking codes into their fields.
    /// </summary>
    public static class BarcodeConsts
    {
        /// <summary>
        /// Длина GTIN
        /// </summary>
        public const int LengthOfGtinMark = 14;

        /// <summary>
        /// Максимальная длина кода марки
        /// </summary>
        public const int MaxMarkLength = 256;

        /// <summary>
        ///  Минимальная длина кода марки
        /// </summary>
        public const int MinLengthOfMark = 21;

        /// <summary>
        /// Длина серийного номера марки
        /// </summary>
        public const int LengthOfSerialTobaccoMark = 7;

        /// <summary>
        /// Длина серийного номера молочной продукции
        /// </summary>
        public const int LengthOfSerialDairyProduct = 6;

        /// <summary>
        /// Длина серийного номера весовой молочной продукции
        /// </summary>
        public const int LengthOfSerialWeightedDairyProduct = 6;

        /// <summary>
        /// Длина серийного номера конкретной бутылки с водой
        /// </summary>
        public const int LengthOfSerialBottledWater = 13;

        /// <summary>
        /// Длина цены в блочной марке табака
        /// </summary>
        public const int LengthOfPriceTobaccoBlockMark = 6;

        /// <summary>
        /// Длина веса весовой молочной продукции
        /// </summary>        
        public const int LengthOfWeightDairyProduct = 6;

        /// <summary>
        /// Позиция цены в марке
        /// </summary>
        public const int PositionOfPriceTobaccoMark = 21;

        /// <summary>
        /// Длина цены в марке
        /// </summary>
        public const int LengthOfPriceTobaccoMark = 4;

        /// <summary>
        /// Код табачной марки
        /// </summary>
        public const string CodeOfTobaccoMark = "444D";

        /// <summary>
        /// Код цены в марке
        /// </summary>
        public const string CodeOfPriceTobaccoMark = "8005";

        /// <summary>
        /// Код GTIN в марке
        /// </summary>
        public const string CodeOfGtinMark = "01";

        /// <summary>
        /// Код серийного номера марки
        /// </summary>
        public const string CodeOfSerialTobaccoMark = "21";

        /// <summary>
        /// Разделитель между группами
        /// </summary>
        public const char SeparatorMark = '\u001D';

        /// <summary>
        /// Длина Марки для Табака
        /// </summary>
        public const int TobaccoMarkLength = 30;

        /// <summary>
        /// Длина Марки для Табака с тарифом
        /// </summary>
        public const int TobaccoBlockMarkLength = 44;

        /// <summary>
        /// Длина марки для молочной продукции
        /// </summary>
        public const int DairyProductMarkLength = 32;

        /// <summary>
        /// Длина марки для весовой молочной продукции
        /// </summary>
        public const int WeightedDairyProductMarkLength = 43;
        
        /// <summary>
        /// Длина марки для воды
        /// </summary>
        public const int BottledWaterMarkLength = 39;

        /// <summary>
        /// Длина марки пива
        /// </summary>
        public const int BeerMarkLength = 33;

        /// <summary>
        /// Длина серийного номера пивной марки
        /// </summary>
        public const int LengthOfSerialBeer = 7;

        /// <summary>
        /// Длина марки 3.0 (2.0-28)
        /// </summary>
        public const int CaviarShortMarkLength = 30;

        /// <summary>
        /// Длина марки 3.0 (3.5-74)
        /// </summary>
        public const int CaviarLongMarkLength = 76;

        /// <summary>
        /// Длина кода страны-производителя для марки 3.0 (3.5)
        /// </summary>
        public const int LengthOfCountryCodeCaviar = 1;

        /// <summary>
        /// Длина серийного номера для марки 3.0 (3.5)
        /// </summary>
        public const int LengthOfSerialCaviar = 5;

        /// <summary>
        /// Длина проверочного кода для марки 3.0 (3.5)
        /// </summary>
        public const int LengthOfCheckCodeCaviar = 4;
    }
}
