/*
 * Immutable result that pairs the token as passed in, unmasked, with the status ValidateToken
 * assigned to it.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    public class TokenValidationResult
    {
        public TokenValidationResult(string gisMtToken, TokenValidationStatus status)
        {
            GisMtToken = gisMtToken;
            Status = status;
        }

        public string GisMtToken { get; }

        public TokenValidationStatus Status { get; }
    }
}
