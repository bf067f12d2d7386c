/*
 * Adapter over the TsPiot HTTP API in which every network call receives the target Uri explicitly
 * and accepts an optional cancellation token. InitializeAsync is given a Uri, while Reset takes no
 * arguments. Code checks and KKT info requests each take a typed input model and return a typed
 * result model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Adapter
{
    public interface IApiAdapter
    {
        void Reset();

        Task InitializeAsync(Uri uri, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Выполнить проверку кода
        /// </summary>
        /// <param name="uri">Адрес для запроса</param>
        Task<TsPiotCheckResultModel> CodeCheckAsync(Uri uri, TsPiotCheckInputModel input,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Информация о состоянии категорированной ККТ
        /// </summary>
        Task<TsPiotKktInfoResultModel> KktInfoAsync(Uri uri, TsPiotKktInfoInputModel input,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
