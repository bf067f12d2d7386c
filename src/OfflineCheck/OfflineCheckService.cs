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
    public class OfflineCheckService : IOfflineCheckService
    {
        /// <summary>
        /// Static, yet assigned by every constructor run. All the static mappers below write
        /// through it, so an instance must be built before any of them runs, and they use the
        /// logger from the most recent construction.
        /// </summary>
        private static ILog Log;
        private readonly IAuthenticationStoreService authenticationStoreService;
        private readonly IHttpClientService httpClientService;
        private readonly Uri offlineCheckUri;

        /// <summary>
        /// All dependencies and the endpoint are resolved once, here. A configuration change after
        /// construction does not reach an existing instance.
        /// </summary>
        public OfflineCheckService()
        {
            Log = ServiceProvider.GetService<ILog>();

            authenticationStoreService = ServiceProvider.GetService<IAuthenticationStoreService>();
            httpClientService = ServiceProvider.GetService<IHttpClientService>();

            var offlineCheckServiceConfig = ServiceProvider.GetService<IConfigService>().OfflineCheckServiceConfig;
            var offlineCheckUriBuilder = new UriBuilder(offlineCheckServiceConfig.Host)
            {
                Port = offlineCheckServiceConfig.Port,
                Path = offlineCheckServiceConfig.Path
            };
            // Every operation targets this single URI. They differ only by HTTP verb and request
            // type: Check and Status use GET, Init, Sell and Return use POST, ChangePassword uses
            // PUT.
            offlineCheckUri = offlineCheckUriBuilder.Uri;
            Log.Info("Offline check service started. " +
                     $"OfflineCheckUri: {offlineCheckUri}");
        }

        /// <summary>
        /// Only the first stored login is used, even if more are stored. An empty list yields null
        /// through FirstOrDefault and fails. A null list makes FirstOrDefault throw
        /// ArgumentNullException, which the catch below turns into false.
        /// </summary>
        private bool TryGetCredentials(out string login, out string password)
        {
            // Reset first so that every false return, including the one after an exception, leaves
            // both outputs null.
            login = null;
            password = null;
            try
            {
                login = authenticationStoreService.LoadLoginList().FirstOrDefault();
                if (string.IsNullOrEmpty(login))
                {
                    Log.Error("Offline check service credentials error. Login is not found");
                    return false;
                }

                password = authenticationStoreService.LoadPassword(login);
                // Only null fails here, so an empty password passes and is sent. The callers log
                // only whether it is blank, never its value.
                if (password == null)
                {
                    Log.Error("Offline check service credentials error. Password is not found. Login: " + login);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Offline check service get credentials failed with exception", ex);
                return false;
            }
        }

        /// <summary>
        /// Shared first step of every mapper. Success here means only "no exception was captured";
        /// the callers go on to check HTTP and body codes. Any other result is final and skips the
        /// code mapping.
        /// </summary>
        private static OfflineCheckStatus GetOfflineStatusBase(OfflineCheckBaseResponse response)
        {
            var exception = response.Exception;
            if (exception == null)
                return OfflineCheckStatus.Success;

            // Transport failures such as a refused connection come back as HttpRequestException
            // and get their own status, kept apart from every other exception type.
            if (exception is System.Net.Http.HttpRequestException httpRequestException)
            {
                Log.Error("Offline check request failed with http request exception. Local module is unavailable possibly.",
                    httpRequestException);
                return OfflineCheckStatus.FailedRequestToLocalModule;
            }

            Log.Error("Offline check request failed with exception.", exception);
            return OfflineCheckStatus.InternalError;
        }

        private static OfflineCheckStatus GetOfflineCheckResult(OfflineCheckResponse response)
        {
            // A non-success base status returns at once, so HttpCode and BodyCode are never read
            // when the request itself failed.
            var offlineCodeCheckStatus = GetOfflineStatusBase(response);
            if (!offlineCodeCheckStatus.IsSuccess())
                return offlineCodeCheckStatus;

            var httpCode = response.HttpCode;
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            // The checks run in a fixed order and the first match wins. Each predicate receives
            // bodyCode as well as the HTTP code, so one HTTP code can map to different statuses.
            // If two predicates ever overlap, moving a block changes the result.
            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info(
                    "Offline check was successful. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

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

            // Any unmatched combination becomes InternalError, the same status
            // GetOfflineStatusBase gives for a non-HTTP exception. Only the log text tells the two
            // apart.
            Log.Error("Offline check error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        private static OfflineCodeCheckStatus GetOfflineCodeCheckResult(OfflineCodeCheckResponse response)
        {
            // Only a value of true blocks the code; anything else is reported as allowed. This
            // per-code status is independent of the overall status returned by
            // GetOfflineCheckResult.
            if (response.IsBlocked == true)
            {
                Log.Warn($"Offline code check. Code is blocked. Code: {response.Cis}, Gtin: {response.Gtin}");
                return OfflineCodeCheckStatus.CodeIsBlocked;
            }

            Log.Info($"Offline code check. Code is allowed. Code: {response.Cis}, Gtin: {response.Gtin}");
            return OfflineCodeCheckStatus.IsAllowed;
        }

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

            // This is the only mapper that checks for a rejected token, matching the fact that
            // only the init request sends one.
            if (httpCode.IsTokenInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check init error. Invalid API key. Please check config file. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.TokenInvalid;
            }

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

            Log.Error("Offline check init error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        private static OfflineCheckStatus GetOfflineSellResult(OfflineCheckSellResponse response)
        {
            var offlineCodeSellStatus = GetOfflineStatusBase(response);
            if (!offlineCodeSellStatus.IsSuccess())
            {
                return offlineCodeSellStatus;
            }

            var httpCode = response.HttpCode;
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info(
                    "Offline check sell was successful. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

            if (httpCode.IsUnauthorized(bodyCode))
            {
                Log.Error(
                    "Offline check sell error. Login or password is incorrect. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Unauthorized;
            }

            if (httpCode.IsStatusInvalid(bodyCode))
            {
                Log.Error(
                    "Offline check sell error. Invalid service status. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.StatusInvalid;
            }

            if (httpCode.IsDataSyncError(bodyCode))
            {
                Log.Error(
                    "Offline check sell error. Sync error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.DataSyncError;
            }

            // A repeated sale gets its own Solded status, separate from the generic internal-error
            // branch that follows.
            if (httpCode.IsSolded(bodyCode))
            {
                Log.Error(
                    "Offline check sell error. Code already solded. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Solded;
            }

            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error(
                    "Offline check sell error. Offline check service internal error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            if (httpCode.IsParamRequired(bodyCode))
            {
                Log.Error(
                    "Offline check sell error. Required parameter is not specified. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamRequired;
            }

            Log.Error("Offline check sell error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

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

            // A return of a code with no recorded sale maps to NotSolded rather than to a generic
            // error.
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

            Log.Error("Offline check return error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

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

            // The status call recognises only success, unauthorized and internal error. Every
            // other code falls through to InternalError.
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


            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error(
                    "Offline check status error. Offline check service internal error. " +
                    $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            Log.Error("Offline check status error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        /// <inheritdoc />
        public async Task<OfflineCheckResultModel> CheckAsync(string commodityMark, string gisMtToken,
            string cashRegisterNumber)
        {
            // With no usable credentials, no request is sent. The model carries only
            // CredentialsError and the current UTC time.
            if (!TryGetCredentials(out var login, out var password))
            {
                return new OfflineCheckResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            // Only the third out value of IsMark is used. Check sends that short form, while Sell
            // and Return send the full commodityMark. The request goes out whatever the split
            // result is; isSplitCode is only logged.
            var isSplitCode = commodityMark.IsMark(out _, out _, out var shortCommodityMark);
            Log.Info($"Offline check. Prepare request for offline check module. CommodityMark: {commodityMark}, ShortCommodityMark: {shortCommodityMark}, " +
                     $"IsCodeSplitSuccess: {isSplitCode}, " +
                     $"Login: {login}, " +
                     $"PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");

            // Built from shortCommodityMark, not commodityMark, so whatever IsMark leaves in that
            // out value when the split fails is what the module receives.
            var request = new OfflineCheckRequest(login, password, shortCommodityMark);

            // Same verb and URI as StatusAsync. Only the request object tells the module which
            // operation is meant.
            var response = await httpClientService
                .GetWithResultAsync<OfflineCheckResponse>(offlineCheckUri, request)
                .ConfigureAwait(false);
            // This reads ReqId and the other fields without a null check, so GetWithResultAsync
            // must always return a response object, even when the request failed.
            Log.Info($"Offline check. Read data from offline check module. CommodityMark: {commodityMark}, ReqId: {response.ReqId}, " +
                     $"Timestamp: {response.ReqTimestamp}, " +
                     $"Inst: {response.Inst}");

            // The status is assigned after CreateModel, so anything the converter puts in
            // OfflineCheckStatus is replaced. gisMtToken reaches the model through the converter
            // even though the Check request does not carry it.
            var model = Converters.CreateModel(response, DateTime.UtcNow, gisMtToken);
            model.OfflineCheckStatus = GetOfflineCheckResult(response);

            // A null Codes list returns the model with only the overall status set. Per-code
            // entries are still added when the overall status is a failure, because this loop does
            // not look at model.OfflineCheckStatus.
            if (response.Codes == null)
            {
                return model;
            }

            foreach (var offlineCodeResponse in response.Codes)
            {
                var codeCheckResultModel = Converters.CreateCodeCheckResultModel(offlineCodeResponse);
                codeCheckResultModel.CodeCheckStatus = GetOfflineCodeCheckResult(offlineCodeResponse);

                // model.Codes must already exist when CreateModel returns, since entries are only
                // ever added to it here.
                model.Codes.Add(codeCheckResultModel);
            }

            return model;
        }

        /// <inheritdoc />
        public async Task<OfflineCheckInitResultModel> InitAsync(string gisMtToken, string cashRegisterNumber)
        {
            if (!TryGetCredentials(out var login, out var password))
            {
                return new OfflineCheckInitResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            // Only the blankness of the token and password is logged, never their values. The
            // login itself is logged in plain text.
            Log.Info($"Offline check init. Prepare request for offline check module. GisMtTokenIsEmpty: {string.IsNullOrWhiteSpace(gisMtToken)}, " +
                     $"Login: {login}, " +
                     $"PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");

            var requestModel = new OfflineCheckInitRequest(login, password, gisMtToken);

            var responseModel = await httpClientService
                .PostWithResultAsync<OfflineCheckInitResponse>(offlineCheckUri, requestModel)
                .ConfigureAwait(false);

            // Init is the only request here that carries gisMtToken. The TokenInvalid mapping in
            // GetOfflineInitResult therefore applies only to this call.
            var model = Converters.CreateModel(responseModel, DateTime.UtcNow, gisMtToken);
            model.OfflineCheckStatus = GetOfflineInitResult(responseModel);

            return model;
        }

        /// <inheritdoc />
        public async Task<OfflineCheckSellResultModel> SellAsync(string commodityMark, string gisMtToken,
            string cashRegisterNumber)
        {
            if (!TryGetCredentials(out var login, out var password))
            {
                return new OfflineCheckSellResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            var isSplitCode = commodityMark.IsMark(out _, out _, out var shortCommodityMark);
            Log.Info($"Offline check sell. Prepare request for offline check module. CommodityMark: {commodityMark}, ShortCommodityMark: {shortCommodityMark}, " +
                     $"IsCodeSplitSuccess: {isSplitCode}, " +
                     $"Login: {login}, " +
                     $"PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");

            // Sell and Return send the full mark as given. The short form computed above is used
            // here only for the log line.
            var requestModel = new OfflineCheckSellRequest(login, password, commodityMark);

            var responseModel = await httpClientService
                .PostWithResultAsync<OfflineCheckSellResponse>(offlineCheckUri, requestModel)
                .ConfigureAwait(false);

            var model = Converters.CreateModel(responseModel, DateTime.UtcNow, gisMtToken);
            model.OfflineCheckStatus = GetOfflineSellResult(responseModel);

            return model;
        }

        /// <inheritdoc />
        public async Task<OfflineCheckReturnResultModel> ReturnAsync(string commodityMark, string gisMtToken,
            string cashRegisterNumber)
        {
            if (!TryGetCredentials(out var login, out var password))
            {
                return new OfflineCheckReturnResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            var isSplitCode = commodityMark.IsMark(out _, out _, out var shortCommodityMark);
            Log.Info($"Offline check return. Prepare request for offline check module. CommodityMark: {commodityMark}, ShortCommodityMark: {shortCommodityMark}, " +
                     $"IsCodeSplitSuccess: {isSplitCode}, " +
                     $"Login: {login}, " +
                     $"PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");

            var requestModel = new OfflineCheckReturnRequest(login, password, commodityMark);

            var responseModel = await httpClientService
                .PostWithResultAsync<OfflineCheckReturnResponse>(offlineCheckUri, requestModel)
                .ConfigureAwait(false);

            var model = Converters.CreateModel(responseModel, DateTime.UtcNow, gisMtToken);
            model.OfflineCheckStatus = GetOfflineReturnResult(responseModel);

            return model;
        }

        /// <inheritdoc />
        public async Task<OfflineCheckChangePasswordResultModel> ChangePasswordAsync(string newPassword,
            string gisMtToken,
            string cashRegisterNumber)
        {
            if (!TryGetCredentials(out var login, out var password))
            {
                return new OfflineCheckChangePasswordResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            Log.Info($"Offline check change password. Prepare request for offline check module. NewPasswordIsEmpty: {string.IsNullOrWhiteSpace(newPassword)}, " +
                     $"Login: {login}, " +
                     $"PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            var requestModel = new OfflineCheckChangePasswordRequest(login, password, newPassword);

            // PUT carries the current password together with the new one. The stored credentials
            // are not updated by this method, whatever the module replies.
            var responseModel = await httpClientService
                .PutWithResultAsync<OfflineCheckChangePasswordResponse>(offlineCheckUri, requestModel)
                .ConfigureAwait(false);

            var model = Converters.CreateModel(responseModel, DateTime.UtcNow, gisMtToken);
            model.OfflineCheckStatus = GetOfflineChangePasswordResult(responseModel);

            return model;
        }

        /// <inheritdoc />
        public async Task<OfflineCheckStatusResultModel> StatusAsync(string gisMtToken, string cashRegisterNumber)
        {
            if (!TryGetCredentials(out var login, out var password))
            {
                return new OfflineCheckStatusResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            Log.Info($"Offline check status. Prepare request for offline check module. " +
                     $"Login: {login}, " +
                     $"PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            var requestModel = new OfflineCheckStatusRequest(login, password);

            var responseModel = await httpClientService
                .GetWithResultAsync<OfflineCheckStatusResponse>(offlineCheckUri, requestModel)
                .ConfigureAwait(false);

            var model = Converters.CreateModel(responseModel, DateTime.UtcNow, gisMtToken);
            model.OfflineCheckStatus = GetOfflineStatusResult(responseModel);

            return model;
        }
    }
}
