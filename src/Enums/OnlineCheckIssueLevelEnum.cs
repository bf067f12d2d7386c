namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Enums
{
    /// <summary>
    /// Уровень серьезности проблемы с ИС МТ
    /// </summary>
    public enum OnlineCheckIssueLevelEnum
    {
        /// <summary>
        /// Предупреждение. Никак не влияет на работу ресторана
        /// </summary>
        Warning,

        /// <summary>
        /// Ошибка. Влияет на работу ресторана, однако проверки переходят в режим погружения (в оффлайн)
        /// </summary>
        Error,

        /// <summary>
        /// Очень серьезная ошибка. ИС МТ не отвечает или отвечает ошибками. В таком случае нужно переходить в фатальный режим без проверок
        /// </summary>
        Fatal,
    }
}
