namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    /// Статусы операции проверки в буфере модуля проверки КП в ОФЛАЙН-режиме
    /// </summary>
    public enum OfflineCheckStatus
    {
        /// <summary>
        /// Операция проверки КП выполнена успешно
        /// </summary>
        Success = 0,

        /// <summary>
        /// Внутренняя ошибка модуля проверки КП в ОФЛАЙН-режиме
        /// </summary>
        InternalError = 1,

        /// <summary>
        /// Ошибка при выполнении запроса к модулю проверки КП в ОФЛАЙН-режиме
        /// </summary>
        FailedRequestToLocalModule = 2,

        /// <summary>
        /// Ошибка получения учётных данных для авторизации в модуле проверки КП в ОФЛАЙН-режиме
        /// </summary>
        CredentialsError = 3,

        /// <summary>
        /// Необходима авторизации - отсутствует или устарел токен gis_mt_token
        /// </summary>
        Unauthorized = 4010,

        /// <summary>
        /// Не указан параметр/параметры запроса
        /// </summary>
        ParamRequired = 6010,

        /// <summary>
        /// Не указан один из поддерживаемых параметров запроса (для statusKkt)
        /// </summary>
        JustOneParamRequired = 6030,

        /// <summary>
        /// Токен недействителен
        /// </summary>
        TokenInvalid = 4015,

        /// <summary>
        /// Запрошенный статус несовместим с текущим статусом
        /// </summary>
        StatusInvalid = 4045,

        /// <summary>
        /// Ошибка синхронизации данных
        /// </summary>
        DataSyncError = 4050,

        /// <summary>
        /// Необходима загрузка базы данных о товарах и кодах маркировки для продолжения работы
        /// </summary>
        DbLoadingRequired = 5010,

        /// <summary>
        /// Сервис временно недоступен. Обратитесь позже
        /// </summary>
        ServiceUnavailable = 5030,

        /// <summary>
        /// Внутренняя ошибка сервиса. Обратитесь в техническую поддержку
        /// </summary>
        InternalServiceError = 5040,

        /// <summary>
        /// Неверное значение параметра запроса
        /// </summary>
        ParamInvalid = 6020,

        /// <summary>
        /// Некорректный запрос
        /// </summary>
        QueryInvalid = 6021,

        /// <summary>
        /// Некорректный формат регистрационного номера ККТ. Должен состоять из 10 или 16 цифр
        /// </summary>
        KppParamInvalid = 6040,

        /// <summary>
        /// Данные не найдены
        /// </summary>
        DataIsNotFound = 4040,

        /// <summary>
        /// Не задан путь к БД КМ. Пожалуйста, обратитесь в службу технической поддержки
        /// </summary>
        CisDbNotSet = 4080,

        /// <summary>
        /// Данный КМ уже выведен из оборота
        /// </summary>
        Solded = 4070,

        /// <summary>
        /// Данный КМ не выведен из оборота
        /// </summary>
        NotSolded = 4075,

        /// <summary>
        /// БД из ЦНСИ/УТШ загружается автоматически, ручходить за БД не требуется Пользователь не входит в состав производственных групп, требующих загрузки БД из соотв. источников
        /// </summary>
        ConfigDbLoadIsNotRequired = 4090,

        /// <summary>
        /// Путь к БД из ЦНСИ/УТШ не задан.Для производственной группы, к которой относится пользователь, путь к БД с номенклатурным справочником не задан в Конфигураторе или задан некорректно
        /// </summary>
        ConfigDbNotSet = 4095
    }
}
