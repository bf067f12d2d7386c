/*
 * Fields shared by every result: HTTP status, an exception slot and the overall status. HttpCode
 * defaults to zero, which IsSuccess counts as success.
 */
using System;
using System.Net;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    public class TsPiotResultModelBase
    {
        public HttpStatusCode HttpCode { get; set; }

        public Exception Exception { get; set; }

        public TsPiotResultStatus ResultStatus { get; set; }
    }
}
