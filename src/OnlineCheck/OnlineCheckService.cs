using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    /// <summary>
    /// Checks a marking code on the current CDN host of GIS MT. Every outcome, a failed request
    /// included, comes back as a status in the result model; nothing is thrown. A check that was
    /// sent to a host is stored in the local database, and checks older than ExpiredDaysLimit days
    /// are dropped there.
    /// </summary>
    public class OnlineCheckService : IOnlineCheckService
    {
        /// <summary>
        /// Static, yet assigned by every constructor run, as in the other services.
        /// </summary>
        private static ILog Log;
        private readonly IConfigService configService;
        private readonly IHttpClientService httpClientService;
        private readonly ICdnService cdnService;
        private readonly ICodesChecksStorageService codesChecksStorageService;

        /// <summary>
        /// Dependencies come from the static ServiceProvider, so the config, HTTP, CDN and storage
        /// services must be registered before the service is created.
        /// </summary>
        public OnlineCheckService()
        {
            Log = ServiceProvider.GetService<ILog>();
            configService = ServiceProvider.GetService<IConfigService>();
            httpClientService = ServiceProvider.GetService<IHttpClientService>();
            cdnService = ServiceProvider.GetService<ICdnService>();
            codesChecksStorageService = ServiceProvider.GetService<ICodesChecksStorageService>();
            Log.Info("Online check service started.");
        }

        /// <summary>
        /// Maps the request outcome to a status and tells the CDN service about the host: a host
        /// that cannot be reached is taken out at once, a 5xx or 429 answer counts as one unstable
        /// mark, and a success clears the marks. The checks run in a fixed order: a 500 carrying
        /// body code 5000 is a transgran error, not an unavailable service.
        /// </summary>
        private OnlineCheckStatus GetOnlineCheckResult(OnlineCheckResponse response, Uri hostUri)
        {
            if (response.Exception is HttpRequestException httpRequestException)
            {
                Log.Error("Online check request failed with http request exception. Host is unavailable possibly. " +
                          $"Uri: {hostUri}", httpRequestException);
                cdnService.MarkAsUnavailable(hostUri);
                return OnlineCheckStatus.NotConnected;
            }

            if (response.Exception != null)
            {
                Log.Error($"Online check request failed with exception. Uri: {hostUri}", response.Exception);
                return OnlineCheckStatus.InternalError;
            }

            var httpCode = response.HttpCode;
            var code = (int)httpCode;
            var bodyCode = response.BodyCode;
            var description = response.Description;

            if (httpCode.IsSuccess(bodyCode))
            {
                Log.Info("Online check was successful. " +
                         $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                cdnService.ResetMarkAsUnstable(hostUri);
                return OnlineCheckStatus.Success;
            }

            if (httpCode.IsUnauthorized())
            {
                Log.Error("Online check error. GIS MT token is invalid. " +
                          $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OnlineCheckStatus.Unauthorized;
            }

            if (httpCode.IsEmergencyMode())
            {
                Log.Error("Online check error. GIS MT works in the emergency mode. " +
                          $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OnlineCheckStatus.EmergencyState;
            }

            if (httpCode.IsTransgranError(bodyCode))
            {
                Log.Error("Online check error. Transgran service error. " +
                          $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
                return OnlineCheckStatus.TransgranServiceError;
            }

            if (httpCode.IsServiceUnavailable())
            {
                Log.Error("Online check error. GIS MT service is unavailable. " +
                          $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}, Uri: {hostUri}");
                cdnService.SetMarkAsUnstable(hostUri);
                return OnlineCheckStatus.ServiceUnavailable;
            }

            Log.Error("Online check error. Unhandled status code. " +
                      $"HTTP-code: {code} - {httpCode}, Body code: {bodyCode}, Description: {description}");
            return OnlineCheckStatus.InternalError;
        }

        /// <summary>
        /// The first failed condition wins, in this order: not found, not utilised, not verified,
        /// sold, blocked, not realizable, expired. A code with no expiry date never expires.
        /// </summary>
        private static OnlineCodeCheckStatus GetOnlineCodeCheckResult(OnlineCodeCheckResultModel code, DateTime checkDateTime)
        {
            if (!code.Found)
                return OnlineCodeCheckStatus.CodeIsNotFound;
            if (!code.Utilised)
                return OnlineCodeCheckStatus.CodeIsNotUtilised;
            if (!code.Verified)
                return OnlineCodeCheckStatus.CodeIsNotVerified;
            if (code.Sold)
                return OnlineCodeCheckStatus.IsSold;
            if (code.IsBlocked == true)
                return OnlineCodeCheckStatus.CodeIsBlocked;
            if (!code.Realizable)
                return OnlineCodeCheckStatus.CodeIsNotRealizable;
            if (code.ExpireDate < checkDateTime)
                return OnlineCodeCheckStatus.IsExpired;

            return OnlineCodeCheckStatus.IsAllowed;
        }

        /// <summary>
        /// Errors are logged only: a check whose result could not be stored is still returned.
        /// </summary>
        private void SaveResult(OnlineCheckResultModel result)
        {
            try
            {
                var onlineCheckId = codesChecksStorageService.Insert(result);
                foreach (var code in result.Codes)
                {
                    codesChecksStorageService.Insert(code, onlineCheckId);
                }

                var expiredDate = DateTime.UtcNow.AddDays(-configService.PluginSettingsConfig.ExpiredDaysLimit);
                var deletedCount = codesChecksStorageService.DeleteExpiredOnlineChecks(expiredDate);
                Log.Info($"Online check result saved. OnlineCheckId: {onlineCheckId}, Expired checks deleted: {deletedCount}");
            }
            catch (Exception e)
            {
                Log.Error("Error occurred while saving online check result.", e);
            }
        }

        /// <summary>
        /// Проверить КМ в ГИС МТ на текущем хосте CDN
        /// </summary>
        public async Task<OnlineCheckResultModel> OnlineCheckAsync(string commodityMark, string gisMtToken, string cashRegisterNumber)
        {
            var result = new OnlineCheckResultModel
            {
                CheckDateTime = DateTime.UtcNow,
                GisMtRequestToken = gisMtToken,
                Codes = new List<OnlineCodeCheckResultModel>()
            };

            if (string.IsNullOrEmpty(gisMtToken))
            {
                Log.Error("Online check. GIS MT token is not configured. CommodityMark: " + commodityMark);
                result.OnlineCheckStatus = OnlineCheckStatus.CdnIsNotConfigured;
                return result;
            }

            var settings = configService.OnlineCheckServiceConfig;
            // TotalTimeout bounds the wait for the host list as well as the request itself.
            using (var timeoutTokenSource = new CancellationTokenSource(settings.TotalTimeout))
            {
                Uri hostUri = null;
                try
                {
                    hostUri = cdnService.GetCurrentUri(timeoutTokenSource.Token);
                    if (hostUri == null)
                    {
                        Log.Error("Online check. No CDN host is available. CommodityMark: " + commodityMark);
                        result.OnlineCheckStatus = OnlineCheckStatus.CdnIsNotAvailable;
                        return result;
                    }

                    // A host listed without its own port gets the configured one, as in the CDN
                    // service.
                    var uriBuilder = new UriBuilder(hostUri);
                    if (hostUri.IsDefaultPort)
                    {
                        uriBuilder.Port = settings.Port;
                    }

                    var request = new OnlineCheckRequest(gisMtToken)
                    {
                        RequestPath = settings.CodesCheckMethod,
                        Codes = new[] { commodityMark },
                        FiscalDriveNumber = cashRegisterNumber
                    };

                    Log.Info("Online check. Prepare request for GIS MT. " +
                             $"Uri: {uriBuilder.Uri}, CommodityMark: {commodityMark}, CashRegisterNumber: {cashRegisterNumber}");
                    var response = await httpClientService.PostWithResultAsync<OnlineCheckResponse>(uriBuilder.Uri, request, timeoutTokenSource.Token).ConfigureAwait(false);

                    result = response.CreateModel(result.CheckDateTime, gisMtToken);
                    result.OnlineCheckStatus = GetOnlineCheckResult(response, hostUri);
                    result.Codes = new List<OnlineCodeCheckResultModel>();
                    foreach (var codeCheckResponse in response.Codes ?? new List<OnlineCodeCheckResponse>())
                    {
                        var codeCheckResult = codeCheckResponse.CreateModel();
                        codeCheckResult.CodeCheckStatus = GetOnlineCodeCheckResult(codeCheckResult, result.CheckDateTime);
                        Log.Info($"Online code check. Code: {codeCheckResult.Cis}, Gtin: {codeCheckResult.Gtin}, Status: {codeCheckResult.CodeCheckStatus}");
                        result.Codes.Add(codeCheckResult);
                    }
                }
                catch (OperationCanceledException)
                {
                    Log.Error($"Online check timeout. Uri: {hostUri}, TotalTimeout: {settings.TotalTimeout}");
                    result.OnlineCheckStatus = OnlineCheckStatus.Timeout;
                }
                catch (Exception e)
                {
                    Log.Error($"Online check failed with exception. Uri: {hostUri}", e);
                    result.OnlineCheckStatus = OnlineCheckStatus.InternalError;
                }
            }

            Log.Info($"Online check finished. Status: {result.OnlineCheckStatus}, ReqId: {result.ReqId}, ReqTimestamp: {result.ReqTimestamp}");
            SaveResult(result);
            return result;
        }
    }
}
