/*
 * One SQL Server Compact schema upgrade step, named and numbered, that checks whether it is needed
 * and tries to apply itself over a given connection.
 */
using System.Data.SqlServerCe;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    public interface IUpgradeScript
    {
        bool IsNeedApply(SqlCeConnection connection);

        bool TryApply(SqlCeConnection connection);

        string ScriptName { get; }

        int Number { get; }
    }
}
