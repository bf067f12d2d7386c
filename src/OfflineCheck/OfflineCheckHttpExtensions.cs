/*
 * Classifies a response from the offline check service by pairing its HTTP status code with the
 * status code read from its body, as extension methods on HttpStatusCode. Every predicate except
 * IsCreated returns true only when both codes match one fixed pair, so the caller must have the
 * body code before testing. IsCreated looks at the HTTP code alone. The methods keep no state and
 * call nothing else, so they can be called in any order and any number of times.
 */
using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    ///     Провайдер расширений для ответа по http, определяющий состояния.
    /// </summary>
    public static class OfflineCheckHttpExtensions
    {
        /// <summary>
        ///     Признак удачного ответа.
        /// </summary>
        public static bool IsSuccess(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // Both codes must agree: a 200 with any body code other than Success gives false, and
            // so does a 201 with a Success body.
            return httpCode == HttpStatusCode.OK && bodyCode == OfflineCheckBodyStatusCode.Success;
        }

        /// <summary>
        ///     Признак успешного создания.
        /// </summary>
        public static bool IsCreated(this HttpStatusCode httpCode)
        {
            // This is the only check that ignores the body, so it can be used when no body code
            // has been parsed.
            return httpCode == HttpStatusCode.Created;
        }

        /// <summary>
        ///     Признак неавторизованного запроса
        /// </summary>
        public static bool IsUnauthorized(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // A 401 alone is not enough; a 401 whose body carries another code gives false here.
            return httpCode == HttpStatusCode.Unauthorized && bodyCode == OfflineCheckBodyStatusCode.Unauthorized;
        }

        /// <summary>
        ///     Признак невалидного токена
        /// </summary>
        public static bool IsTokenInvalid(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // Most checks below share BadRequest, so for a 400 the body code alone tells them
            // apart; this one needs TokenInvalid.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.TokenInvalid;
        }

        /// <summary>
        ///     Признак запроса неизвестных данных
        /// </summary>
        public static bool IsNotFound(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // A 404 with a body code other than DataIsNotFound gives false.
            return httpCode == HttpStatusCode.NotFound && bodyCode == OfflineCheckBodyStatusCode.DataIsNotFound;
        }

        /// <summary>
        ///     Признак неверного статуса
        /// </summary>
        public static bool IsStatusInvalid(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // This is another 400 case, matched only when the body code is StatusInvalid.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.StatusInvalid;
        }

        /// <summary>
        ///     Признак ошибки синхронизации
        /// </summary>
        public static bool IsDataSyncError(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, true only with DataSyncError in the body.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.DataSyncError;
        }

        /// <summary>
        ///     Признак уже проданного
        /// </summary>
        public static bool IsSolded(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // Solded and NotSolded both come with 400, so only the body code separates this check
            // from the next.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.Solded;
        }

        /// <summary>
        ///     Признак непроданного
        /// </summary>
        public static bool IsNotSolded(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // This is the counterpart of IsSolded, with the same HTTP code and the NotSolded body
            // code.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.NotSolded;
        }

        /// <summary>
        ///     Признак отсутствия базы
        /// </summary>
        public static bool IsCisDbNotSet(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, this needs the body code CisDbNotSet; compare IsConfigDbNotSet, which
            // uses the same HTTP code.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.CisDbNotSet;
        }

        /// <summary>
        ///     Признак не требующейся загрузки
        /// </summary>
        public static bool IsLoadIsNotRequired(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // This check reads a 400 with LoadIsNotRequired in the body, so a caller relying on
            // IsSuccess alone would treat it as a failure.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.LoadIsNotRequired;
        }

        /// <summary>
        ///     Признак отсутствия конфигурационной базы
        /// </summary>
        public static bool IsConfigDbNotSet(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, this needs the body code ConfigDbNotSet.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.ConfigDbNotSet;
        }

        /// <summary>
        ///     Признак необходимости загрузки базы
        /// </summary>
        public static bool IsDbLoadingRequired(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, this needs DbLoadingRequired in the body.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.DbLoadingRequired;
        }

        /// <summary>
        ///     Признак недоступности сервиса
        /// </summary>
        public static bool IsServiceUnavailable(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // A 503 whose body carries another code gives false here.
            return httpCode == HttpStatusCode.ServiceUnavailable && bodyCode == OfflineCheckBodyStatusCode.ServiceUnavailable;
        }

        /// <summary>
        ///     Признак внутренней ошибки
        /// </summary>
        public static bool IsInternalServiceError(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // A 500 with a body code other than InternalServiceError gives false.
            return httpCode == HttpStatusCode.InternalServerError && bodyCode == OfflineCheckBodyStatusCode.InternalServiceError;
        }

        /// <summary>
        ///     Признак обязательности параметра
        /// </summary>
        public static bool IsParamRequired(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // ParamRequired, ParamInvalid, QueryInvalid, JustOneParamRequired and KppParamInvalid
            // all share 400 and differ only in the body code.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.ParamRequired;
        }

        /// <summary>
        ///     Признак неправильности параметра
        /// </summary>
        public static bool IsParamInvalid(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, true only with ParamInvalid in the body.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.ParamInvalid;
        }

        /// <summary>
        ///     Признак неправильности параметра запроса
        /// </summary>
        public static bool IsQueryInvalid(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, true only with QueryInvalid in the body.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.QueryInvalid;
        }

        /// <summary>
        ///     Просит оставить 1 параметр из трех
        /// </summary>
        public static bool IsJustOneParamRequired(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, true only with JustOneParamRequired in the body.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.JustOneParamRequired;
        }

        /// <summary>
        ///     Признак неправильности параметра КПП
        /// </summary>
        public static bool IsKppParamInvalid(this HttpStatusCode httpCode, OfflineCheckBodyStatusCode bodyCode)
        {
            // For a 400, true only with KppParamInvalid in the body.
            return httpCode == HttpStatusCode.BadRequest && bodyCode == OfflineCheckBodyStatusCode.KppParamInvalid;
        }
    }
}
