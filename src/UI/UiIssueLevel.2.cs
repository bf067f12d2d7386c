namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI
{
    /// <summary>
    /// Severity order runs from Warning up to Fatal, so the implicit values 0 to 2 can be compared.
    /// </summary>
    public enum UiIssueLevel
    {
        Warning,
        Error,
        Fatal
    }
}
