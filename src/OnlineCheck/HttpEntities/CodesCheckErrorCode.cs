/*
 * Error codes for the online check of a single code, with Ok at 0. They cover the code's format,
 * its contents, verification of the code, and whether the code was found.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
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
        IsNotFoundGisMt = 10,
        IsNotFoundTransBorder = 11
    }
}
