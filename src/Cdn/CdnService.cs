/*
 * Keeps a latency-ordered list of CDN hosts for callers to pick from, and checks tokens against
 * the same host-list endpoint. Start launches a load that fetches the host list with the first
 * active token, health-checks each host in turn and swaps the measured set into CdnList; a timer
 * repeats a forced reload every RefreshPeriod. GetCurrentUri waits for a running load and returns
 * the fastest host still marked available. Callers report failures through SetMarkAsUnstable,
 * ResetMarkAsUnstable and MarkAsUnavailable, and once every host is unavailable a new load starts.
 * Host-list requests are cached per token in getCdnListTasks, shared by loading and ValidateToken,
 * and Stop cancels in-flight work and clears that cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    public class CdnService : ICdnService, IDisposable
    {
        /// <summary>
        /// The three locks are static, so every CdnService instance shares them:
        /// InitializationTaskLock guards initializationTask, RefreshTaskLock guards
        /// refreshCdnListTask, and CdnListLock guards reads and swaps of CdnList.
        /// </summary>
        private static readonly object InitializationTaskLock = new object();
        private static readonly object RefreshTaskLock = new object();
        private static readonly object CdnListLock = new object();
        /// <summary>
        /// Orders by latency, then by address, so hosts with the same latency each keep their entry
        /// in CdnList.
        /// </summary>
        private static readonly UriInfoComparer UriInfoComparer = new UriInfoComparer();

        private const char PortDelimiter = ':';
        /// <summary>
        /// A token configured as "-" is dropped from the active set and reported as Ignored by
        /// ValidateToken.
        /// </summary>
        private const string IgnoredToken = "-";
        /// <summary>
        /// Number of unstable reports after which a host is marked unavailable: the third
        /// SetMarkAsUnstable call on an available host does it.
        /// </summary>
        private const int MaxUnstableCount = 3;
        /// <summary>
        /// Static and reassigned by each constructor, so all instances log through the last one
        /// resolved.
        /// </summary>
        private static ILog Log;

        /// <summary>
        /// Holds the timer's forced reload; RefreshTimerCallback starts a new one only after this
        /// one has completed.
        /// </summary>
        private Task<bool> refreshCdnListTask;
        private Task initializationTask;
        private Uri cdnListRefreshUri;
        /// <summary>
        /// StopInternal cancels, disposes and nulls this source, and StartInternal creates a new
        /// one; requests, delays and re-enables are tied to its token.
        /// </summary>
        private CancellationTokenSource InnerTokenSource = new CancellationTokenSource();
        private readonly CdnServiceConfig serviceConfig;
        private readonly Dictionary<Guid, string> activeGisMtTokens;
        private readonly IHttpClientService httpClientService;
        /// <summary>
        /// Sorted by UriInfoComparer, so the first available entry is the lowest-latency host; its
        /// contents are replaced as a whole under CdnListLock after each successful load.
        /// </summary>
        private readonly SortedSet<CdnUriInfo> CdnList = new SortedSet<CdnUriInfo>(UriInfoComparer);
        /// <summary>
        /// One host-list request per token, shared by RefreshCdnListAsync and ValidateToken. A
        /// completed task stays cached and is reused unless it faulted or was canceled, a call
        /// forces a new request, a failed refresh removes it, or StopInternal clears the cache.
        /// </summary>
        private readonly ConcurrentDictionary<string, Task<OnlineCheckCdnListResponse>> getCdnListTasks = new ConcurrentDictionary<string, Task<OnlineCheckCdnListResponse>>();
        private Timer refreshTimer;
        private bool isServiceStarted;

        public CdnService()
        {
            // Dependencies come from the static ServiceProvider, so it must be set up before
            // construction.
            Log = ServiceProvider.GetService<ILog>();
            var configService = ServiceProvider.GetService<IConfigService>();
            httpClientService = ServiceProvider.GetService<IHttpClientService>();

            serviceConfig = configService.CdnServiceConfig;
            // Tokens configured as "-" are left out, so RefreshCdnListAsync never picks an ignored
            // token.
            activeGisMtTokens = configService.GisMtTokens
                .Where(c => c.Value != IgnoredToken)
                .ToDictionary(c => c.Key, c => c.Value);

            // The host-list endpoint is the configured host with the configured port in place of
            // any port it carries; StartInternal rebuilds it the same way.
            var cdnListRefreshUriBuilder = new UriBuilder(serviceConfig.Host) { Port = serviceConfig.Port };
            cdnListRefreshUri = cdnListRefreshUriBuilder.Uri;
        }

        private static string MaskToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return token;
            }

            // Keeps only the first four characters for logs: "abcdefgh" becomes "abcd***", and
            // "abc" becomes "***".
            return token.Length <= 4 ? new string('*', token.Length) : token.Substring(0, 4) + "***";
        }

        private async Task StartInternal()
        {
            // After StopInternal nulls the source, a restart needs a fresh one, since the old one
            // is cancelled and disposed.
            if (InnerTokenSource == null)
            {
                InnerTokenSource = new CancellationTokenSource();
            }

            var cdnListRefreshUriBuilder = new UriBuilder(serviceConfig.Host) { Port = serviceConfig.Port };
            cdnListRefreshUri = cdnListRefreshUriBuilder.Uri;

            // Periodic forced refresh. The first tick comes after one full RefreshPeriod; the loop
            // below does the initial load. A reload replaces the timer of the previous start.
            refreshTimer?.Dispose();
            refreshTimer = new Timer(RefreshTimerCallback, 0, serviceConfig.RefreshPeriod, serviceConfig.RefreshPeriod);

            // Retries the load every InfoListRetryPeriod until RefreshCdnListAsync returns true.
            // Cancelling the inner token ends the loop at the check below, or makes the delay
            // throw, which leaves the task cancelled.
            while (true)
            {
                if (InnerTokenSource.IsCancellationRequested)
                {
                    return;
                }

                if (await RefreshCdnListAsync())
                {
                    break;
                }

                await Task.Delay(serviceConfig.InfoListRetryPeriod, InnerTokenSource.Token);
            }
        }

        /// <summary>
        /// Shared by Stop and Dispose. The timer goes first so no tick starts a reload during
        /// teardown; cancelling the token then stops requests, retry delays and pending re-enables.
        /// </summary>
        private void StopInternal()
        {
            refreshTimer?.Dispose();

            try
            {
                InnerTokenSource.Cancel();
                InnerTokenSource.Dispose();
                InnerTokenSource = null;
            }
            catch (Exception e)
            {
                Log.Error("Error occurred while disposing CdnService.", e);
            }

            // The tasks are dropped, not disposed: a load or refresh may still be running here, and
            // a running task can't be disposed.
            lock (InitializationTaskLock)
            {
                initializationTask = null;
            }

            lock (RefreshTaskLock)
            {
                refreshCdnListTask = null;
            }

            // Clearing the cache makes the next refresh or validation send a new request instead
            // of reusing a response from before the stop.
            getCdnListTasks.Clear();
        }

        /// <summary>
        /// Timer callback; the state argument is not read. Under the lock ticks never overlap: a
        /// tick that finds the previous forced reload still running does nothing, and a finished
        /// one is disposed before it is replaced.
        /// </summary>
        private void RefreshTimerCallback(object state)
        {
            try
            {
                lock (RefreshTaskLock)
                {
                    if (refreshCdnListTask != null && refreshCdnListTask.IsCompleted)
                    {
                        refreshCdnListTask.Dispose();
                        refreshCdnListTask = null;
                    }

                    if (refreshCdnListTask == null)
                    {
                        refreshCdnListTask = RefreshCdnListAsync(forceUpdate: true);
                    }
                }
            }
            catch (Exception e)
            {
                // Logged here, since nothing awaits the timer callback.
                Log.Error("Error occurred while refreshing cdn list", e);
            }
        }

        /// <summary>
        /// Sends the host-list request with the given token to cdnListRefreshUri, using
        /// InfoListMethod as the request path.
        /// </summary>
        private async Task<OnlineCheckCdnListResponse> GetCdnListAsync(string gisMtToken, CancellationToken cancellationToken = default)
        {
            var request = new OnlineCheckBaseRequest(gisMtToken)
            {
                RequestPath = serviceConfig.InfoListMethod
            };

            return await httpClientService.GetWithResultAsync<OnlineCheckCdnListResponse>(cdnListRefreshUri, request, cancellationToken);
        }

        /// <summary>
        /// Returns false when the list could not be loaded or the load was cancelled part-way,
        /// leaving CdnList untouched; StartInternal retries on false. A non-forced call reuses a
        /// cached completed response, so after all hosts go unavailable the same hosts are
        /// re-measured, while the timer's forced calls fetch a new list.
        /// </summary>
        private async Task<bool> RefreshCdnListAsync(bool forceUpdate  = false)
        {
            // Only the first active token is used to load the list.
            var gisMtToken = activeGisMtTokens.First().Value;
            
            try
            {
                // A new request replaces the cached one when none is cached, it faulted or was
                // cancelled, or the call is forced.
                if (!getCdnListTasks.TryGetValue(gisMtToken, out var getCdnListTask) || getCdnListTask.IsFaulted || getCdnListTask.IsCanceled || forceUpdate)
                {
                    getCdnListTasks.TryRemove(gisMtToken, out _);
                    getCdnListTask = GetCdnListAsync(gisMtToken, InnerTokenSource.Token);
                    getCdnListTasks.TryAdd(gisMtToken, getCdnListTask);
                }

                var response = await getCdnListTask;
                // Null or empty hosts, a non-OK code or a client exception each count as failure:
                // the cached task is removed so the next call requests again, and the current
                // CdnList stays in use.
                if ((response.Hosts == null) || (!response.Hosts.Any()) || (response.HttpCode != HttpStatusCode.OK) || (response.Exception != null))
                {
                    Log.Info("Cdn list refresh failed - using old list. " + 
                             $"Uri: {cdnListRefreshUri}, HTTP code: {(int)response.HttpCode} - {response.HttpCode}, " + 
                             "HttpClientException: " + response.Exception?.Message);
                    getCdnListTasks.TryRemove(gisMtToken, out _);
                    getCdnListTask.Dispose();
                    return false;
                }

                // Measurements go to a temporary list, so readers keep seeing the previous set
                // until every host has been checked.
                var tmpCdnList = new List<CdnUriInfo>();

                foreach (var hostInfo in response.Hosts)
                {
                    // Stopping mid-measurement drops the partial results and returns before
                    // CdnList is touched.
                    if (InnerTokenSource.IsCancellationRequested)
                    {
                        return false;
                    }

                    var healthCheckUriBuilder = new UriBuilder(hostInfo.Host);
                    // A host given with an explicit port keeps it; one without a port gets the
                    // configured one.
                    if (!healthCheckUriBuilder.Uri.Authority.Contains(PortDelimiter))
                    {
                        healthCheckUriBuilder.Port = serviceConfig.Port;
                    }

                    // Hosts are checked one after another, so a load takes roughly the sum of
                    // their response times.
                    var latency = await GetHostLatencyTimeAsync(healthCheckUriBuilder.Uri, gisMtToken);

                    tmpCdnList.Add(new CdnUriInfo(healthCheckUriBuilder.Uri, latency));
                }

                // Swapping under the lock means readers see either the old set or the full new
                // one. The new entries start available with an unstable count of zero, so marks on
                // the old entries are dropped.
                lock (CdnListLock)
                {
                    CdnList.Clear();
                    foreach (var tmpUriInfo in tmpCdnList)
                    {
                        CdnList.Add(tmpUriInfo);
                    }
                }
            }
            catch (TaskCanceledException)
            {
                Log.Warn($"RefreshCdnListAsync was canceled by internal cancellation token. ForceUpdate: {forceUpdate}");
            }
            catch (Exception e)
            {
                Log.Error("RefreshCdnListAsync was failed with exception.", e);
            }

            return true;
        }

        /// <summary>
        /// Times one health-check request with a stopwatch and returns the elapsed milliseconds
        /// when the answer is OK.
        /// </summary>
        private async Task<long> GetHostLatencyTimeAsync(Uri hostUri, string gisMtToken)
        {
            var healthCheckRequest = new OnlineCheckBaseRequest(gisMtToken)
            {
                RequestPath = serviceConfig.HealthCheckMethod
            };

            var healthCheckSw = Stopwatch.StartNew();
            var healthCheckRes = await httpClientService.GetWithResultAsync<OnlineCheckCdnHealthResponse>(hostUri, healthCheckRequest, InnerTokenSource.Token);
            healthCheckSw.Stop();

            Log.Info($"Cdn host health check response. Uri: {hostUri}, StatusCode: {healthCheckRes.HttpCode}, Latency: {healthCheckSw.ElapsedMilliseconds}");

            if (healthCheckRes.HttpCode == HttpStatusCode.OK)
            {
                return healthCheckSw.ElapsedMilliseconds;
            }

            // A host whose check is not OK gets long.MaxValue. It sorts after every measured host
            // but stays in the list, and can still be returned once every faster host is
            // unavailable.
            return long.MaxValue;
        }

        /// <summary>
        /// Returns false when the host was already unavailable, so repeated reports schedule no
        /// extra re-enable delays.
        /// </summary>
        private bool MarkAsUnavailable(CdnUriInfo uriInfo)
        {
            if (uriInfo == null)
            {
                throw new ArgumentNullException(nameof(uriInfo));
            }

            if (!uriInfo.IsAvailable)
            {
                return false;
            }

            uriInfo.IsAvailable = false;
            // Resetting the count means a host that comes back starts with no unstable reports.
            uriInfo.ResetUnstableCount();

            var allCdnUnavailable = false;
            lock (CdnListLock)
            {
                // Checked over the whole set under the lock; with a single listed host, marking it
                // makes this true.
                if (CdnList.All(c => !c.IsAvailable))
                {
                    allCdnUnavailable = true;
                }
            }

            try
            {
                if (allCdnUnavailable)
                {
                    lock (InitializationTaskLock)
                    {
                        // Starts a new load unless one is already running. A finished load is
                        // disposed and replaced inside the lock, so concurrent reports for the
                        // last hosts start at most one load.
                        if (initializationTask != null && initializationTask.IsCompleted)
                        {
                            initializationTask.Dispose();
                            initializationTask = null;
                        }

                        if (initializationTask == null)
                        {
                            initializationTask = StartInternal();
                        }
                    }
                }
                else
                {
                    // Otherwise the host comes back after UnavailabilityPeriod: with a 30 s
                    // period, GetCurrentUri can offer it again 30 s later. The continuation is
                    // tied to the inner token, so a stop cancels pending re-enables.
                    Task.Delay(serviceConfig.UnavailabilityPeriod, InnerTokenSource.Token).ContinueWith(_ => uriInfo.IsAvailable = true,
                        InnerTokenSource.Token);
                }
            }
            catch (TaskCanceledException)
            {
                Log.Warn("MarkAsUnavailable. Task was canceled");
            }
            catch (Exception e)
            {
                Log.Error("MarkAsUnavailable failed with exception", e);
            }

            return true;
        }

        /// <summary>
        /// Blocks while a load started by Start or MarkAsUnavailable is running. It then returns
        /// the first available entry in latency order, or null when none is available or the list
        /// is empty. If either token is cancelled the wait ends early and the current list is used.
        /// </summary>
        public Uri GetCurrentUri(CancellationToken externalCancellationToken = default)
        {
            // After Stop only the caller's token applies.
            var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(InnerTokenSource?.Token ?? CancellationToken.None, externalCancellationToken);
            
            lock (InitializationTaskLock)
            {
                if (initializationTask != null && !initializationTask.IsCompleted)
                {
                    try
                    {
                        initializationTask.Wait(linkedTokenSource.Token);
                    }
                    catch (TaskCanceledException)
                    {
                        if (externalCancellationToken.IsCancellationRequested)
                        {
                            Log.Warn("GetCurrentUri. Task was cancelled by external cancellation token");
                        }
                        else if (InnerTokenSource.IsCancellationRequested)
                        {
                            Log.Warn("GetCurrentUri. Task was cancelled by internal cancellation token");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Warn("GetCurrentUri. Error occurred while waiting refreshCdnTask: " + e.Message);
                    }
                }
            }

            linkedTokenSource.Dispose();
            lock (CdnListLock)
            {
                return CdnList.FirstOrDefault(c => c.IsAvailable);
            }
        }

        /// <summary>
        /// Finds the entry by Uri equality, so a Uri built from the same address matches the
        /// CdnUriInfo in the list. Returns false for an unknown address.
        /// </summary>
        public bool MarkAsUnavailable(Uri uri)
        {
            CdnUriInfo uriInfo = null;
            lock (CdnListLock)
            {
                uriInfo = CdnList.FirstOrDefault(c => c == uri);
            }

            if (uriInfo == null)
            {
                Log.Warn("Can't set uri as unavailable. Uri was not found: " + uri.AbsoluteUri);
                return false;
            }

            return MarkAsUnavailable(uriInfo);
        }

        /// <summary>
        /// Counts a soft failure for an available host. Three calls without a reset in between
        /// reach MaxUnstableCount and mark the host unavailable, which also sets the count back to
        /// 0. Returns false when the address is unknown or already unavailable.
        /// </summary>
        public bool SetMarkAsUnstable(Uri uri)
        {
            CdnUriInfo uriInfo = null;
            lock (CdnListLock)
            {
                uriInfo = CdnList.FirstOrDefault(c => c == uri);
            }

            if (uriInfo == null)
            {
                Log.Warn("Can't set uri as unstable. Uri was not found: " + uri.AbsoluteUri);
                return false;
            }

            if (!uriInfo.IsAvailable)
            {
                Log.Warn("No need to set uri as unstable. Uri already is unavailable: " + uri.AbsoluteUri);
                return false;
            }

            uriInfo.IncrementUnstableCount();
            Log.Warn($"Set uri as unstable. Uri: {uri.AbsoluteUri}, UnstableCount: {uriInfo.UnstableCount}");

            if (uriInfo.UnstableCount >= MaxUnstableCount)
            {
                Log.Warn($"Uri unstable count is over than max unstable count: {MaxUnstableCount}. Set uri as unavailable");
                MarkAsUnavailable(uriInfo);
            }

            return true;
        }

        /// <summary>
        /// Sets the count to zero, so a host is marked unavailable only after MaxUnstableCount
        /// reports with no reset between them.
        /// </summary>
        public bool ResetMarkAsUnstable(Uri uri)
        {
            CdnUriInfo uriInfo = null;
            lock (CdnListLock)
            {
                uriInfo = CdnList.FirstOrDefault(c => c == uri);
            }

            if (uriInfo == null)
            {
                Log.Warn("Can't reset unstable mark. Uri was not found: " + uri.AbsoluteUri);
                return false;
            }

            if (uriInfo.UnstableCount != 0)
            {
                Log.Info(
                    $"Reset unstable mark where count is over zero: {uriInfo.UnstableCount}. " +
                    "Uri: " + uri.AbsoluteUri + ", New UnstableCount: 0");
            }

            uriInfo.ResetUnstableCount();
            return true;
        }

        /// <summary>
        /// Checks a token by requesting the host list with it and maps the outcome to a status.
        /// Null or empty gives NotConfigured and "-" gives Ignored; an HttpRequestException gives
        /// NotConnected; the three HTTP-code checks follow. Any code none of them matches counts as
        /// Success, other exceptions give ConfigurationError and cancellation gives Canceled.
        /// </summary>
        public async Task<TokenValidationResult> ValidateToken(string gisMtToken, bool forceUpdate = false, CancellationToken externalCancellationToken = default)
        {
            if (string.IsNullOrEmpty(gisMtToken))
            {
                Log.Error("GisMT token validation: Token is not configured. Token: " + MaskToken(gisMtToken));
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.NotConfigured);
            }

            if (gisMtToken == IgnoredToken)
            {
                Log.Error("GisMT token validation: Token configured as ignored. Token: " + MaskToken(gisMtToken));
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.Ignored);
            }

            try
            {
                // After Stop the inner source is null and only the caller's token applies;
                // otherwise either token cancels the request.
                var cancellationToken = externalCancellationToken;
                if (InnerTokenSource?.Token != null)
                {
                    cancellationToken = CancellationTokenSource
                        .CreateLinkedTokenSource(InnerTokenSource.Token, externalCancellationToken).Token;
                }

                // The request shares the cache used by RefreshCdnListAsync, so validating the
                // first active token can reuse a response a load already fetched, and the other
                // way round.
                if (!getCdnListTasks.TryGetValue(gisMtToken, out var getCdnListTask))
                {
                    getCdnListTask = GetCdnListAsync(gisMtToken, cancellationToken);
                    getCdnListTasks.TryAdd(gisMtToken, getCdnListTask);
                }

                // A forced check always sends a new request, replacing any cached one for this
                // token; a request made just above is not sent twice. The replaced request is
                // dropped, not disposed, as in StopInternal: it may still be running.
                else if ((getCdnListTask.IsCanceled || getCdnListTask.IsFaulted) || forceUpdate)
                {
                    getCdnListTasks.TryRemove(gisMtToken, out _);
                    getCdnListTask = GetCdnListAsync(gisMtToken, cancellationToken);
                    getCdnListTasks.TryAdd(gisMtToken, getCdnListTask);
                }

                var response = await getCdnListTask;

                if (response.Exception is HttpRequestException exception)
                {
                    Log.Error("GisMT token validation: NotConnected - HTTP exception. Token: " + MaskToken(gisMtToken) + ",Message: " + exception.Message);
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.NotConnected);
                }

                // Rethrowing sends other client exceptions to the catch blocks below: a
                // TaskCanceledException gives Canceled, anything else gives ConfigurationError.
                if (response.Exception != null)
                {
                    throw response.Exception;
                }

                var reqcode = response.HttpCode;
                if (reqcode.IsUnauthorized())
                {
                    Log.Error("GisMT token validation: Unauthorized - invalid token. Token: " + MaskToken(gisMtToken));
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.Unauthorized);
                }

                if (reqcode.IsRequestError())
                {
                    Log.Error("GisMT token validation: Internal error - bad request. Token: " + MaskToken(gisMtToken));
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.RequestError);
                }

                if (reqcode.IsServiceUnavailable())
                {
                    Log.Error("GisMT token validation failed: GisMT service was unavailable. Token: " + MaskToken(gisMtToken));
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.ServiceUnavailable);
                }
            }
            catch (TaskCanceledException)
            {
                if (externalCancellationToken.IsCancellationRequested)
                {
                    Log.Error("GisMT token validation canceled by external cancellation token. Token: " + MaskToken(gisMtToken));
                }
                else if (InnerTokenSource != null && InnerTokenSource.IsCancellationRequested)
                {
                    Log.Error("GisMT token validation canceled by internal cancellation token. Token: " + MaskToken(gisMtToken));
                }
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.Canceled);
            }
            catch (Exception e)
            {
                Log.Error("GisMT token validation: Configuration error. Token: " + MaskToken(gisMtToken), e);
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.ConfigurationError);
            }

            Log.Info("GisMT token validation: Success. Token: " + MaskToken(gisMtToken));
            return new TokenValidationResult(gisMtToken, TokenValidationStatus.Success);
        }

        /// <summary>
        /// Only the first call after construction or Stop starts a load. It does not wait for it;
        /// callers get the result through GetCurrentUri.
        /// </summary>
        public void Start()
        {
            if (isServiceStarted)
            {
                return;
            }

            lock (InitializationTaskLock)
            {
                initializationTask = StartInternal();
            }

            isServiceStarted = true;
        }

        /// <summary>
        /// Does nothing unless started; afterwards Start can run again, and StartInternal builds a
        /// new token source.
        /// </summary>
        public void Stop()
        {
            if (!isServiceStarted)
            {
                return;
            }

            StopInternal();
            isServiceStarted = false;
        }

        /// <summary>
        /// Tears down even when the service was never started or is already stopped.
        /// </summary>
        public void Dispose()
        {
            StopInternal();
        }

        /// <summary>
        /// Reports only the started flag; a started service may still have no hosts loaded.
        /// </summary>
        public bool IsWorking()
        {
            return isServiceStarted;
        }
    }
}
