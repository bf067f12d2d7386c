/*
 * Posts marking-code checks to an HTTP endpoint through an IHttpClientService resolved from
 * ServiceProvider when the handler is constructed. ProbeAsync sends a fixed placeholder mark and
 * only reports whether the call went through. ExecuteAsync sends the caller's mark and turns the
 * typed array response into a result model via Converters.CreateModel. The handler reports its
 * version as "v2".
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Adapter
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
	using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
	using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities;
	using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;

	public class TsPiotCheckHandlerV2 : IApiHandler<TsPiotCheckInputModel, TsPiotCheckResultModel>
	{
		/// <summary>
		/// ProbeAsync sends this placeholder mark; the response body is never read, only whether
		/// the call succeeded.
		/// </summary>
		private const string ProbeCommodityMark = "probe";

        private readonly IHttpClientService httpClientService;

		public string ApiVersion => "v2";

		public TsPiotCheckHandlerV2()
		{
            httpClientService = ServiceProvider.GetService<IHttpClientService>();
		}

		public async Task<bool> ProbeAsync(Uri uri, CancellationToken cancellationToken = default(CancellationToken))
		{
			var model = new TsPiotCheckInputModel { CommodityMark = ProbeCommodityMark };
			var request = new TsPiotCheckRequest(new[] { model.CommodityMark });

            var response = await httpClientService.PostWithResultAsync<TsPiotCheckArrayResponse>(uri, request, cancellationToken);
			// True only when the response carries no exception and its HTTP code does not satisfy
			// IsBadRequest.
			return response.Exception == null && !response.HttpCode.IsBadRequest();
		}

		public async Task<TsPiotCheckResultModel> ExecuteAsync(Uri uri, TsPiotCheckInputModel input, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Taken in UTC before the request is awaited, so the result records when the check
			// started rather than when the reply arrived.
			DateTime checkDate = DateTime.UtcNow;
			// The request takes an array, so the single input mark is wrapped in a one-element
			// array.
			var request = new TsPiotCheckRequest(new[] { input.CommodityMark });

			var response = await httpClientService.PostWithResultAsync<TsPiotCheckArrayResponse>(uri, request, cancellationToken);
			return Converters.CreateModel(response, checkDate);
		}
	}
}
