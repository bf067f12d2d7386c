namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    /// <summary>
    /// An immutable pair of the token and its validation status; both are set only through the
    /// constructor.
    /// </summary>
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
