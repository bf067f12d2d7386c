using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    /// <summary>
    /// Chooses and tracks the current address for online checks and marks addresses by their
    /// availability.
    /// </summary>
    public interface ICdnService
    {
        /// <summary>
        /// forceUpdate asks for validation even when an earlier result could be reused.
        /// </summary>
        Task<TokenValidationResult> ValidateToken(string gisMtToken, bool forceUpdate = false,
            CancellationToken externalCancellationToken = default(CancellationToken));

        Uri GetCurrentUri(CancellationToken externalCancellationToken = default(CancellationToken));

        bool MarkAsUnavailable(Uri uri);

        bool SetMarkAsUnstable(Uri uri);
        bool ResetMarkAsUnstable(Uri uri);

        void Start();
        void Stop();

        bool IsWorking();
    }
}
