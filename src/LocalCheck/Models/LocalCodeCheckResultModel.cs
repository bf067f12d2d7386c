/*
 * Outcome of one local code check: the code, the database and price statuses, the price charged,
 * and the price read from the code, which stays null when the code carries none.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models
{
    public class LocalCodeCheckResultModel
    {
        public LocalCodeCheckResultModel(string code)
        {
            Code = code;
        }

        public string Code { get; set; }

        public LocalDatabaseCheckStatus DatabaseStatus { get; set; }

        public LocalDatabaseCodeCheckStatus DatabaseCodeCheckStatus { get; set; }

        public LocalPriceCodeCheckStatus PriceCodeCheckStatus { get; set; }

        public int ActualPrice { get; set; }

        public int? DecodedPrice { get; set; }
    }
}
