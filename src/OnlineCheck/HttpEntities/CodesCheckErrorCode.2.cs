namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Reasons a code failed validation. The same set is defined for the gateway.
    /// </summary>
    public enum CodesCheckErrorCode
    {
        Ok = 0,

        IsNotValid = 1,

        IsNotContainGtin = 2,

        IsNotContainSerialNumber = 3,

        MarkContainInvalidSymbols = 4,

        VerificationFormatError = 5,

        VerificationIsNotValidError = 6,

        VerificationKeyError = 7,

        VerificationIsNotPassedError = 8,

        ApplicationIdNotSupported = 9,

        /// <summary>
        /// 10 and 11 tell whether the code was missing in the national system or in the
        /// cross-border one.
        /// </summary>
        IsNotFoundGisMt = 10,

        IsNotFoundTransBorder = 11
    }
}
