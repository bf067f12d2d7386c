/*
 * Contract for validating a GIS MT token and serving the current endpoint URI. Callers can mark
 * URIs as unavailable, or set and clear an unstable mark, and can start, stop and query the
 * service. TokenValidationStatus reports how a validation ended.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    public interface ICdnService
    {
        Task<TokenValidationResult> ValidateToken(
            string gisMtToken,
            bool forceUpdate = false,
            CancellationToken externalCancellationToken = default(CancellationToken));

        Uri GetCurrentUri(
            CancellationToken externalCancellationToken = default(CancellationToken));

        bool MarkAsUnavailable(Uri uri);
        bool SetMarkAsUnstable(Uri uri);
        bool ResetMarkAsUnstable(Uri uri);
        void Start();
        void Stop();
        bool IsWorking();
    }

    public enum TokenValidationStatus
    {
        /// <summary>
        /// Ignored is the only negative value, below Success at 0.
        /// </summary>
        Ignored = -1,
        Success = 0, //Ok
        NotConfigured = 1,
        Unauthorized = 2,
        ConfigurationError = 3,
        RequestError = 4,
        ServiceUnavailable = 5,
        Canceled = 6,
        NotConnected = 7,
    }
}
