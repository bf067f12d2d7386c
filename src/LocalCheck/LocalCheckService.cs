/*
 * Checks a marking code offline by comparing the price encoded in it with the price actually
 * charged, then stores the result locally. LocalCheckAsync creates the result model, lets
 * CheckPrice fill the price fields and status, and hands the model to the code-checks storage
 * service. SetCodeIsSold updates the stored sold flag for one or many codes through that storage
 * service. SmpDecodingHelper turns the base-80 price text of a tobacco mark into an integer.
 */
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;


namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    public class LocalCheckService : ILocalCheckService
    {
        /// <summary>
        /// Static and reassigned by every constructor call; the static CheckPrice logs through it,
        /// so an instance must exist before it runs.
        /// </summary>
        private static ILog Log;
        private readonly ICodesChecksStorageService storageService;

        public LocalCheckService()
        {
            Log = ServiceProvider.GetService<ILog>();
            storageService = ServiceProvider.GetService<ICodesChecksStorageService>();
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. Only the price fields are set
        /// here; DatabaseStatus and DatabaseCodeCheckStatus keep their default enum values when the
        /// model is stored.
        /// </summary>
        public Task<LocalCodeCheckResultModel> LocalCheckAsync(string code, int actualPrice)
        {
            LocalCodeCheckResultModel result = new LocalCodeCheckResultModel(code);

            CheckPrice(result, code, actualPrice);

            storageService.Insert(result);

            return Task.FromResult(result);
        }

        public bool SetCodeIsSold(string code, bool isSold = true)
        {
            return SetCodeIsSold(new []{ code }, isSold);
        }

        /// <summary>
        /// Each code is tried even after a failure; the result is true only if every update
        /// returned true, and true for an empty array. A null array throws from foreach.
        /// </summary>
        public bool SetCodeIsSold(string[] codes, bool isSold = true)
        {
            bool result = true;
            var storageService = ServiceProvider.GetService<ICodesChecksStorageService>();
            foreach (var code in codes)
            {
                result &= storageService.SetCodeIsSold(code, isSold);
            }

            return result;
        }

        private static void CheckIsSold(LocalCodeCheckResultModel result, string code)
        {
            try
            {
                var localCodes = ServiceProvider.GetService<ICodesChecksStorageService>().GetOnlineCheckCodeItems(code);

                if (localCodes == null || !localCodes.Any())
                {
                    result.DatabaseCodeCheckStatus = LocalDatabaseCodeCheckStatus.Success;
                    return;
                }

                if (localCodes.Any(c => c.IsSoldLocalInfo))
                {
                    result.DatabaseCodeCheckStatus = LocalDatabaseCodeCheckStatus.IsSold;
                    return;
                }

                result.DatabaseCodeCheckStatus = LocalDatabaseCodeCheckStatus.IsFound;
            }
            catch (System.Exception e)
            {
                Log.Error("Error occurred while read data from DB", e);
                result.DatabaseStatus = LocalDatabaseCheckStatus.DatabaseFileError;
            }
        }

        /// <summary>
        /// Chooses the price source by mark type: a tobacco mark gives base-80 text for
        /// SmpDecodingHelper, and a tobacco block mark gives decimal text for int.Parse, which
        /// throws on non-digits. Any other code gets IsNotContainsPrice and DecodedPrice stays
        /// null.
        /// </summary>
        private static void CheckPrice(LocalCodeCheckResultModel result, string code, int actualPrice)
        {
            result.ActualPrice = actualPrice;
            string smpStr, priceStr = null;
            int price;

            if(BarcodeDataMatrixHelper.IsTobaccoMark(code, out _, out _, out smpStr, out _))
            {
                priceStr = smpStr;
                price = SmpDecodingHelper.Decode(smpStr);
            }
            else
            {
                string mrpStr;
                if (BarcodeDataMatrixHelper.IsTobaccoBlockMark(code, out _, out _, out mrpStr, out _))
                {
                    priceStr = mrpStr;
                    price = int.Parse(mrpStr);
                }
                else
                {
                    result.PriceCodeCheckStatus = LocalPriceCodeCheckStatus.IsNotContainsPrice;
                    return;
                }
            }


            result.DecodedPrice = price;

            // A zero price is reported on its own and never compared with actualPrice.
            if (price == 0)
            {
                result.PriceCodeCheckStatus = LocalPriceCodeCheckStatus.PriceIsZero;
                return;
            }

            if (actualPrice == price)
            {
                result.PriceCodeCheckStatus = LocalPriceCodeCheckStatus.Success;
                return;
            }

            // Example: decoded 10000 and charged 10500 gives PriceIsGreater; charged 9500 gives
            // PriceIsLess. Both cases log the raw and decoded price.
            if (actualPrice > price)
            {
                result.PriceCodeCheckStatus = LocalPriceCodeCheckStatus.PriceIsGreater;
                Log.Warn("Code is not allowed by tobacco code price check. Actual price is greater than decoded. " + $"Code: {code}. Decoded price string: {priceStr}. " + $"Decoded price: {price}. Actual price: {actualPrice}");
                return;
            }

            if (actualPrice < price)
            {
                result.PriceCodeCheckStatus = LocalPriceCodeCheckStatus.PriceIsLess;
                Log.Warn("Code is not allowed by tobacco code price check. Actual price is less than decoded. " + $"Code: {code}. Decoded price string: {priceStr}. " + $"Decoded price: {price}. Actual price: {actualPrice}");
            }
        }

    }

    /// <summary>
    /// Reads a string as a base-80 number whose digit values are positions in DecodingCharArray,
    /// which holds exactly 80 characters.
    /// </summary>
    public static class SmpDecodingHelper 
    {
        private const int DecodeBase = 80;
        private static readonly char[] DecodingCharArray = @"ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!""%&'*+-./_,:;=<>?".ToCharArray();

        /// <summary>
        /// A character missing from the table gives -1, which then counts as a negative digit.
        /// </summary>
        public static int Decode(char symbol) => System.Array.IndexOf(DecodingCharArray, symbol);

        /// <summary>
        /// Reverse makes the last character the least significant. Example: "BA" gives digits 1 and
        /// 0, reversed to 0 and 1, so 0·80^0 + 1·80^1 = 80. Each term is cast to int before the
        /// sum.
        /// </summary>
        public static int Decode(string smp) => smp                
            .Select(Decode)
            .Reverse()
            .Select((symbolDecode, i) => System.Math.Pow(DecodeBase, i) * symbolDecode)
            .Sum(symbolResult => (int)symbolResult);
    }
}
