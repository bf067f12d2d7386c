/*
 * Brings the CodeChecks database schema up to date by running each registered upgrade script and
 * recording it in a separate UpgradeScripts database. The constructor resolves the log, builds
 * both file paths and connection strings under the plugin's data storage directory, and recreates
 * the UpgradeScripts database when its file is absent. UpgradeDatabase compares the registered
 * IUpgradeScript services with the names already recorded. It runs the remaining scripts in Number
 * order on one CodeChecks connection and records each script that applies successfully.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

    using SqlCeConnection = System.Data.SqlServerCe.SqlCeConnection;

    internal class DatabaseUpgradeService : IDatabaseUpgradeService
    {
        /// <summary>
        /// Both databases use this format, with {0} replaced by the full .sdf path.
        /// </summary>
        private const string ConnectionStringFormat = "Persist Security Info = False; Data Source = {0}; File Mode = 'Read Write'; Max Database Size = 2048; SSCE:Default Lock Timeout=300000; Flush interval = 1";

        private const string DbExtension = ".sdf";

        private const string CodeChecksDbName = "CodeChecks";
        private const string CodeChecksDbFileName = CodeChecksDbName + DbExtension;
        /// <summary>
        /// These static fields are reassigned by each constructor, so every instance points at the
        /// same two files.
        /// </summary>
        private static string CodeChecksDbFullPath;
        private static string CodeChecksConnectionString;

        private const string UpgradeScriptsDbName = "UpgradeScripts";
        private const string UpgradeScriptsDbFileName = UpgradeScriptsDbName + DbExtension;
        private static string UpgradeScriptsDbFullPath;
        private static string UpgradeScriptsConnectionString;
        
        /// <summary>
        /// Resolved once when the type is initialised, before any constructor runs.
        /// </summary>
        private static readonly string RootFolderName = ServiceProvider
                                                        .GetService<IPluginIntegrationService>()
                                                        .GetDataStorageDirectoryPath();

        private static ILog Log;

        private void CheckStorageFolder()
        {
            Directory.CreateDirectory(RootFolderName);

            // Only the UpgradeScripts file is checked here; this class never creates the
            // CodeChecks file.
            if (!File.Exists(UpgradeScriptsDbFullPath))
            {
                this.RecreateDatabaseAndTryRestoreDatabaseData();
            }
        }

        /// <summary>
        /// No rows are copied: the database is deleted and created empty, so afterwards every
        /// registered script counts as pending.
        /// </summary>
        private void RecreateDatabaseAndTryRestoreDatabaseData()
        {
            Log.Info("Started restoring DB");
            using (var upgradeScriptsDataContext = GetUpgradeScriptsDataContext(new SqlCeConnection(UpgradeScriptsConnectionString)))
            {
                Log.Info("Creating clean DB");
                // The connection is closed before DeleteDatabase so that the file is not held open
                // while it is removed.
                upgradeScriptsDataContext.Connection.Close();
                upgradeScriptsDataContext.DeleteDatabase();
                upgradeScriptsDataContext.CreateDatabase();
            }
        }
        
        private void PrepareEnvironment()
        {

            // Log must be set first, because CheckStorageFolder may log while it recreates the
            // database.
            Log = ServiceProvider.GetService<ILog>();

            UpgradeScriptsDbFullPath = Path.Combine(RootFolderName, UpgradeScriptsDbFileName);
            Log.InfoFormat("Path to db: {0}", UpgradeScriptsDbFullPath);

            // The connection string must exist before CheckStorageFolder, which opens a context
            // with it.
            UpgradeScriptsConnectionString = string.Format(ConnectionStringFormat, UpgradeScriptsDbFullPath);
            Log.InfoFormat("Connection string: {0}", UpgradeScriptsConnectionString);

            Log.Info("Check and open db..");
            this.CheckStorageFolder();
            Log.Info("Db opened");

            // The CodeChecks path is built only after the UpgradeScripts database is in place;
            // UpgradeDatabase opens its script connection with this string.
            CodeChecksDbFullPath = Path.Combine(RootFolderName, CodeChecksDbFileName);
            CodeChecksConnectionString = string.Format(ConnectionStringFormat, CodeChecksDbFullPath);
        }

        public DatabaseUpgradeService()
        {
            this.PrepareEnvironment();
        }

        private UpgradeScriptsDataContext GetUpgradeScriptsDataContext()
        {
            return new UpgradeScriptsDataContext(new SqlCeConnection(UpgradeScriptsConnectionString));
        }

        /// <summary>
        /// Throws ArgumentNullException for a null connection.
        /// </summary>
        private UpgradeScriptsDataContext GetUpgradeScriptsDataContext(SqlCeConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            return new UpgradeScriptsDataContext(connection);
        }

        /// <summary>
        /// Returns true when nothing is pending or every pending script was applied or skipped as
        /// not needed; returns false if any TryApply failed. An exception is logged and yields
        /// false; the scripts after it are not run.
        /// </summary>
        public bool UpgradeDatabase()
        {
            List<UpgradeScriptEntity> dbScripts;
            // Created before the early return but opened only when scripts are pending, so nothing
            // is opened when every script is already recorded.
            var connection = new SqlCeConnection(CodeChecksConnectionString);
            using (var upgradeScriptsDataContext = GetUpgradeScriptsDataContext())
            {
                dbScripts = upgradeScriptsDataContext.GetUpgradeScripts();
                // A script is pending when no recorded row has the same ScriptName. Example:
                // recorded {A} and registered A(1), B(3), C(2) give the pending list C, then B.
                var pendingScripts = ServiceProvider.GetServices<IUpgradeScript>()
                                                    .Where(script => dbScripts.All(dbScript => dbScript.ScriptName != script.ScriptName))
                                                    .OrderBy(c => c.Number)
                                                    .ToArray();

                if (!pendingScripts.Any())
                {
                    return true;
                }

                var isUpgradeFailed = false;
                connection.Open();

                try
                {
                    foreach (var script in pendingScripts)
                    {
                        // A skipped script is not recorded, so it is checked again on the next
                        // upgrade.
                        if (!script.IsNeedApply(connection))
                        {
                            Log.Warn("Upgrade script applying is not required. "
                                     + $"ScriptName: {script.ScriptName}, Number: {script.Number}");
                            continue;
                        }

                        // A failed script is also left unrecorded, and the scripts after it still
                        // run.
                        if (!script.TryApply(connection))
                        {
                            Log.Error("Upgrade script applying was failed. "
                                      + $"ScriptName: {script.ScriptName}, Number: {script.Number}");
                            isUpgradeFailed = true;
                            continue;
                        }

                        // The execution time is stored in UTC.
                        var appliedScriptEntity = UpgradeScriptEntitiesConverters.ToEntity(script, DateTime.UtcNow);
                        Log.Info("Upgrade script applied succesfully. "
                                 + $"ScriptName: {appliedScriptEntity.ScriptName}, Number: {appliedScriptEntity.Number}, "
                                 + $"ExecutionDate: {appliedScriptEntity.ExecutionDate}");
                        // Each script is recorded right after it succeeds, so an exception in a
                        // later script leaves the earlier records in place.
                        upgradeScriptsDataContext.Insert(appliedScriptEntity);
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Database upgrade failed with exception", e);
                    isUpgradeFailed = true;
                }
                finally
                {
                    // Closes the CodeChecks connection whatever the outcome.
                    connection.Close();
                }

                return !isUpgradeFailed;
            }
        }
    }
}
