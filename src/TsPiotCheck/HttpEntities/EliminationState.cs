namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    /// <summary>
    /// Numbering starts at 1, so 0 means no value was set.
    /// </summary>
    public enum EliminationState
    {
        /// <summary>
        /// Выпущен для реализации в рамках прочих оборотов
        /// </summary>
        ByExamples = 1,

        /// <summary>
        /// Выпущен для использования в научных целях
        /// </summary>
        ByPurposes = 2
    }
}
