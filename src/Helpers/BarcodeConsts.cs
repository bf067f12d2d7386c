namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Константы для обозначения штриход кода
    /// </summary>
    public static class BarcodeConsts
    {
        /// <summary>
        /// Длина заполненного GTIN
        /// </summary>
        public const int LengthOfGtinMark = 14;

        /// <summary>
        /// Максимальная длина кода маркировки
        /// </summary>
        public const int MaxMarkLength = 256;

        /// <summary>
        /// Минимальная длина кода маркировки.
        /// Такую длину имеют марки без серийного номера.
        /// </summary>
        public const int MinLengthOfMark = 21;

        /// <summary>
        /// Длина серийного номера тубака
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
        /// Длина серийного номера Природной Питьевой Воды
        /// </summary>
        public const int LengthOfSerialBottledWater = 13;

        /// <summary>
        /// Длина цены в блоке тубака
        /// </summary>
        public const int LengthOfPriceTobaccoBlockMark = 6;

        /// <summary>
        /// Длина информации о весе в главной марке Молочной продукции
        /// </summary>
        public const int LengthOfWeightDairyProduct = 6;

        /// <summary>
        /// Позиция цены в марке тубака
        /// </summary>
        public const int PositionOfPriceTobaccoMark = 21;

        /// <summary>
        /// Длина цены в марке тубака
        /// </summary>
        public const int LengthOfPriceTobaccoMark = 4;

        /// <summary>
        /// Код АИ Маркировки тубака
        /// </summary>
        public const string CodeOfTobaccoMark = "444D";

        /// <summary>
        /// Код АИ Цены Маркировки тубака
        /// </summary>
        public const string CodeOfPriceTobaccoMark = "8005";
        
        /// <summary>
        /// Код АИ GTIN в Маркировке
        /// </summary>
        public const string CodeOfGtinMark = "01";
        
        /// <summary>
        /// Код АИ Серийного номера Маркировки
        /// </summary>
        public const string CodeOfSerialTobaccoMark = "21";

        /// <summary>
        /// Сивмол для разделения сообщений
        /// </summary>
        public const char SeparatorMark = '\u001d';

        /// <summary>
        /// Длина марки табачных изделий
        /// </summary>
        public const int TobaccoMarkLength = 30;

        /// <summary>
        /// Длина блока марок табачных изделий
        /// </summary>
        public const int TobaccoBlockMarkLength = 44;

        /// <summary>
        /// Длина марки молочной продукции
        /// </summary>
        public const int DairyProductMarkLength = 32;

        /// <summary>
        /// Длина марки весовой молочной продукции
        /// </summary>
        public const int WeightedDairyProductMarkLength = 43;

        /// <summary>
        /// Длина марки природной питьевой воды
        /// </summary>
        public const int BottledWaterMarkLength = 39;

        /// <summary>
        /// Длина марки пива
        /// </summary>
        public const int BeerMarkLength = 33;

        /// <summary>
        /// Длина серийного номера пива
        /// </summary>
        public const int LengthOfSerialBeer = 7;
        
        /// <summary>
        /// Длина КИ `Короткая форма`
        /// </summary>
        public const int CaviarShortMarkLength = 30;

        /// <summary>
        /// Длина КИ `Полная форма`
        /// </summary>
        public const int CaviarLongMarkLength = 76;

        /// <summary>
        /// Длина кода страны КИ
        /// </summary>
        public const int LengthOfCountryCodeCaviar = 1;

        /// <summary>
        /// Длина серийного номера КИ
        /// </summary>
        public const int LengthOfSerialCaviar = 5;

        /// <summary>
        /// Длина контрольного кода КИ
        /// </summary>
        public const int LengthOfCheckCodeCaviar = 4;
    }
}
