/*
 * Error codes of a marking code check. Ok is zero, and values 1 to 11 cover malformed codes,
 * failed verification, unsupported application ids and codes not found in GIS MT or the
 * cross-border service.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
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
