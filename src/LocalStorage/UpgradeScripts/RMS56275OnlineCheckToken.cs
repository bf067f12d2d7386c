/*
 * Upgrade script number 1, which adds a nullable GisMtRequestToken text column after checking
 * information_schema for whether the column already exists. It is shared through a static instance
 * created on first use. TryApply reports failure by logging and returning false instead of
 * throwing.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    using System;

    using Services;

    using SqlCeConnection = System.Data.SqlServerCe.SqlCeConnection;
    using SqlCeCommand = System.Data.SqlServerCe.SqlCeCommand;

    /// <summary>
    /// Добавляет поле "токен" в таблицу "онлайн-проверки"
    /// </summary>
    internal class RMS56275OnlineCheckToken : IUpgradeScript
    {
        private readonly ILog Log;

        private static RMS56275OnlineCheckToken instance;
        /// <summary>
        /// Returns a single row with the value 1 when the column exists, and no row otherwise.
        /// </summary>
        private const string CheckTokenColumnIsExistsCommand = @"
            SELECT 1 FROM Information_SCHEMA.columns
            WHERE TABLE_NAME = 'CodesChecks' AND COLUMN_NAME = 'GisMtRequestToken'";
        private const string CreateOnlineCheckTokenCommand = @"
            ALTER TABLE [CodesChecks]
            ADD [GisMtRequestToken] nvarchar(4000) NULL";

        private RMS56275OnlineCheckToken()
        {
            this.Log = ServiceProvider.GetService<ILog>();
        }
        
        public bool IsNeedApply(SqlCeConnection connection)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                using (var command = new SqlCeCommand(CheckTokenColumnIsExistsCommand, connection))
                {
                    var result = command.ExecuteScalar();
                    // ExecuteScalar gives null when no row matches, so the script is needed in
                    // that case; only an int value of 1 means the column exists.
                    return !(result is int && (int)result == 1);
                }
            });
        }

        public bool TryApply(SqlCeConnection connection)
        {
            using (var command = new SqlCeCommand(CreateOnlineCheckTokenCommand, connection))
            {
                try
                {
                    command.ExecuteNonQuery();
                    return true;
                }
                catch (Exception e)
                {
                    // Any exception is logged and turned into false, so DatabaseUpgradeService
                    // goes on with the later scripts.
                    this.Log.Error("An error occured in applying upgrade script. Name: " + this.ScriptName, e);
                    return false;
                }
            }
        }

        /// <summary>
        /// This name is the key stored in UpgradeScripts; changing it makes the script pending
        /// again.
        /// </summary>
        public string ScriptName => "AddOnlineCheckTokenColumn";

        public int Number => 1;

        /// <summary>
        /// Creates the instance on first use and returns that same instance afterwards.
        /// </summary>
        public static RMS56275OnlineCheckToken Instance => instance ?? (instance = new RMS56275OnlineCheckToken());
    }
}
