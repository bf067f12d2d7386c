using System.Data.SqlServerCe;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    /// <summary>
    /// A single schema upgrade step with its own applicability test.
    /// </summary>
    public interface IUpgradeScript
    {
        bool IsNeedApply(SqlCeConnection connection);
        bool TryApply(SqlCeConnection connection);

        string ScriptName { get; }
        /// <summary>
        /// Sequence number that decides the order in which scripts run.
        /// </summary>
        int Number { get; }
    }
}
