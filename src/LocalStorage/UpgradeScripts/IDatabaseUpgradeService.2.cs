namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    /// <summary>
    /// Applies pending local database upgrade scripts and reports overall success.
    /// </summary>
    public interface IDatabaseUpgradeService
    {
        bool UpgradeDatabase();
    }
}
