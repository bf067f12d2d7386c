/*
 * Migration step between configuration versions: it tests whether a config needs it, returns the
 * migrated config, and is ordered by MigrationOrder.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    public interface IConfigMigration
    {
        bool IsNeedApplyMigration(IVersionConfig config);
        IVersionConfig Migrate(IVersionConfig oldConfig);

        int MigrationOrder { get; }
    }
}
