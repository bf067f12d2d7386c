/*
 * Fetches device info over HTTP POST using the v1 request and response types. It uses an
 * IHttpClientService resolved from ServiceProvider at construction. ProbeAsync and ExecuteAsync
 * send the same parameterless request. The probe only reports success, while ExecuteAsync hands
 * the typed response to Converters.CreateModel.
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

	public class TsPiotKktInfoHandlerV1 : IApiHandler<TsPiotKktInfoInputModel, TsPiotKktInfoResultModel>
	{
		private readonly IHttpClientService httpClientService;

		public string ApiVersion => "v1";

		public TsPiotKktInfoHandlerV1()
		{
            httpClientService = ServiceProvider.GetService<IHttpClientService>();
		}

		public async Task<bool> ProbeAsync(Uri uri, CancellationToken cancellationToken = default(CancellationToken))
		{
			var request = new TsPiotKktInfoRequestV1();

			var response = await httpClientService.PostWithResultAsync<TsPiotKktInfoResponseV1>(uri, request, cancellationToken);
			// True only when no exception was recorded and the HTTP code does not satisfy
			// IsBadRequest.
			return response.Exception == null && !response.HttpCode.IsBadRequest();
		}

		public async Task<TsPiotKktInfoResultModel> ExecuteAsync(Uri uri, TsPiotKktInfoInputModel input, CancellationToken cancellationToken = default(CancellationToken))
		{
		    // The input model is not read, so every call sends an identical request whatever the
		    // caller passes.
		    var request = new TsPiotKktInfoRequestV1();
            var response = await httpClientService.PostWithResultAsync<TsPiotKktInfoResponseV1>(uri, request, cancellationToken);
			return Converters.CreateModel(response);
		}
	}
}
