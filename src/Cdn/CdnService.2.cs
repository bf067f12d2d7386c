/*
 * Keeps a ranked set of CDN hosts for the REST API and hands out the first available one. Start
 * launches an initialization that fetches the host list with the first active GIS MT token,
 * health-checks each host to time it, and rebuilds the sorted set; a timer repeats that refresh
 * every RefreshPeriod. Callers report failures through MarkAsUnavailable and SetMarkAsUnstable: an
 * unavailable host comes back after UnavailabilityPeriod, and when no host is left available,
 * initialization runs again. ValidateToken shares the per-token cache of list requests with the
 * refresh path. Stop cancels the shared token source and drops the cached tasks.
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
using IS = Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers.HttpStatusCodeExtensions;
using OC = Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.OnlineCheckHttpCodeExtensions;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    /// <summary>
    /// Сервис Cdn хостов.
    /// Предоставляет список доступных публичных указателей для взаимодействия с REST API
    /// </summary>
    public class CdnService : ICdnService, IDisposable
    {
        /// <summary>
        /// Инициализирующая задача для проверки, что список непустой.
        /// </summary>
        private static readonly object InitializationTaskLock = new object();
        /// <summary>
        /// The running StartInternal task. Start sets it, MarkAsUnavailable replaces it once every
        /// host is unavailable, StopInternal clears it, and GetCurrentUri waits on it while it is
        /// unfinished. Its lock is static, so every instance of the class shares that lock.
        /// </summary>
        private Task initializationTask;

        /// <summary>
        /// Задача обновления списка Cdn удаленного хоста.
        /// Можно использовать для оповещающей блокировки
        /// </summary>
        private static readonly object RefreshTaskLock = new object();
        /// <summary>
        /// The refresh started by the timer. While it is non-null and unfinished, later timer ticks
        /// start nothing, so timer refreshes never overlap.
        /// </summary>
        private Task<bool> refreshCdnListTask;

        /// <summary>
        /// Токен отмены для работы updateCdn задачи
        /// </summary>
        private CancellationTokenSource InnerTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Блокировка при изменении списка Cdn
        /// </summary>
        private static readonly object CdnListLock = new object();

        /// <summary>
        /// The set keeps one entry for each group of entries that this comparer ranks equal. Its
        /// order decides which host GetCurrentUri returns first.
        /// </summary>
        private static readonly UriInfoComparer UriInfoComparer = new UriInfoComparer();

        /// <summary>
        /// Локальное хранилище Cdn адресов
        /// </summary>
        private readonly SortedSet<CdnUriInfo> CdnList = new SortedSet<CdnUriInfo>(UriInfoComparer);

        /// <summary>
        /// Кэш для результатов запросов <see cref="CdnHost"/> текущего токена
        /// </summary>
        private readonly ConcurrentDictionary<string, Task<OnlineCheckCdnListResponse>> getCdnListTasks =
            new ConcurrentDictionary<string, Task<OnlineCheckCdnListResponse>>();

        /// <summary>
        /// Адрес, по которому можно получить актуальный список CDN адресов
        /// </summary>
        private Uri cdnListRefreshUri;

        private readonly IHttpClientService httpClientService;

        private readonly CdnServiceConfig serviceConfig;
        /// <summary>
        /// Maps keys to tokens, with every token equal to IgnoredToken removed. RefreshCdnListAsync
        /// fetches the list with the token of the first entry. StartInternal rebuilds the map on
        /// each start.
        /// </summary>
        private Dictionary<Guid, string> activeGisMtTokens;

        private Timer refreshTimer;
        /// <summary>
        /// Read and written without a lock. Dispose stops the work but leaves this flag unchanged,
        /// so IsWorking still returns true after Dispose.
        /// </summary>
        private bool isServiceStarted;

        /// <summary>
        /// A host whose Uri.Authority has no ':' gets the configured port. Authority omits a port
        /// that is the default for its scheme, so an explicit default port is replaced as well.
        /// </summary>
        private const char PortDelimiter = ':';
        private const string IgnoredToken = "-";
        private const int MaxUnstableCount = 3;
        /// <summary>
        /// Static, so each new instance overwrites the logger that all instances use.
        /// </summary>
        private static ILog Log;

        public CdnService()
        {
            // The dependencies come from the static ServiceProvider, so the service must be
            // registered there before construction.
            Log = ServiceProvider.GetService<ILog>();
            var config = ServiceProvider.GetService<IConfigService>();
            httpClientService = ServiceProvider.GetService<IHttpClientService>();
            serviceConfig = config.CdnServiceConfig;
            activeGisMtTokens =
                config.GisMtTokens.Where(c => c.Value != IgnoredToken)
                    .ToDictionary(c => c.Key, c => c.Value);

            // The list endpoint is the configured host with the configured port forced onto it,
            // whatever port Host itself carries.
            var uriBuilder = new UriBuilder(serviceConfig.Host)
                             {
                                 Port = serviceConfig.Port
                             };
            cdnListRefreshUri = uriBuilder.Uri;
        }

        /// <summary>
        /// Получить актуальный адрес CDN-хоста
        /// </summary>
        /// <param name="externalCancellationToken">токен отмены внешней задачи</param>
        public Uri GetCurrentUri(CancellationToken externalCancellationToken = default(CancellationToken))
        {
            // Linked so the wait ends either when the service stops or when the caller cancels.
            // After Stop only the caller's token applies.
            var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(InnerTokenSource?.Token ?? CancellationToken.None, externalCancellationToken);
            // The lock is held while waiting, so Start and MarkAsUnavailable block on
            // InitializationTaskLock until the wait ends.
            lock (InitializationTaskLock)
            {
                // Waits only for an initialization that is still unfinished. If none is running,
                // the current list is read at once, and it may be empty.
                if (initializationTask != null && !initializationTask.IsCompleted)
                {
                    try
                    {
                        initializationTask.Wait(cancellationTokenSource.Token);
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
                    catch (Exception ex)
                    {
                        Log.Warn($"GetCurrentUri. Error occurred while waiting refreshCdnTask: {ex.Message}");
                    }
                }
            }

            cancellationTokenSource.Dispose();
            lock (CdnListLock)
            {
                // Returns the first available host in the comparer's order, or null when the set
                // is empty or every host is unavailable.
                return CdnList.FirstOrDefault(c => c.IsAvailable);
            }
        }

        /// <summary>
        /// Выставить статус доступности уже полученного хоста
        /// </summary>
        public bool MarkAsUnavailable(Uri uri)
        {
            CdnUriInfo uriInfo;
            lock (CdnListLock)
            {
                // Only the lookup runs under the lock. The entry found is changed afterwards
                // outside it.
                uriInfo = CdnList.FirstOrDefault(c => c == uri);
            }

            if (uriInfo == null)
            {
                Log.Warn($"Can't set uri as unavailable. Uri was not found: {uri.AbsoluteUri}");
                return false;
            }

            // The private overload returns false if the host was already unavailable. It may also
            // restart initialization when this was the last available host.
            return MarkAsUnavailable(uriInfo);
        }

        /// <summary>
        /// Выставить статус нестабильности уже полученного хоста
        /// </summary>
        public bool SetMarkAsUnstable(Uri uri)
        {
            CdnUriInfo uriInfo;
            lock (CdnListLock)
            {
                uriInfo = CdnList.FirstOrDefault(c => c == uri);
            }

            if (uriInfo == null)
            {
                Log.Warn($"Can't set uri as unstable. Uri was not found: {uri.AbsoluteUri}");
                return false;
            }

            if (!uriInfo.IsAvailable)
            {
                Log.Warn($"No need to set uri as unstable. Uri already is unavailable: {uri.AbsoluteUri}");
                return false;
            }

            // With MaxUnstableCount 3, the first two calls only raise the count to 1 and 2. The
            // third call marks the host unavailable, and that resets the count to 0. The call
            // still returns true.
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
        /// Удалить метку нестабильности для ранее полученного хоста
        /// </summary>
        public bool ResetMarkAsUnstable(Uri uri)
        {
            CdnUriInfo uriInfo;
            lock (CdnListLock)
            {
                uriInfo = CdnList.FirstOrDefault(c => c == uri);
            }

            if (uriInfo == null)
            {
                Log.Warn($"Can't reset unstable mark. Uri was not found: {uri.AbsoluteUri}");
                return false;
            }

            if (uriInfo.UnstableCount != 0)
            {
                Log.Info($"Reset unstable mark where count is over zero: {uriInfo.UnstableCount}. " +
                         $"Uri: {uri.AbsoluteUri}, New UnstableCount: 0");
            }

            // The count is reset even on a host that is already unavailable. The method returns
            // true whenever the uri is found.
            uriInfo.ResetUnstableCount();
            return true;
        }

        /// <summary>
        /// Проверить валидность токена
        /// <para>Находим сервис активный в данный момент,
        /// проверяем токен этого сервиса и выполняем проверку активного сервиса</para>
        /// </summary>
        /// <param name="gisMtToken">проверяемый токен</param>
        /// <param name="forceUpdate">признак принудительного обновления списка</param>
        /// <param name="externalCancellationToken">токен отмены внешней задачи</param>
        public async Task<TokenValidationResult> ValidateToken(string gisMtToken
                                                               , bool forceUpdate = false
                                                               , CancellationToken externalCancellationToken =
                                                                     default(CancellationToken))
        {
            // Null, empty and ignored tokens are answered without any request being made.
            if (string.IsNullOrEmpty(gisMtToken))
            {
                Log.Error($"GisMT token validation: Token is not configured. Token: {gisMtToken}");
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.NotConfigured);
            }

            if (gisMtToken == IgnoredToken)
            {
                Log.Error($"GisMT token validation: Token configured as ignored. Token: {gisMtToken}");
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.Ignored);
            }

            try
            {
                var token = externalCancellationToken;
                // The ?. makes this null only after Stop has cleared the source. In that case only
                // the caller's token applies.
                if (InnerTokenSource?.Token != null)
                {
                    token = CancellationTokenSource
                        .CreateLinkedTokenSource(InnerTokenSource.Token, externalCancellationToken).Token;
                }

                /*
                * Если задача не найдена в кэше, запрашиваем список хостов и сохраняем задачу в кэш
                */
                if (!getCdnListTasks.TryGetValue(gisMtToken, out var getCdnListTask))
                {
                    // The cache is keyed by the token string and shared with RefreshCdnListAsync,
                    // so validating the first active token can reuse a refresh request and the
                    // reverse. The check and the add are not atomic. Two concurrent callers may
                    // each start a request; TryAdd keeps the first, and the second caller awaits
                    // its own.
                    getCdnListTask = GetCdnListAsync(gisMtToken, token);
                    getCdnListTasks.TryAdd(gisMtToken, getCdnListTask);
                }

                // A canceled or faulted task would otherwise be returned from the cache on every
                // call. forceUpdate also replaces a task that succeeded. The replaced task is
                // dropped, not disposed: it may still be running.
                if (getCdnListTask.IsCanceled || getCdnListTask.IsFaulted || forceUpdate)
                {
                    getCdnListTasks.TryRemove(gisMtToken, out _);

                    getCdnListTask = GetCdnListAsync(gisMtToken, token);
                    getCdnListTasks.TryAdd(gisMtToken, getCdnListTask);
                }

                /*
                 * Обработка ошибок инициализации
                 */
                var response = await getCdnListTask;
                // The HTTP service reports transport failures inside the response rather than
                // throwing them, and this kind is read as no connection.
                if (response.Exception is HttpRequestException httpException)
                {
                    Log.Error($"GisMT token validation: NotConnected - HTTP exception. Token: {gisMtToken},Message: {httpException.Message}");
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.NotConnected);
                }

                if (response.Exception != null)
                {
                    // Rethrown so that the catch blocks below classify it. A TaskCanceledException
                    // goes to Canceled, and anything else goes to ConfigurationError.
                    throw response.Exception;
                }

                // The three checks run in order. Any code that none of them matches falls through
                // to Success.
                var http = response.HttpCode;
                if (IS.IsUnauthorized(http))
                {
                    Log.Error($"GisMT token validation: Unauthorized - invalid token. Token: {gisMtToken}");
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.Unauthorized);
                }

                if (IS.IsRequestError(http))
                {
                    Log.Error($"GisMT token validation: Internal error - bad request. Token: {gisMtToken}");
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.RequestError);
                }

                if (OC.IsServiceUnavailable(http))
                {
                    Log.Error($"GisMT token validation failed: GisMT service was unavailable. Token: {gisMtToken}");
                    return new TokenValidationResult(gisMtToken, TokenValidationStatus.ServiceUnavailable);
                }
            }
            catch (TaskCanceledException)
            {
                if (externalCancellationToken.IsCancellationRequested)
                {
                    Log.Error($"GisMT token validation canceled by external cancellation token. Token: {gisMtToken}");
                }
                else if (InnerTokenSource?.IsCancellationRequested == true)
                {
                    Log.Error($"GisMT token validation canceled by internal cancellation token. Token: {gisMtToken}");
                }
                // Canceled is returned whichever token fired. The log line is written only when
                // one of the two tokens can be identified as the cause.
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.Canceled);
            }
            catch (Exception ex)
            {
                Log.Error($"GisMT token validation: Configuration error. Token: {gisMtToken}", ex);
                return new TokenValidationResult(gisMtToken, TokenValidationStatus.ConfigurationError);
            }

            Log.Info($"GisMT token validation: Success. Token: {gisMtToken}");
            return new TokenValidationResult(gisMtToken, TokenValidationStatus.Success);
        }

        public void Start()
        {
            // A second Start while the service runs does nothing. After Stop, Start runs again and
            // StartInternal creates a new token source.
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

        public void Stop()
        {
            if (!isServiceStarted)
            {
                return;
            }

            StopInternal();
            isServiceStarted = false;
        }

        public void Dispose()
        {
            // Stops the work the same way as Stop but does not clear isServiceStarted.
            StopInternal();
        }

        public bool IsWorking()
        {
            return isServiceStarted;
        }

        private async Task StartInternal()
        {
            // Stop disposes the source and sets it to null, so a restart needs a fresh one.
            if (InnerTokenSource == null)
            {
                InnerTokenSource = new CancellationTokenSource();
            }

            // Only the token list is reread here. Host, Port and the periods come from
            // serviceConfig, which was captured in the constructor.
            var config = ServiceProvider.GetService<IConfigService>();
            activeGisMtTokens = config.GisMtTokens.Where(c => c.Value != IgnoredToken)
                                      .ToDictionary(c => c.Key, c => c.Value);
            var uriBuilder = new UriBuilder(serviceConfig.Host)
                             {
                                 Port = serviceConfig.Port
                             };
            cdnListRefreshUri = uriBuilder.Uri;

            // Due time 0 makes the first timer refresh start at once, alongside the retry loop
            // below. A reinitialization replaces the timer of the previous start.
            refreshTimer?.Dispose();
            refreshTimer = new Timer(
                                     RefreshTimerCallback,
                                     0,
                                     serviceConfig.RefreshPeriod,
                                     serviceConfig.RefreshPeriod);

            // Retries every InfoListRetryPeriod until a refresh reports true or the service stops.
            // RefreshCdnListAsync reports true after a success and also after an exception it
            // logged itself, so both end the loop. Only a bad response or a stop inside the host
            // loop causes a retry.
            while (true)
            {
                if (InnerTokenSource.IsCancellationRequested)
                {
                    break;
                }

                if (await RefreshCdnListAsync())
                {
                    break;
                }

                // When the service stops during the delay, it throws, and the initialization task
                // ends canceled.
                await Task.Delay(serviceConfig.InfoListRetryPeriod, InnerTokenSource.Token);
            }
        }

        private void StopInternal()
        {
            // The timer goes first so that no new tick starts a refresh while the token source is
            // being torn down.
            refreshTimer?.Dispose();

            try
            {
                InnerTokenSource?.Cancel();
                InnerTokenSource?.Dispose();
                InnerTokenSource = null;
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred while disposing CdnService.", ex);
            }

            // The tasks are dropped, not disposed: a load or refresh may still be running here.
            lock (InitializationTaskLock)
            {
                initializationTask = null;
            }

            lock (RefreshTaskLock)
            {
                refreshCdnListTask = null;
            }

            // With the cache empty, the next ValidateToken or refresh sends a new request instead
            // of reusing a finished one.
            getCdnListTasks?.Clear();
        }

        private void RefreshTimerCallback(object state)
        {
            try
            {
                lock (RefreshTaskLock)
                {
                    // A finished refresh is dropped so that this tick can start a new one. An
                    // unfinished refresh is left alone, and the tick is skipped.
                    if (refreshCdnListTask != null && refreshCdnListTask.IsCompleted)
                    {
                        refreshCdnListTask.Dispose();
                        refreshCdnListTask = null;
                    }

                    if (refreshCdnListTask == null)
                    {
                        // forceUpdate always sends a new list request instead of reusing the
                        // cached task. On the first tick this runs alongside StartInternal's loop,
                        // whose call without forceUpdate may pick up this task from the cache.
                        refreshCdnListTask = RefreshCdnListAsync(forceUpdate: true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred while refreshing cdn list", ex);
            }
        }

        /// <summary>
        /// Запрос информации об активном Cdn-списке.
        /// Отслеживание ошибок до вызова метода и контролировать, что <see cref="OnlineCheckCdnListResponse.Hosts"/>
        /// непуст является деятельностью метода вызывающего
        /// </summary>
        /// <param name="gisMtToken">токен ГИС МТ</param>
        /// <param name="cancellationToken">токен отмены внешней задачи</param>
        private async Task<OnlineCheckCdnListResponse> GetCdnListAsync(string gisMtToken, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = new OnlineCheckBaseRequest(gisMtToken)
                          {
                              RequestPath = serviceConfig.InfoListMethod
                          };

            // The result wraps the HTTP code, the hosts and any exception. Callers check all three
            // instead of relying on this call to throw.
            return await httpClientService.GetWithResultAsync<OnlineCheckCdnListResponse>(
                       cdnListRefreshUri,
                       request,
                       cancellationToken);
        }

        private async Task<bool> RefreshCdnListAsync(bool forceUpdate = false)
        {
            // Sits outside the try, so an exception thrown here is not caught by the handlers
            // below.
            var gisMtToken = activeGisMtTokens.First().Value;
            try
            {
                if (!getCdnListTasks.TryGetValue(gisMtToken, out var task) || task.IsFaulted || task.IsCanceled || forceUpdate)
                {
                    getCdnListTasks.TryRemove(gisMtToken, out var someTask);
                    task = GetCdnListAsync(gisMtToken, InnerTokenSource.Token);
                    getCdnListTasks.TryAdd(gisMtToken, task);
                }

                var request = await task;
                // A response counts as a failure if it has no hosts, a status other than OK, or an
                // exception. The old set stays untouched and the cached task is removed, so the
                // next call sends a new request.
                if (request.Hosts == null || !request.Hosts.Any() || request.HttpCode != HttpStatusCode.OK || request.Exception != null)
                {
                    Log.Info($"Cdn list refresh failed - using old list. " +
                             $"Uri: {cdnListRefreshUri}, HTTP code: {(int)request.HttpCode} - {request.HttpCode}, " +
                             $"HttpClientException: {request.Exception?.Message}");
                    getCdnListTasks.TryRemove(gisMtToken, out _);
                    task.Dispose();
                    return false;
                }

                var tmpCdnList = new List<CdnUriInfo>();
                foreach (var host in request.Hosts)
                {
                    if (InnerTokenSource.IsCancellationRequested)
                    {
                        // Returning false leaves the old set in place.
                        return false;
                    }

                    var healthCheckUriBuilder = new UriBuilder(host.Host);
                    if (!healthCheckUriBuilder.Uri.Authority.Contains(PortDelimiter))
                    {
                        healthCheckUriBuilder.Port = serviceConfig.Port;
                    }

                    // Hosts are timed one after another, so a full refresh takes at least as long
                    // as all the health checks added together.
                    var hostLatency = await GetHostLatencyTimeAsync(healthCheckUriBuilder.Uri, gisMtToken);
                    tmpCdnList.Add(new CdnUriInfo(healthCheckUriBuilder.Uri, hostLatency));
                }

                lock (CdnListLock)
                {
                    // The set is rebuilt from new CdnUriInfo objects. Availability and unstable
                    // counts recorded on the old entries are lost, and a re-enable still pending
                    // for an old entry no longer affects the set.
                    CdnList.Clear();
                    foreach (var host in tmpCdnList)
                    {
                        CdnList.Add(host);
                    }
                }
            }
            catch (TaskCanceledException)
            {
                Log.Warn($"RefreshCdnListAsync was canceled by internal cancellation token. ForceUpdate: {forceUpdate}");
            }
            catch (Exception ex)
            {
                Log.Error("RefreshCdnListAsync was failed with exception.", ex);
            }

            // Also reached after the catches above, so a canceled or failed refresh reports true
            // as well.
            return true;
        }

        private async Task<long> GetHostLatencyTimeAsync(Uri hostUri, string gisMtToken)
        {
            var request = new OnlineCheckBaseRequest(gisMtToken)
                          {
                              RequestPath = serviceConfig.HealthCheckMethod
                          };

            // The time covers the whole request through the HTTP service, not only the network
            // round trip.
            var healthCheckSw = Stopwatch.StartNew();
            var healthCheckResponse = await httpClientService.GetWithResultAsync<OnlineCheckCdnHealthResponse>(
                                          hostUri,
                                          request,
                                          InnerTokenSource.Token);
            healthCheckSw.Stop();
            Log.Info($"Cdn host health check response. Uri: {hostUri}, StatusCode: {healthCheckResponse.HttpCode}, Latency: {healthCheckSw.ElapsedMilliseconds}");

            if (healthCheckResponse.HttpCode != HttpStatusCode.OK)
            {
                // A host that fails the check is not removed. It gets the largest possible latency
                // instead, and its place in the set then depends on the comparer.
                return long.MaxValue;
            }

            return healthCheckSw.ElapsedMilliseconds;
        }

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

            // The unstable count is reset so that a host that comes back starts again from zero.
            uriInfo.IsAvailable = false;
            uriInfo.ResetUnstableCount();
            bool isLocalCdnListEmpty = false;
            lock (CdnListLock)
            {
                // The check runs under the lock. The restart decision after it does not, so
                // another caller may change the set in between.
                if (CdnList.All(c => !c.IsAvailable))
                {
                    isLocalCdnListEmpty = true;
                }
            }

            try
            {
                if (isLocalCdnListEmpty)
                {
                    lock (InitializationTaskLock)
                    {
                        // A finished initialization is replaced, while one still running is
                        // reused. This way several hosts failing together start only one
                        // reinitialization.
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
                    // Makes the host available again after UnavailabilityPeriod. Stopping the
                    // service cancels both the delay and the continuation, so the host then stays
                    // unavailable.
                    Task.Delay(serviceConfig.UnavailabilityPeriod, InnerTokenSource.Token)
                        .ContinueWith(
                            _ => uriInfo.IsAvailable = true,
                            InnerTokenSource.Token);
                }
            }
            catch (TaskCanceledException)
            {
                Log.Warn("MarkAsUnavailable. Task was canceled");
            }
            catch (Exception ex)
            {
                Log.Error("MarkAsUnavailable failed with exception", ex);
            }

            return true;
        }
    }
}
