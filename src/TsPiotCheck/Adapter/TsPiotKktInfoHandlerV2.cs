/*
 * Fetches device info over HTTP POST like the v1 handler, but with the v2 request and response
 * types. It resolves its IHttpClientService from ServiceProvider when constructed. ProbeAsync
 * reports only whether the call succeeded. ExecuteAsync converts the typed reply with
 * Converters.CreateModel.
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

	public class TsPiotKktInfoHandlerV2 : IApiHandler<TsPiotKktInfoInputModel, TsPiotKktInfoResultModel>
	{
		private readonly IHttpClientService httpClientService;

		public string ApiVersion => "v2";

		public TsPiotKktInfoHandlerV2()
		{
            httpClientService = ServiceProvider.GetService<IHttpClientService>();
		}

		public async Task<bool> ProbeAsync(Uri uri, CancellationToken cancellationToken = default(CancellationToken))
		{
			var request = new TsPiotKktInfoRequestV2();

			var response = await httpClientService.PostWithResultAsync<TsPiotKktInfoResponseV2>(uri, request, cancellationToken);
			// The probe passes only if no exception was captured and the HTTP code does not
			// satisfy IsBadRequest.
			return response.Exception == null && !response.HttpCode.IsBadRequest();
		}

		public async Task<TsPiotKktInfoResultModel> ExecuteAsync(Uri uri, TsPiotKktInfoInputModel input, CancellationToken cancellationToken = default(CancellationToken))
		{
		    // The input argument is ignored; the request is built without parameters on each call.
		    var request = new TsPiotKktInfoRequestV2();
	        var response = await httpClientService.PostWithResultAsync<TsPiotKktInfoResponseV2>(uri, request, cancellationToken);
			return Converters.CreateModel(response);
		}
	}
}
