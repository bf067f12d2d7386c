namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// Enum перечисления типов групп маркировки ЛТ (легкой промышленности)
    /// </summary>
    public enum EliminationState
    {
        /// <summary>
        /// ГОСТ discretion. По примерам не нужна маркировка
        /// </summary>
        ByExamples = 1,

        /// <summary>
        /// ПП-1288. По назначению не нужна маркировка
        /// </summary>
        ByPurposes = 2,
    }
}
