/*
 * Sends requests for one cash register to a local marking-verification module and turns its
 * replies into result models. Every public operation follows the same order: look up the
 * register's login and password, build a request object, send it through the shared HTTP client to
 * a URI built from that register's settings, convert the reply with Converters.CreateModel, then
 * set OfflineCheckStatus through a mapper for that operation. If no credentials are found, a
 * CredentialsError model is returned and nothing is sent. CheckAsync also gives each returned code
 * an allowed or blocked status. The constructor fills the logger, store and HTTP client these
 * operations depend on.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    public partial class OfflineCheckService : IOfflineCheckService
    {
        /// <summary>
        /// Holds login and password pairs keyed by the cash register id in string form, read
        /// through TryGetCredentials before every request.
        /// </summary>
        private readonly IAuthenticationStoreService passwordStore;

        private Uri GetOfflineCheckUri(Guid cashRegisterId)
        {
            // Settings are read from the config service on each call rather than kept in the
            // instance.
            var settings = ServiceProvider.GetService<IConfigService>().OfflineCheckServiceConfig;
            // Setting Port replaces any port written in Host, so only the Port setting decides it.
            var uriBuilder = new UriBuilder(settings.ConnectionSettings[cashRegisterId].Host)
            {
                Port = settings.ConnectionSettings[cashRegisterId].Port,
                Path = settings.Path
            };
            return uriBuilder.Uri;
        }

        /// <summary>
        /// The Guid is turned into text with the default format, for example
        /// "3f2504e0-4f89-11d3-9a0c-0305e82c3301", so store keys must be written in that form.
        /// </summary>
        private bool TryGetCredentials(Guid cashRegisterId, out string login, out string password)
            => passwordStore.TryGetCredentials(cashRegisterId.ToString(), out login, out password);

        public OfflineCheckService()
        {
            // The static status mappers below log through Log, and this assignment is what
            // provides it.
            Log = ServiceProvider.GetService<ILog>();
            passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();
            httpClientService = ServiceProvider.GetService<IHttpClientService>();
            Log.Info($"Offline check service started. ");
        }

        /// <summary>
        /// Gives one returned code its status from its own blocked flag, separate from the status
        /// of the whole check.
        /// </summary>
        private static OfflineCodeCheckStatus GetOfflineCodeCheckResult(CodeCheckResult response)
        {
            // Only an explicit true blocks the code. Any other value of IsBlocked falls through to
            // IsAllowed.
            if (response.IsBlocked == true)
            {
                Log.Warn($"Offline code check. Code is blocked. Code: {response.Cis}, Gtin: {response.Gtin}");
                return OfflineCodeCheckStatus.CodeIsBlocked;
            }

            Log.Info($"Offline code check. Code is allowed. Code: {response.Cis}, Gtin: {response.Gtin}");
            return OfflineCodeCheckStatus.IsAllowed;
        }

        /// <summary>
        /// Maps a sell reply to a status in two stages. First, GetOfflineStatusBase decides any
        /// outcome that is not success, and that outcome is returned unchanged. Next, the HTTP code
        /// and body code are tested in a fixed order, where the first match wins. Anything no test
        /// matches becomes InternalError.
        /// </summary>
        private static OfflineCheckStatus GetOfflineSellResult(OfflineCheckSellResponse response)
        {
            // A failed base status stops here, so the tests below only run on replies the base
            // check accepts.
            var statusBase = GetOfflineStatusBase(response);
            if (!statusBase.IsSuccess())
            {
                return statusBase;
            }

            var httpCode = response.HttpCode;
            // The numeric form is logged next to the enum name, for example "201 - Created".
            var httpCodeInt = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            //Проверка кода выполнения
            if (httpCode.IsSuccess(bodyCode) || httpCode.IsCreated())
            {
                // Success covers either a success HTTP code with a fitting body code, or Created
                // whatever the body code is.
                Log.Info($"Offline check sell was successful. " +
                         $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Success;
            }

            // Each test below combines the HTTP code with the body code. Reordering them changes
            // the result for any reply that more than one test matches.
            if (httpCode.IsUnauthorized(bodyCode))
            {
                Log.Error($"Offline check sell error. Login or password is incorrect. " +
                          $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Unauthorized;
            }

            if (httpCode.IsStatusInvalid(bodyCode))
            {
                Log.Error($"Offline check sell error. Invalid service status. " +
                          $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.StatusInvalid;
            }

            if (httpCode.IsDataSyncError(bodyCode))
            {
                Log.Error($"Offline check sell error. Sync error. " +
                          $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.DataSyncError;
            }

            if (httpCode.IsSolded(bodyCode))
            {
                Log.Error($"Offline check sell error. Code already solded. " +
                          $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.Solded;
            }

            if (httpCode.IsInternalServiceError(bodyCode))
            {
                Log.Error($"Offline check sell error. Offline check service internal error. " +
                          $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.InternalServiceError;
            }

            if (httpCode.IsParamRequired(bodyCode))
            {
                Log.Error($"Offline check sell error. Required parameter is not specified. " +
                          $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OfflineCheckStatus.ParamRequired;
            }

            // No test matched, so the reply is reported as InternalError rather than one of the
            // service error statuses.
            Log.Error($"Offline check sell error. Unhandled status code. " +
                      $"HTTP-code: {httpCodeInt} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OfflineCheckStatus.InternalError;
        }

        /// <summary>
        /// Проверить КМ через локальный модуль Честного знака
        /// </summary>
        public async Task<OfflineCheckResultModel> CheckAsync(string commodityMark, string gisMtToken, string cashRegisterNumber, Guid cashRegisterId)
        {
            // Missing credentials stop the call before any network traffic. The model carries only
            // the status and the current UTC time.
            if (!TryGetCredentials(cashRegisterId, out var login, out var password))
            {
                return new OfflineCheckResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            // Splits the scanned mark and yields its short form. isCodeSplitSuccess is only
            // logged, and the request is built from shortCommodityMark in either case.
            var isCodeSplitSuccess = BarcodeDataMatrixHelper.IsMark(commodityMark, out var codeData, out var codeDataMatrix, out var shortCommodityMark);
            // Only whether the password is blank is logged, never the password itself.
            Log.Info($"Offline check. Prepare request for offline check module. " +
                     $"CommodityMark: {commodityMark}, ShortCommodityMark: {shortCommodityMark}, " +
                     $"IsCodeSplitSuccess: {isCodeSplitSuccess}, " +
                     $"Login: {login}, PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            var offlineCheckUri = GetOfflineCheckUri(cashRegisterId);
            // The request takes an array of marks, but this method always sends exactly one.
            var request = new OfflineCheckRequest(login, password, new[] { shortCommodityMark });
            // ConfigureAwait(false) lets the rest of the method run without returning to the
            // caller's context. The same applies to every operation below.
            var response = await httpClientService.PostWithResultAsync<OfflineCheckResponse>(offlineCheckUri, request).ConfigureAwait(false);
            // The model is stamped with the UTC time after the reply arrives, and it carries
            // gisMtToken.
            var result = Converters.CreateModel(response, DateTime.UtcNow, gisMtToken);
            // This is the overall status of the reply. Per-code statuses are added in the loop
            // below.
            result.OfflineCheckStatus = GetOfflineCheckResult(response);

            // Only the first Results entry is read. With a null or empty Results, the Codes list
            // stays as CreateModel left it.
            if (response.Results != null && response.Results.Any())
            {
                var offlineCheckResult = response.Results.First();
                Log.Info($"Offline check. Read data from offline check module. " +
                         $"CommodityMark: {commodityMark}, ReqId: {offlineCheckResult.ReqId}, " +
                         $"Timestamp: {offlineCheckResult.ReqTimestamp}, " +
                         $"Inst: {offlineCheckResult.Inst}, Version: {offlineCheckResult.Version}");
                foreach (var codeCheckResult in offlineCheckResult.Codes)
                {
                    var code = Converters.CreateCodeCheckResultModel(codeCheckResult);
                    // Each code's status comes from its own blocked flag, regardless of the
                    // overall status.
                    code.CodeCheckStatus = GetOfflineCodeCheckResult(codeCheckResult);
                    result.Codes.Add(code);
                }
            }

            return result;
        }

        /// <summary>
        /// Инициализация локального модуля.
        /// После выполнения вызова локальный модуль ЧЗ запрашивает обновления в системе мониторинга и получает изменения в реквизитах торговых точек, отчетах по выбытию по обороту и т.д.
        /// </summary>
        public async Task<OfflineCheckInitResultModel> InitAsync(string gisMtToken, string cashRegisterNumber, Guid cashRegisterId)
        {
            // Same credential gate as the other operations. Init sends no request without a stored
            // login.
            if (!TryGetCredentials(cashRegisterId, out var login, out var password))
            {
                return new OfflineCheckInitResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            // Only whether the token is blank is logged, not the token.
            Log.Info($"Offline check init. Prepare request for offline check module. " +
                     $"GisMtTokenIsEmpty: {string.IsNullOrWhiteSpace(gisMtToken)}, " +
                     $"Login: {login}, PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            // Init passes gisMtToken to the module inside the request body. The other operations
            // only copy it into the result model.
            var request = new OfflineCheckInitRequest(login, password, gisMtToken);
            // Init uses the same URI as every other operation. Only the request body and the HTTP
            // verb tell the operations apart.
            var response = await httpClientService.PostWithResultAsync<OfflineCheckInitResponse>(GetOfflineCheckUri(cashRegisterId), request).ConfigureAwait(false);
            var result = Converters.CreateModel(response, DateTime.UtcNow, gisMtToken);
            result.OfflineCheckStatus = GetOfflineInitResult(response);
            return result;
        }

        /// <summary>
        /// Продать КМ (вывести из оборота)
        /// </summary>
        public async Task<OfflineCheckSellResultModel> SellAsync(string commodityMark, string gisMtToken, string cashRegisterNumber, Guid cashRegisterId)
        {
            // Sell follows the same order as CheckAsync: credentials, mark split, one request,
            // conversion, then status mapping.
            if (!TryGetCredentials(cashRegisterId, out var login, out var password))
            {
                return new OfflineCheckSellResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            var isCodeSplitSuccess = BarcodeDataMatrixHelper.IsMark(commodityMark, out var codeData, out var codeDataMatrix, out var shortCommodityMark);
            Log.Info($"Offline check sell. Prepare request for offline check module. " +
                     $"CommodityMark: {commodityMark}, ShortCommodityMark: {shortCommodityMark}, " +
                     $"IsCodeSplitSuccess: {isCodeSplitSuccess}, " +
                     $"Login: {login}, PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            // The request carries a single short mark rather than an array.
            var request = new OfflineCheckSellRequest(login, password, shortCommodityMark);
            var response = await httpClientService.PostWithResultAsync<OfflineCheckSellResponse>(GetOfflineCheckUri(cashRegisterId), request).ConfigureAwait(false);
            var result = Converters.CreateModel(response, DateTime.UtcNow, gisMtToken);
            // GetOfflineSellResult decides Success, a specific error status, or InternalError for
            // an unknown code pair.
            result.OfflineCheckStatus = GetOfflineSellResult(response);
            return result;
        }
        /// <summary>
        /// Вернуть КМ (в оборот)
        /// </summary>
        public async Task<OfflineCheckReturnResultModel> ReturnAsync(string commodityMark, string gisMtToken, string cashRegisterNumber, Guid cashRegisterId)
        {
            if (!TryGetCredentials(cashRegisterId, out var login, out var password))
            {
                return new OfflineCheckReturnResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            // As in SellAsync, the split result is logged and the short mark is sent whether or
            // not the split succeeded.
            var isCodeSplitSuccess = BarcodeDataMatrixHelper.IsMark(commodityMark, out var codeData, out var codeDataMatrix, out var shortCommodityMark);
            Log.Info($"Offline check return. Prepare request for offline check module. " +
                     $"CommodityMark: {commodityMark}, ShortCommodityMark: {shortCommodityMark}, " +
                     $"IsCodeSplitSuccess: {isCodeSplitSuccess}, " +
                     $"Login: {login}, PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            var request = new OfflineCheckReturnRequest(login, password, shortCommodityMark);
            var response = await httpClientService.PostWithResultAsync<OfflineCheckReturnResponse>(GetOfflineCheckUri(cashRegisterId), request).ConfigureAwait(false);
            var result = Converters.CreateModel(response, DateTime.UtcNow, gisMtToken);
            // The return reply has its own mapper, separate from the sell mapper.
            result.OfflineCheckStatus = GetOfflineReturnResult(response);
            return result;
        }
        /// <summary>
        /// Записать новый пароль.
        /// Метод устанавливает новый пароль для доступа к локальному модулю.
        /// </summary>
        /// <param name="newPassword">Новый пароль</param>
        public async Task<OfflineCheckChangePasswordResultModel> ChangePasswordAsync(string newPassword, string gisMtToken, string cashRegisterNumber, Guid cashRegisterId)
        {
            // The current stored password is needed to authorize the change, so a missing entry
            // ends the call with CredentialsError.
            if (!TryGetCredentials(cashRegisterId, out var login, out var password))
            {
                return new OfflineCheckChangePasswordResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            Log.Info($"Offline check change password. Prepare request for offline check module. " +
                     $"NewPasswordIsEmpty: {string.IsNullOrWhiteSpace(newPassword)}, " +
                     $"Login: {login}, PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            // The request carries the old credentials and the new password together.
            var request = new OfflineCheckChangePasswordRequest(login, password, newPassword);
            // Change password is the only operation sent with PUT.
            var response = await httpClientService.PutWithResultAsync<OfflineCheckChangePasswordResponse>(GetOfflineCheckUri(cashRegisterId), request).ConfigureAwait(false);
            var result = Converters.CreateModel(response, DateTime.UtcNow, gisMtToken);
            // This method does not write newPassword into passwordStore. Later calls keep using
            // whatever the store holds.
            result.OfflineCheckStatus = GetOfflineChangePasswordResult(response);
            return result;
        }
        /// <summary>
        /// Получить состояние локального модуля
        /// </summary>
        public async Task<OfflineCheckStatusResultModel> StatusAsync(string gisMtToken, string cashRegisterNumber, Guid cashRegisterId)
        {
            // Status also needs stored credentials, so it cannot be used to probe the module
            // without them.
            if (!TryGetCredentials(cashRegisterId, out var login, out var password))
            {
                return new OfflineCheckStatusResultModel
                {
                    OfflineCheckStatus = OfflineCheckStatus.CredentialsError,
                    CheckDateTime = DateTime.UtcNow
                };
            }

            Log.Info($"Offline check status. Prepare request for offline check module. " +
                     $"Login: {login}, PasswordIsEmpty: {string.IsNullOrWhiteSpace(password)}");
            var request = new OfflineCheckStatusRequest(login, password);
            // Status is sent with GET and still passes a request object carrying the login and
            // password.
            var response = await httpClientService.GetWithResultAsync<OfflineCheckStatusResponse>(GetOfflineCheckUri(cashRegisterId), request).ConfigureAwait(false);
            var result = Converters.CreateModel(response, DateTime.UtcNow, gisMtToken);
            // The status reply is mapped by its own mapper into OfflineCheckStatus.
            result.OfflineCheckStatus = GetOfflineStatusResult(response);
            return result;
        }
    }
}
