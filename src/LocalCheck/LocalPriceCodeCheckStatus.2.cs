namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    /// <summary>
    /// Result of comparing the shelf price with the price carried in the code.
    /// </summary>
    public enum LocalPriceCodeCheckStatus
    {
        Success = 0,

        IsNotContainsPrice = 1,
        /// <summary>
        /// Kept apart from the mismatch values so that a zero price is reported on its own.
        /// </summary>
        PriceIsZero = 2,
        PriceIsGreater = 3,
        PriceIsLess = 4
    }
}
