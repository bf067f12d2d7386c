/*
 * One config migration step: it tells whether a config needs it, turns an old config into a new
 * one, and is ranked by MigrationOrder.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    public interface IConfigMigration
    {
        bool IsNeedApplyMigration(IConfig config);
        IConfig Migrate(IConfig oldConfig);
        int MigrationOrder { get; }
    }
}
