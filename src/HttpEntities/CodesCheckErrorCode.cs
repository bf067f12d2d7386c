namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// Values are stored as ints in CodeCheckEntity, so member order must not change. Ok is 0.
    /// </summary>
    public enum CodesCheckErrorCode
    {
        /// <summary>
        /// 0 is a non-error value, like Success in GisMtBodyStatusCode.
        /// </summary>
        Ok,

        /// <summary>
        /// КИ не проходит проверку на формат
        /// </summary>
        IsNotValid,

        /// <summary>
        /// КИ не содержит GTIN
        /// </summary>
        IsNotContainGtin,

        /// <summary>
        /// КИ не содержит серийный номер
        /// </summary>
        IsNotContainSerialNumber,

        /// <summary>
        /// КИ содержит недопустимые символы
        /// </summary>
        MarkContainInvalidSymbols,

        /// <summary>
        /// Ошибка формата проверочного кода
        /// </summary>
        VerificationFormatError,

        /// <summary>
        /// КИ не валиден
        /// </summary>
        VerificationIsNotValidError,

        /// <summary>
        /// Ошибка ключа проверки
        /// </summary>
        VerificationKeyError,

        /// <summary>
        /// Проверка КИ не пройдена
        /// </summary>
        VerificationIsNotPassedError,

        /// <summary>
        /// ApplicationId 24 не поддерживается данным методом 1
        /// </summary>
        ApplicationIdNotSupported,

        /// <summary>
        /// Страна не найдена в справочнике ГИС МТ
        /// </summary>
        IsNotFoundGisMt,

        /// <summary>
        /// Код страны не найден в справочнике СТРАНЫ, ИДЕНТИФИКАТОРЫ
        /// </summary>
        IsNotFoundTransBorder,
    }
}
