namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Starts at 1, so a default zero value matches no named state.
    /// </summary>
    public enum EliminationState
    {
        // Полный вывод товара из оборота в качестве товарного экспоната или образца
        ByExamples = 1,

        // Полный вывод товара из оборота в иных целях
        ByPurposes = 2
    }
}
