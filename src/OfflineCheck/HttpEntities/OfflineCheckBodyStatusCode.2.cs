namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    /// <summary>
    /// Коды операций, приходящие в ответах на запросы в Universal-сервис
    /// </summary>
    public enum OfflineCheckBodyStatusCode
    {
        /// <summary>
        /// Успешная операция
        /// </summary>
        Success = 0,

        /// <summary>
        /// Токен не прошел валидацию (невалидный, либо просрочен),
        /// или установлен флаг de_do_token_validation (если 1, то перед выполнением операции ничего не проверяется).
        /// </summary>
        Unauthorized = 4010,

        /// <summary>
        /// Токен не найден
        /// </summary>
        TokenInvalid = 4015,

        /// <summary>
        /// Данные не найдены
        /// </summary>
        DataIsNotFound = 4040,

        /// <summary>
        /// Переданы невалидные данные о состоянии КМ, чтобы произвести операцию, 
        /// например, попытка добавить признак продажи для КМ, который уже выбыл из оборота
        /// </summary>
        StatusInvalid = 4045,

        /// <summary>
        /// Ошибка синхронизации ВИС-Терминал
        /// </summary>
        DataSyncError = 4050,

        /// <summary>
        /// КМ был ранее продан
        /// </summary>
        Solded = 4070,

        /// <summary>
        /// КМ не был продан либо не найден
        /// </summary>
        NotSolded = 4075,

        /// <summary>
        /// БДЦМ не установлен в конфигурации
        /// </summary>
        CisDbNotSet = 4080,

        /// <summary>
        /// КМ может быть продан/отменен без загрузки
        /// </summary>
        LoadIsNotRequired = 4090,

        /// <summary>
        /// БДК еще не инициализировали
        /// </summary>
        ConfigDbNotSet = 4095,

        /// <summary>
        /// Не успели подгрузить часть ВИС из Брокера, требуется ждать
        /// </summary>
        DbLoadingRequired = 5010,

        /// <summary>
        /// Сервис в режиме обновления
        /// </summary>
        ServiceUnavailable = 5030,
        
        /// <summary>
        /// Внутренняя ошибка сервера
        /// </summary>
        InternalServiceError = 5040,

        /// <summary>
        /// Не передан обязательный параметр операции
        /// </summary>
        ParamRequired = 6010,

        /// <summary>
        /// Недопустимый параметр операции
        /// </summary>
        ParamInvalid = 6020,

        /// <summary>
        /// Недопустимый параметр запроса
        /// </summary>
        QueryInvalid = 6021,

        /// <summary>
        /// В операции передано несколько параметров
        /// </summary>
        JustOneParamRequired = 6030,

        /// <summary>
        /// Недопустимый СТМ (не совпадает с флагом в токене)
        /// </summary>
        KppParamInvalid = 6040,
    }
}
