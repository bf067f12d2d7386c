/*
 * Result of comparing a code's price with the actual price: match, no price in the code, zero
 * price, greater, or less.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    public enum LocalPriceCodeCheckStatus
    {
        Success = 0,

        IsNotContainsPrice = 1,

        PriceIsZero = 2,

        PriceIsGreater = 3,

        PriceIsLess = 4
    }
}
