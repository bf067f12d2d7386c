namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    /// Описание Body содержится в результате запроса
    /// </summary>
    public enum OfflineCheckStatus
    {
        /// <summary>
        /// Успех
        /// </summary>
        Success = 0,

        /// <summary>
        /// Внутренняя ошибка
        /// </summary>
        InternalError = 1,

        /// <summary>
        /// Не удалось отправить запрос на Локальный модуль
        /// </summary>
        FailedRequestToLocalModule = 2,

        /// <summary>
        /// Ошибка входа, пароль НЕ задавался в сервисе. Ошибка при получении онлайн-токена
        /// </summary>
        CredentialsError = 3,

        /// <summary>
        /// From Unauthorized on, the values equal those in OfflineCheckBodyStatusCode, so a body
        /// code keeps its meaning when cast. Values 0 to 3 exist only here.
        /// ConfigDbLoadIsNotRequired shares 4090 with LoadIsNotRequired there.
        /// </summary>
        Unauthorized = 4010,

        /// <summary>
        /// Не задан(ы) необходимый(е) параметр(ы)
        /// </summary>
        ParamRequired = 6010,

        /// <summary>
        /// Выполняется офлайн-проверка. Параметр должен быть только один
        /// </summary>
        JustOneParamRequired = 6030,

        TokenInvalid = 4015,

        StatusInvalid = 4045,

        /// <summary>
        /// Declaration order differs from numeric order. The explicit values carry the meaning, not
        /// the position.
        /// </summary>
        DataSyncError = 4050,
        DbLoadingRequired = 5010,

        /// <summary>
        /// Сервис не готов или в состоянии ошибки
        /// </summary>
        ServiceUnavailable = 5030,

        /// <summary>
        /// Ошибка ФГИС МТ
        /// </summary>
        InternalServiceError = 5040,

        /// <summary>
        /// Отсутствует или указан неверный параметр
        /// </summary>
        ParamInvalid = 6020,

        /// <summary>
        /// Параметры запроса не соответствуют спецификации
        /// </summary>
        QueryInvalid = 6021,

        /// <summary>
        /// Некорректный КПП Пользователя
        /// </summary>
        KppParamInvalid = 6040,

        DataIsNotFound = 4040,
        
        /// <summary>
        /// Не задан cisDb
        /// </summary>
        CisDbNotSet = 4080,

        /// <summary>
        /// Разрешительный режим продажи: код выведен из оборота
        /// </summary>
        Solded = 4070,

        /// <summary>
        /// Разрешительный режим продажи: код не выведен из оборота
        /// </summary>
        NotSolded = 4075,

        /// <summary>
        /// Загрузка не требуется. Данные ожидаются при следующей синхронизации
        /// </summary>
        ConfigDbLoadIsNotRequired = 4090,

        /// <summary>
        /// Не задан configDb
        /// </summary>
        ConfigDbNotSet = 4095
    }
}
