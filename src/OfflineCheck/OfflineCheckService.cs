/*
 * Turns the responses of the local offline check module into OfflineCheckStatus values, with one
 * mapper for each operation: check, init, return, change password and status. Each mapper first
 * calls GetOfflineStatusBase, so a request that ended in an exception is classified before any
 * codes are read. Only when there was no exception does the mapper compare the HTTP code and body
 * code against a chain of predicate extension methods, where the first match logs and returns. Any
 * pair that no predicate matches ends as InternalError. Every path reads the static Log field, so
 * it must hold a logger before any mapper runs.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <inheritdoc />
    public partial class OfflineCheckService : IOfflineCheckService
    {
        /// <summary>
        /// Static, so one logger is shared by every instance. A null value here would make each
        /// mapper throw NullReferenceException on its first log call instead of returning a status.
        /// </summary>
        private static ILog Log;
        /// <summary>
        /// Readonly, so it can only be assigned at construction and then stays fixed for the life
        /// of the instance.
        /// </summary>
        private readonly IHttpClientService httpClientService;

        /// <summary>
        /// Checks the transport part of any response type that derives from
        /// OfflineCheckBaseResponse. Success here only means the request completed without an
        /// exception; the operation mappers still have to read the codes.
        /// </summary>
        private static OfflineCheckStatus GetOfflineStatusBase(OfflineCheckBaseResponse response)
        {
            var exception = response.Exception;
            if (exception == null)
                return OfflineCheckStatus.Success;

            // HttpRequestException is split out so that callers can tell that the local module
            // could not be reached apart from other failures. The full exception is passed to the
            // log for diagnosis.
            if (exception is System.Net.Http.HttpRequestException httpRequestException)
            {
                Log.Error("Offline check request failed with http request exception. Local module is unavailable possibly.",
                    httpRequestException);
                return OfflineCheckStatus.FailedRequestToLocalModule;
            }

            // Every other exception type maps to InternalError. That is the same value the mappers
            // return for unmatched codes, so a caller cannot tell the two cases apart from the
            // status alone.
            Log.Error("Offline check request failed with exception.", exception);
            return OfflineCheckStatus.InternalError;
        }

        private static OfflineCheckStatus GetOfflineCheckResult(OfflineCheckResponse response)
        {
            // Any non-success status from the base check is passed up unchanged, so the code
            // fields of a failed request are never read.
            var statusBase = GetOfflineStatusBase(response);
            if (!statusBase.IsSuccess())
                return statusBase;

            var httpCode = response.HttpCode;
            // The numeric value is logged next to the enum name. For example, a code with value
            // 401 appears as "401 - " followed by its member name, which stays readable even when
            // the value has no named member.
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            // Every predicate takes both the HTTP code and the body code, so one HTTP code can
            // lead to different statuses depending on the body code. The checks run in order and
            // the first match returns. If two predicates could match the same pair, reordering
            // these blocks would change the result.
            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info(
                    "Offline check was successful. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

            // Wrong credentials are reported as Unauthorized. The log text names login or password
            // so that it can be told apart from the token case handled during init.
            if (httpCode.IsUnauthorized(bodyCode))
            {
                Log.Error(
                    "Offline check error. Login or password is incorrect. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Unauthorized;
            }

            if (httpCode.IsStatusInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check error. Invalid service status. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.StatusInvalid;
            }

            if (httpCode.IsDataSyncError(bodyCode))
            {
                Log.Error(
                    "Offline check error. Sync error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.DataSyncError;
            }

            if (httpCode.IsParamRequired(bodyCode))
            {
                Log.Error(
                    "Offline check error. Required parameter is not specified. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamRequired;
            }

            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error(
                    "Offline check error. Offline check service internal error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            // Reached only when no predicate matched. The pair is logged in full so that a new
            // code combination can be found, and the caller gets the generic InternalError.
            Log.Error("Offline check error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        /// <summary>
        /// Init uses the widest set of outcomes in this class: credentials, API token, service
        /// availability and several parameter checks, including the Kpp and FiasId rules. It does
        /// not check service status or data sync errors, which the check and return mappers do.
        /// </summary>
        private static OfflineCheckStatus GetOfflineInitResult(OfflineCheckInitResponse response)
        {
            var offlineInitStatus = GetOfflineStatusBase(response);
            if (!offlineInitStatus.IsSuccess())
            {
                return offlineInitStatus;
            }

            var httpCode = response.HttpCode;
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info(
                    "Offline check init was successful. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

            if (httpCode.IsUnauthorized(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Login or password is incorrect. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Unauthorized;
            }

            // TokenInvalid is kept separate from Unauthorized. The log points the operator to the
            // API key in the config file rather than to the login or password.
            if (httpCode.IsTokenInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Invalid API key. Please check config file. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.TokenInvalid;
            }

            // ServiceUnavailable is only reported by the init mapper. In the other operations the
            // same code pair falls through to InternalError unless another predicate matches it.
            if (httpCode.IsServiceUnavailable(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Offline check service is unavailable. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ServiceUnavailable;
            }

            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Offline check service internal error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            if (httpCode.IsParamRequired(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Required parameter is not specified. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamRequired;
            }

            // ParamInvalid, QueryInvalid, JustOneParamRequired and KppParamInvalid are tested
            // after ParamRequired. A missing parameter is therefore reported as ParamRequired if
            // that predicate also matches.
            if (httpCode.IsParamInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Invalid query parameters. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamInvalid;
            }

            if (httpCode.IsQueryInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Invalid query. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.QueryInvalid;
            }

            // The log text states that only one of Kpp and FiasId may be given. A request that
            // sets both is expected to fall into this branch.
            if (httpCode.IsJustOneParamRequired(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Just one param can be set: Kpp or FiasId. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.JustOneParamRequired;
            }

            if (httpCode.IsKppParamInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Invalid Kpp parameter value. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.KppParamInvalid;
            }

            // Init falls back to InternalError the same way as the other mappers, after all nine
            // predicates have failed to match.
            Log.Error("Offline check init error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        /// <summary>
        /// Follows the same order as the check mapper, with one extra outcome, NotSolded, placed
        /// between the sync check and the internal service error check.
        /// </summary>
        private static OfflineCheckStatus GetOfflineReturnResult(OfflineCheckReturnResponse response)
        {
            var offlineReturnStatus = GetOfflineStatusBase(response);
            if (!offlineReturnStatus.IsSuccess())
            {
                return offlineReturnStatus;
            }

            var httpCode = response.HttpCode;
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info(
                    "Offline check return was successful. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

            if (httpCode.IsUnauthorized(bodyCode))
            {
                Log.Error(
                    "Offline check return error. Login or password is incorrect. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Unauthorized;
            }

            if (httpCode.IsStatusInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check return error. Invalid service status. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.StatusInvalid;
            }

            if (httpCode.IsDataSyncError(bodyCode))
            {
                Log.Error(
                    "Offline check return error. Sync error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.DataSyncError;
            }

            // NotSolded is only tested in the return mapper. It is placed before
            // InternalServiceError, so a pair matching both is reported as NotSolded.
            if (httpCode.IsNotSolded(bodyCode))
            {
                Log.Error(
                    "Offline check return error. Code is not solded. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.NotSolded;
            }

            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error(
                    "Offline check return error. Offline check service internal error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            if (httpCode.IsParamRequired(bodyCode))
            {
                Log.Error(
                    "Offline check return error. Required parameter is not specified. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamRequired;
            }

            // Any return response left unclassified is logged with its codes and description and
            // mapped to InternalError.
            Log.Error("Offline check return error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        /// <summary>
        /// Change password recognises only credentials, internal service error and the two
        /// parameter checks. Status, sync and token codes all end in the InternalError fallback.
        /// </summary>
        private static OfflineCheckStatus GetOfflineChangePasswordResult(OfflineCheckChangePasswordResponse response)
        {
            var offlinePasswordStatus = GetOfflineStatusBase(response);
            if (!offlinePasswordStatus.IsSuccess())
            {
                return offlinePasswordStatus;
            }

            var httpCode = response.HttpCode;
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info(
                    "Offline check change password was successful. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

            // Here Unauthorized refers to the credentials sent with the change request. The log
            // gives the same login or password message as the other operations.
            if (httpCode.IsUnauthorized(bodyCode))
            {
                Log.Error(
                    "Offline check change password error. Login or password is incorrect. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Unauthorized;
            }

            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error(
                    "Offline check change password error. Offline check service internal error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            if (httpCode.IsParamRequired(bodyCode))
            {
                Log.Error(
                    "Offline check change password error. Required parameter is not specified. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamRequired;
            }

            // ParamInvalid is tested after ParamRequired, so a response matching both predicates
            // is reported as ParamRequired.
            if (httpCode.IsParamInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check change password error. Invalid query parameters. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamInvalid;
            }

            Log.Error("Offline check change password error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        /// <summary>
        /// The narrowest mapper in this class, with three recognised outcomes: Success,
        /// Unauthorized and InternalServiceError. Every other code pair becomes InternalError.
        /// </summary>
        private static OfflineCheckStatus GetOfflineStatusResult(OfflineCheckStatusResponse response)
        {
            var offlineStatusResult = GetOfflineStatusBase(response);
            if (!offlineStatusResult.IsSuccess())
            {
                return offlineStatusResult;
            }

            var httpCode = response.HttpCode;
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info(
                    "Offline check status was successful. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

            if (httpCode.IsUnauthorized(bodyCode))
            {
                Log.Error(
                    "Offline check status error. Login or password is incorrect. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Unauthorized;
            }


            // With no parameter or sync checks in this mapper, InternalServiceError is the only
            // specific error after the credentials check.
            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error(
                    "Offline check status error. Offline check service internal error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            // Any status response that is neither success, unauthorized nor an internal service
            // error is logged in full and mapped to InternalError.
            Log.Error("Offline check status error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }
    }
}
