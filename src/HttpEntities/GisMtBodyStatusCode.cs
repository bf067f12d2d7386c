namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// Код ответа от сервера ИС МТ (подробнее в документации)
    /// </summary>
    public enum GisMtBodyStatusCode
    {
        /// <summary>
        /// Статус "Успех"
        /// </summary>
        Success = 0,

        /// <summary>
        /// Ошибка обмена с ГИС МТ, невозможно выполнить действие.
        /// Может также возникнуть при попытке оффлайн проверки товара во время наличия транзакционной ошибки на стороне ИС МТ
        /// </summary>
        TransgranError = 5000,
    }
}
