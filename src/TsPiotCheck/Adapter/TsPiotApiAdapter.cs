/*
 * Picks, per operation, the first API version handler that answers a probe, and routes code checks
 * and info requests through it. The constructor takes the logger and the probe timeout from the
 * service provider and keeps two ordered handler lists, one per operation. InitializeAsync probes
 * each list in turn and stores the winners in the active fields. CodeCheckAsync and KktInfoAsync
 * run InitializeAsync themselves whenever their own active field is null. Reset clears both active
 * fields, so the next request of either kind probes both lists again. When no handler answers, the
 * request methods return a NotConnected result instead of throwing.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Adapter
{
    public class TsPiotApiAdapter : IApiAdapter
    {
        /// <summary>
        /// Static, yet reassigned by every constructor call, so all instances log through the
        /// logger resolved most recently.
        /// </summary>
        private static ILog Log;

        /// <summary>
        /// Taken from TsPiotCheckConfig.TotalTimeout and used as the limit of each single probe, in
        /// milliseconds since it feeds CancellationTokenSource(int).
        /// </summary>
        private readonly int probeTimeoutMs;

        /// <summary>
        /// Order matters: SelectHandlerAsync tries these front to back and keeps the first that
        /// answers, so a version placed earlier wins over later ones.
        /// </summary>
        private readonly IReadOnlyList<IApiHandler<TsPiotCheckInputModel, TsPiotCheckResultModel>> codeCheckHandlers;
        private readonly IReadOnlyList<IApiHandler<TsPiotKktInfoInputModel, TsPiotKktInfoResultModel>> kktInfoHandlers;

        /// <summary>
        /// Null until a probe succeeds, and null again after Reset or a failed negotiation; the
        /// request methods treat null as a signal to negotiate before executing.
        /// </summary>
        private IApiHandler<TsPiotCheckInputModel, TsPiotCheckResultModel> activeCodeCheckHandler;
        private IApiHandler<TsPiotKktInfoInputModel, TsPiotKktInfoResultModel> activeKktInfoHandler;

        public TsPiotApiAdapter(IReadOnlyList<IApiHandler<TsPiotCheckInputModel, TsPiotCheckResultModel>> codeCheckHandlers, IReadOnlyList<IApiHandler<TsPiotKktInfoInputModel, TsPiotKktInfoResultModel>> kktInfoHandlers)
        {
            Log = ServiceProvider.GetService<ILog>();
            probeTimeoutMs = ServiceProvider.GetService<IConfigService>().TsPiotCheckConfig.TotalTimeout;

            this.codeCheckHandlers = codeCheckHandlers;
            this.kktInfoHandlers = kktInfoHandlers;
        }

        /// <summary>
        /// Signals this adapter to re‑run API‑version negotiation on the NEXT actual request call.
        /// </summary>
        public void Reset()
        {
            Log.Info("TsPiotApiAdapter: resetting active handlers. Next operation will re-run initialization.");
            activeCodeCheckHandler = null;
            activeKktInfoHandler = null;
        }

        public async Task InitializeAsync(Uri uri, CancellationToken cancellationToken = default)
        {
            Log.Info("TsPiotApiAdapter: starting API version negotiation.");

            // Both operations are probed one after the other, so a re-run triggered by one request
            // also reselects the other operation's handler; each field may end up null
            // independently.
            activeCodeCheckHandler = await SelectHandlerAsync(
                codeCheckHandlers,
                "CodeCheck",
                uri,
                probeTimeoutMs
            );

            activeKktInfoHandler = await SelectHandlerAsync(
                kktInfoHandlers,
                "KktInfo",
                uri,
                probeTimeoutMs
            );

            Log.Info($"TsPiotApiAdapter initialized. " +
                     $"CodeCheck active API version: {activeCodeCheckHandler?.ApiVersion ?? "none"}, " +
                     $"KktInfo active API version: {activeKktInfoHandler?.ApiVersion ?? "none"}");
        }

        /// <summary>
        /// Returns the first handler whose ProbeAsync yields true within versionProbeTimeoutMs, or
        /// null when the list is empty or every probe fails or times out. Example: with two
        /// handlers where the first probe returns false and the second returns true, two probes run
        /// and the second handler is returned.
        /// </summary>
        private async Task<IApiHandler<TInput, TOutput>> SelectHandlerAsync<TInput, TOutput>(
            IReadOnlyList<IApiHandler<TInput, TOutput>> handlers,
            string operationName,
            Uri uri,
            int versionProbeTimeoutMs)
        {
            foreach (var handler in handlers)
            {
                Log.Info($"Probing {operationName} API version {handler.ApiVersion}...");
                try
                {
                    // A fresh source per probe gives each version the full timeout, and disposing
                    // it at the end of the block releases its timer.
                    using (var cts = new CancellationTokenSource(versionProbeTimeoutMs))
                    {
                        if (await handler.ProbeAsync(uri, cts.Token))
                        {
                            Log.Info($"{operationName} API version {handler.ApiVersion} is available. Selected as active.");
                            return handler;
                        }
                        Log.Warn($"{operationName} API version {handler.ApiVersion} is not available. Trying next version.");
                    }
                }
                catch (TaskCanceledException)
                {
                    // Only TaskCanceledException is absorbed and treated as a timeout; any other
                    // exception from ProbeAsync leaves the loop and propagates out of
                    // InitializeAsync.
                    Log.Warn($"{operationName} API version {handler.ApiVersion} probe timed out. Trying next version.");
                }
            }

            Log.Error($"{operationName}: no available API version found.");
            return null;
        }

        public async Task<TsPiotCheckResultModel> CodeCheckAsync(Uri uri, TsPiotCheckInputModel input, CancellationToken cancellationToken = default)
        {
            if (activeCodeCheckHandler == null)
            {
                Log.Warn("CodeCheck: no active handler, re-running initialization.");
                // Runs the full negotiation for both operations, which can take up to one timeout
                // per probed handler. Example: two handlers per list and a 3000 ms timeout can
                // wait up to 12 seconds.
                await InitializeAsync(uri, cancellationToken);
            }

            // Checked again because negotiation may have found nothing; the caller then gets a
            // result with only ResultStatus set, not an exception.
            if (activeCodeCheckHandler == null)
            {
                Log.Error("CodeCheck: initialization failed, no available API version.");
                return new TsPiotCheckResultModel { ResultStatus = TsPiotResultStatus.NotConnected};
            }

            Log.Info($"Executing CodeCheck via API {activeCodeCheckHandler.ApiVersion}");

            // Exceptions and cancellation from the handler are not caught here and reach the
            // caller.
            return await activeCodeCheckHandler.ExecuteAsync(uri, input, cancellationToken);
        }

        public async Task<TsPiotKktInfoResultModel> KktInfoAsync(Uri uri, TsPiotKktInfoInputModel input, CancellationToken cancellationToken = default)
        {
            if (activeKktInfoHandler == null)
            {
                Log.Warn("KktInfo: no active handler, re-running initialization.");
                await InitializeAsync(uri, cancellationToken);
            }

            if (activeKktInfoHandler == null)
            {
                Log.Error("KktInfo: initialization failed, no available API version.");
                return new TsPiotKktInfoResultModel { ResultStatus = TsPiotResultStatus.NotConnected};
            }

            Log.Info($"Executing KktInfo via API {activeKktInfoHandler.ApiVersion}");

            return await activeKktInfoHandler.ExecuteAsync(uri, input, cancellationToken);
        }
    }
}
