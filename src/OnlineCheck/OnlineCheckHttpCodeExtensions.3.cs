using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
	public static class OnlineCheckHttpCodeExtensions
	{
		public static bool IsServiceUnavailable(this HttpStatusCode httpCode)
		{
			// 429 plus every code 500 through 599 counts as unavailable, including 500.
			return httpCode == (HttpStatusCode)429
				|| (httpCode >= HttpStatusCode.InternalServerError
					&& httpCode <= (HttpStatusCode)599);
		}

		public static bool IsEmergencyMode(this HttpStatusCode httpCode)
		{
			return httpCode == HttpStatusCode.NonAuthoritativeInformation;
		}

		public static bool IsSuccess(this HttpStatusCode httpCode, OnlineCheckBodyStatusCode bodyCode)
		{
			return httpCode == HttpStatusCode.OK
				&& bodyCode == OnlineCheckBodyStatusCode.Success;
		}

		public static bool IsTransgranError(this HttpStatusCode httpCode, OnlineCheckBodyStatusCode? bodyCode)
		{
			// A 500 reply also passes IsServiceUnavailable, so check this first; a null body code
			// never matches.
			return httpCode == HttpStatusCode.InternalServerError
				&& bodyCode == OnlineCheckBodyStatusCode.TransgranError;
		}
	}
}
