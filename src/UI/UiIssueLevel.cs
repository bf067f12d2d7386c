namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI
{
    /// <summary>
    /// Уровень проблемы (в порядке возрастания)
    /// </summary>
    public enum UiIssueLevel
    {
        /// <summary>
        /// Severity rises with the implicit values 0, 1 and 2. Adding levels at the end keeps this
        /// order.
        /// </summary>
        Warning,
        Error,
        Fatal
    }
}
