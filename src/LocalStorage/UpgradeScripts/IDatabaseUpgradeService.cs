/*
 * Brings the local database schema up to date and reports success as a bool.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    public interface IDatabaseUpgradeService
    {
        bool UpgradeDatabase();
    }
}
