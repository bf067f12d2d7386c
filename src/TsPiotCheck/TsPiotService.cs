/*
 * Sends code-check and KKT-info requests to TsPiot through an adapter and turns each raw reply
 * into result statuses. CodeCheckAsync builds the base URI from the settings, calls the adapter
 * under a token cancelled after the configured total timeout, and classifies the HTTP and body
 * codes with CheckBaseResult. Only on success does it require a code (Cis) and run the attribute,
 * expiry-date and Mrp checks in that order, where the first non-allowed status wins. Both public
 * request methods catch exceptions and report them as statuses instead of rethrowing. The static
 * logger is shared by all instances and is reassigned by each constructor; the static check
 * helpers log through it.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Adapter;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck {
    /// <inheritdoc />
    public class TsPiotService : ITsPiotService {

        /// <summary>
        /// Debugger logger for plugin.
        /// </summary>
        private static ILog Log;

        /// <summary>
        /// Api adapter to call TsPiot.
        /// </summary>
        private readonly IApiAdapter apiAdapter;

        /// <summary>
        /// Config for TsPiot service.
        /// </summary>
        private readonly TsPiotCheckConfig serviceConfig;

        /// <summary>
        /// Initialize new service for TsPiot calls.
        /// </summary>
        public TsPiotService() {
            // Each construction overwrites the static Log that the static helpers read. The config
            // and adapter are resolved once here and kept for the life of the instance.
            Log = ServiceProvider.GetService<ILog>();
            serviceConfig = ServiceProvider.GetService<IConfigService>().TsPiotCheckConfig;
            apiAdapter = ServiceProvider.GetService<IApiAdapter>();
        }

        /// <inheritdoc />
        public async Task InitializeAsync(ConnectionSettings connectionSettings)
        {
            // UriBuilder gives a Host without a scheme the http scheme, and the Port setter then
            // fixes the port. For example, Port 8080 yields an http URI on port 8080.
            var uri = new UriBuilder(connectionSettings.Host) {
                Port = connectionSettings.Port
            }.Uri;

            Log.Info("Initializing TsPiotService: starting API version negotiation. " +
                     $"Host: {connectionSettings.Host}, Port: {connectionSettings.Port}");
            // The adapter receives only the base URI; the log message above describes this step as
            // API version negotiation.
            await apiAdapter.InitializeAsync(uri);
        }

        /// <summary>
        /// Check base result for error status or success.
        /// </summary>
        /// <param name="result">Result to parse.</param>
        /// <returns>Result status.</returns>
        private static TsPiotResultStatus CheckBaseResult(TsPiotKktInfoResultModel result) {
            // The KKT variant ignores any body code and has no emergency, timeout or transgran
            // branches, so those replies end in one of the generic outcomes below.
            var httpCode = result.HttpCode;
            var httpCodeValue = (int)httpCode;
            var exception = result.Exception;

            Log.Info($"KKT info response code. HTTP-code: {httpCodeValue} - {httpCode}");

            // The transport exception is tested before the HTTP code, so a failed request is
            // reported as NotConnected whatever HttpCode holds.
            if (exception is HttpRequestException requestException) {
                Log.Info("KKT info request failed with HTTP exception. " +
                         "Not connected to internet probably. Message: " + requestException.Message + ", " +
                         "Source: " + requestException.Source);

                return TsPiotResultStatus.NotConnected;
            }

            if (httpCode.IsSuccess()) {
                Log.Info($"KKT info request was successful. HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.Success;
            }

            if (httpCode.IsServerError()) {
                Log.Error("KKT info service is unavailable. " +
                          $"HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.ServerError;
            }

            if (httpCode.IsBadRequest()) {
                Log.Error("Can't get Kkt info. Bad request. " +
                          $"HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.BadRequest;
            }

            Log.Error($"Unhandled status code. HTTP-code: {httpCodeValue} - {httpCode}");

            return TsPiotResultStatus.UnhandledStatus;
        }

        /// <summary>
        /// Check base result for error status or success.
        /// </summary>
        /// <param name="result">Result to check.</param>
        /// <returns>Result status.</returns>
        private static TsPiotResultStatus CheckBaseResult(TsPiotCheckResultModel result) {
            // Branches are tried in order and the first match decides. Moving one above another
            // would change the status of any code that satisfies more than one helper.
            var httpCode = result.HttpCode;
            var httpCodeValue = (int)httpCode;
            var bodyCode = result.BodyCode;
            var exception = result.Exception;

            Log.Info($"Check response code. HTTP-code: {httpCodeValue} - {httpCode}, Body code: {bodyCode}");

            // As in the KKT variant, a transport exception takes precedence over every HTTP-code
            // test.
            if (exception is HttpRequestException requestException) {
                Log.Info("Online check failed with HTTP exception. " +
                         "Not connected to internet probably. Message: " + requestException.Message + ", " +
                         "Source: " + requestException.Source);

                return TsPiotResultStatus.NotConnected;
            }

            // The body code is part of the test here and in the transgran test below; the other
            // branches look only at the HTTP code.
            if (httpCode.IsSuccess(bodyCode)) {
                Log.Info($"Read codes check info was successful. HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.Success;
            }

            if (httpCode.IsEmergencyMode()) {
                Log.Error($"Emergency status was received. HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.EmergencyState;
            }

            if (httpCode.IsGatewayTimeout()) {
                // Gateway timeout as Pharmacy decision.
                Log.Error("Gateway timeout. " + $"HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.GatewayTimeout;
            }

            if (httpCode.IsConnectionTimeout()) {
                // Handle timeout.
                Log.Error("Connection timeout. " + $"HTTP-code: {httpCodeValue} - {httpCode}, Body code: {bodyCode}");
                return TsPiotResultStatus.ConnectionTimeout;
            }

            if (httpCode.IsTransgranError(bodyCode)) {
                Log.Error("Transgran service error. " + $"HTTP-code: {httpCodeValue} - {httpCode}, Body code: {bodyCode}");
                return TsPiotResultStatus.TransgranServiceError;
            }

            if (httpCode.IsServerError()) {
                Log.Error("Online codes check service is unavailable. " +
                          $"HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.ServerError;
            }

            if (httpCode.IsBadRequest()) {
                Log.Error("Can't read codes check info. Bad request. " +
                          $"HTTP-code: {httpCodeValue} - {httpCode}");
                return TsPiotResultStatus.BadRequest;
            }

            Log.Error($"Unhandled status code. HTTP-code: {httpCodeValue} - {httpCode}");

            return TsPiotResultStatus.UnhandledStatus;
        }

        /// <summary>
        /// Check code respond to another properties.
        /// </summary>
        /// <param name="result">Result to check.</param>
        /// <returns>Result status.</returns>
        private static TsPiotCheckStatus CheckCodeProperties(TsPiotCheckResultModel result) {
            // Offline results are settled first. Blocked gives CodeIsBlockedOffline, and
            // explicitly not blocked is allowed outright, skipping every online attribute below.
            if (result.IsCheckedOffline == true && result.IsBlocked == true) {
                Log.Warn($"Code is not allowed by is Blocked attribute. Code is checked offline. Code: {result.Cis}");
                return TsPiotCheckStatus.CodeIsBlockedOffline;
            }

            if (result.IsCheckedOffline == true && result.IsBlocked == false) {
                Log.Warn($"Code is allowed. Code is checked offline. Code: {result.Cis}");
                return TsPiotCheckStatus.IsAllowed;
            }

            // The online attributes are tested in a fixed order and the first failing one decides.
            // For example, a code that is both not found and sold reports CodeIsNotFound.
            if (result.Found == false) {
                Log.Warn($"Code is not allowed by not Found attribute. Code: {result.Cis}");
                return TsPiotCheckStatus.CodeIsNotFound;
            }
            
            // Always true for milk and medicine (Utilised)
            if (result.Utilised == false) {
                Log.Warn($"Code is not allowed by not Utilised attribute. Code: {result.Cis}");
                return TsPiotCheckStatus.CodeIsNotUtilised;
            }

            // Always true for milk and medicine
            if (result.Verified == false) {
                Log.Warn($"Code is not allowed by not Verified attribute. Code: {result.Cis}");
                return TsPiotCheckStatus.CodeIsNotVerified;
            }

            // Sold is tested as a plain bool. The other attributes are compared with true or
            // false, so a null value passes those tests wherever the property allows one.
            if (result.Sold) {
                Log.Warn($"Code is not allowed by Sold attribute. Code: {result.Cis}");
                return TsPiotCheckStatus.IsSold;
            }
            
            // Just for marked delivery notes (_is blocked by IC_)
            if (result.IsBlocked == true) {
                Log.Warn($"Code is not allowed by IsBlocked attribute. Code: {result.Cis}");
                return TsPiotCheckStatus.CodeIsBlocked;
            }

            // Always true for milk and medicine
            if (result.Realizable == false && result.GrayZone != true) {
                Log.Warn($"Code is not allowed by Realizable attribute. Code: {result.Cis}");
                return TsPiotCheckStatus.CodeIsNotRealizable;
            }

            // Reaching here means every attribute test passed. A Realizable of false is still
            // accepted when GrayZone is true.
            return TsPiotCheckStatus.IsAllowed;
        }

        /// <summary>
        /// Check code by expire date.
        /// </summary>
        /// <param name="code">Code to check.</param>
        /// <param name="currentDate">Current date time.</param>
        /// <returns>Result status.</returns>
        private static TsPiotCheckStatus CheckExpireDate(TsPiotCheckResultModel code, DateTime currentDate) {
            // A code without an expiry date is never rejected on date grounds.
            if (!code.ExpireDate.HasValue) {
                return TsPiotCheckStatus.IsAllowed;
            }

            // The comparison is strict against the UTC check time: a date equal to currentDate is
            // allowed, and one earlier by any amount is expired.
            if (code.ExpireDate.Value < currentDate) {
                Log.Warn("Code is not allowed by expire date. " +
                         $"Code: {code.Cis}, CodeExpireDate: {code.ExpireDate}, CurrentDate: {currentDate}");
                return TsPiotCheckStatus.IsExpired;
            }

            return TsPiotCheckStatus.IsAllowed;
        }

        /// <summary>
        /// Check code by Mrp.
        /// </summary>
        /// <param name="code">Code to check.</param>
        /// <param name="currentPrice">Price in kopeik to check.</param>
        /// <returns>Result status.</returns>
        private static TsPiotCheckStatus CheckMrp(TsPiotCheckResultModel code, int? currentPrice) {
            // If either the code's Mrp or the price is missing, the price check is skipped.
            if (!code.Mrp.HasValue || currentPrice == null) {
                return TsPiotCheckStatus.IsAllowed;
            }

            // Only an exact match passes. With Mrp 15000 kopecks, a price of 14999 gives
            // PriceIsLess and 15001 gives PriceIsGreater.
            if (currentPrice < code.Mrp) {
                Log.Warn("Code is not allowed by Mrp. Price is lower than Mrp. " +
                         $"Code: {code.Cis}, CodeMrp: {code.Mrp}, CurrentPrice: {currentPrice}");
                return TsPiotCheckStatus.PriceIsLess;
            }

            if (currentPrice > code.Mrp) {
                Log.Warn("Code is not allowed by Mrp. Price is higher than Mrp. " +
                         $"Code: {code.Cis}, CodeMrp: {code.Mrp}, CurrentPrice: {currentPrice}");
                return TsPiotCheckStatus.PriceIsGreater;
            }

            return TsPiotCheckStatus.IsAllowed;
        }

        /// <summary>
        /// Check code by it's term.
        /// </summary>
        /// <param name="code">Code to check.</param>
        /// <param name="currentDate">Current date time.</param>
        /// <param name="currentPrice">Price in kopeik to check for product.</param>
        /// <returns>Result status.</returns>
        private static TsPiotCheckStatus CheckCodeTerms(TsPiotCheckResultModel code, DateTime currentDate,
            int? currentPrice) {
            // Properties, then expiry, then price, and the first non-allowed status returns at
            // once. For example, an expired, overpriced code reports IsExpired and is never
            // price-checked.
            var resultProperties = CheckCodeProperties(code);
            if (resultProperties != TsPiotCheckStatus.IsAllowed) {
                return resultProperties;
            }

            var resultExpireDate = CheckExpireDate(code, currentDate);
            if (resultExpireDate != TsPiotCheckStatus.IsAllowed) {
                return resultExpireDate;
            }

            var resultMrp = CheckMrp(code, currentPrice);
            if (resultMrp != TsPiotCheckStatus.IsAllowed) {
                return resultMrp;
            }

            return TsPiotCheckStatus.IsAllowed;
        }

        /// <inheritdoc />
        public async Task<TsPiotCheckResultModel> CodeCheckAsync(ConnectionSettings connectionsSettings,
            string commodityMark, int? price = null) {
            // The UTC time is taken once and reused for the expiry test. The pre-built model gives
            // the catch blocks a result that carries this date if the adapter call never returns.
            var checkDate = DateTime.UtcNow;
            var checkResultModel = new TsPiotCheckResultModel() {
                CheckDateTime = checkDate
            };
            try {
                // The URI is built inside the try, so a malformed host ends as InternalException
                // instead of escaping to the caller.
                var uri = new UriBuilder(connectionsSettings.Host) {
                    Port = connectionsSettings.Port
                }.Uri;

                Log.Info("Trying to request codes check from TS PIoT. " +
                         $"Uri: {uri}, " +
                         "CommodityMark: " + commodityMark + ", " +
                         "Host: " + connectionsSettings.Host + ", " +
                         $"Port: {connectionsSettings.Port}");

                // The token bounds the adapter call by the configured TotalTimeout. If
                // cancellation surfaces as TaskCanceledException, the first catch reports
                // InternalTimeout.
                var tokenSource = new CancellationTokenSource();
                tokenSource.CancelAfter(serviceConfig.TotalTimeout);
                var token = tokenSource.Token;

                var model = new TsPiotCheckInputModel() {
                    CommodityMark = commodityMark
                };
                // The adapter's model replaces the local one, so from here CheckDateTime is
                // whatever that result carries.
                checkResultModel = await apiAdapter.CodeCheckAsync(uri, model, token);

                // CheckStatus is set only on the success path further down and keeps its default
                // on every early return.
                checkResultModel.ResultStatus = CheckBaseResult(checkResultModel);
                if (!checkResultModel.ResultStatus.IsSuccess()) {
                    return checkResultModel;
                }

                // A success with no code is turned into InternalError, because the term checks
                // need a code to judge.
                if (checkResultModel.Cis == null) {
                    Log.Error("Codes check result from TS PIoT is not contain code result");
                    checkResultModel.ResultStatus = TsPiotResultStatus.InternalError;
                    return checkResultModel;
                }

                // The price may be null, in which case the Mrp check is skipped.
                checkResultModel.CheckStatus = CheckCodeTerms(checkResultModel, checkDate, price);

                return checkResultModel;
            }
            catch (TaskCanceledException) {
                Log.Warn("Codes check from TS PIoT was cancelled by timeout");
                checkResultModel.ResultStatus = TsPiotResultStatus.InternalTimeout;

                return checkResultModel;
            }
            catch (Exception exception) {
                // Any other failure becomes InternalException, so nothing propagates to the
                // caller.
                Log.Error("Codes check from TS PIoT was failed with exception", exception);
                checkResultModel.ResultStatus = TsPiotResultStatus.InternalException;

                return checkResultModel;
            }
        }

        /// <inheritdoc />
        public async Task<TsPiotKktInfoResultModel> KktInfoAsync(ConnectionSettings connectionsSettings) {
            // No cancellation token is passed here, so how long this call may take is left to the
            // adapter.
            var kktInfoModel = new TsPiotKktInfoResultModel();
            try {
                var uri = new UriBuilder(connectionsSettings.Host) {
                    Port = connectionsSettings.Port
                }.Uri;

                Log.Info("Trying to get kkt info from TS PIoT. " +
                         $"Uri: {uri}, " +
                         "Host: " + connectionsSettings.Host + ", " +
                         $"Port: {connectionsSettings.Port}");

                var model = new TsPiotKktInfoInputModel();
                kktInfoModel = await apiAdapter.KktInfoAsync(uri, model);

                // KKT info gets only the base status; no attribute, date or price checks apply.
                kktInfoModel.ResultStatus = CheckBaseResult(kktInfoModel);

                return kktInfoModel;
            }
            catch (Exception exception) {
                Log.Error("Get kkt info from TS PIoT was failed with exception", exception);
                // If the adapter call threw, this is still the empty instance created above, now
                // marked InternalException.
                kktInfoModel.ResultStatus = TsPiotResultStatus.InternalException;

                return kktInfoModel;
            }
        }
    }
}
