/*
 * Persists online and local marking-code check results in a SQL Server Compact database file kept
 * in the plugin's data storage directory. The constructor resolves the log, builds the file path
 * and connection string into static fields, and makes sure the file and its tables exist. Every
 * public method then opens a fresh data context from that connection string and converts between
 * models and entities through the StorageEntitiesConverters extensions. It disposes the context
 * before returning. An online check is stored as a header row, one row per code, and child rows
 * for group ids, Ogv values and variable expirations, which the read methods put back together.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage
{
    /// <summary>
    /// Хранилище кодов проверки
    /// </summary>
    internal sealed class CodesChecksStorageService : ICodesChecksStorageService
    {
        /// <summary>
        /// Resolved once when the type is first used, before any constructor runs, so
        /// IPluginIntegrationService must already be registered in ServiceProvider. A failure here
        /// surfaces as a TypeInitializationException.
        /// </summary>
        private static readonly string RootFolderName = ServiceProvider
            .GetService<IPluginIntegrationService>()
            .GetDataStorageDirectoryPath();

        #region DB fields
        /// <summary>
        /// Name of database.
        /// </summary>
        private const string DbName = "CodeChecks";

        /// <summary>
		/// Extension of file of database.
		/// </summary>
		private const string DbExtension = ".sdf";

        /// <summary>
        /// Name of file of database.
        /// </summary>
        private const string DbFileName = DbName + DbExtension;

        /// <summary>
		/// Format of connection string to database.
		/// </summary>
		private const string ConnectionStringFormat =
            "Persist Security Info = False; " +
            "Data Source = {0}; " +
            "File Mode = 'Read Write'; " +
            "Max Database Size = 2048; " +
            "SSCE:Default Lock Timeout=300000; " +
            "Flush interval = 1";
        #endregion

        /// <summary>
        /// Connection string to database.
        /// </summary>
        private static string ConnectionString;

        /// <summary>
        /// Static and shared by all instances. PrepareEnvironment sets it, along with
        /// ConnectionString, on each construction; both derive only from RootFolderName and the
        /// constants, so rebuilding them gives the same values.
        /// </summary>
        private static string DatabaseFileFullPath;
        /// <summary>
        /// Resolved in PrepareEnvironment rather than at declaration, so it stays null until the
        /// first instance is constructed.
        /// </summary>
        private static ILog Log;

        /// <summary>
        /// Makes sure the directory, the database file and the tables exist. Order matters: the
        /// directory must exist before the file can be created, and the file must exist before the
        /// connection is opened for the table steps.
        /// </summary>
        private void CheckStorageFolder()
        {
            Directory.CreateDirectory(RootFolderName);

            // Only a missing file triggers recreation; an existing file is reused as is, and only
            // its tables are checked below.
            if (!File.Exists(DatabaseFileFullPath))
                RecreateDatabaseAndTryRestoreDatabaseData();

            var connection = new SqlCeConnection(ConnectionString);
            using (var context = GetDataContext(connection))
            {
                // The table helpers are handed this same connection, so it is opened here before
                // they run and closed after them.
                connection.Open();

                context.CreateLocalCheckTableIfNotExist(connection);
                // Runs on every construction, for an existing file as well as a new one, after the
                // table creation step.
                context.FixCodeCheckTableColumns(connection);

                connection.Close();
            }
        }

        /// <summary>
        /// Called only when the file is missing. The context is disposed after CreateDatabase, so
        /// the new empty file is left closed for CheckStorageFolder to reopen.
        /// </summary>
        private void RecreateDatabaseAndTryRestoreDatabaseData()
        {
            Log.Info("Started restoring DB");
            var connection = new SqlCeConnection(ConnectionString);

            using (var context = GetDataContext(connection))
            {
                Log.Info("Creating clean DB");
                context.Connection.Close();
                // Deleting first leaves the path free for CreateDatabase.
                context.DeleteDatabase();
                context.CreateDatabase();
            }
        }

        /// <summary>
        /// Must run before any other member, since every data context is built from the
        /// ConnectionString set here.
        /// </summary>
        private void PrepareEnvironment()
        {
            Log = ServiceProvider.GetService<ILog>();
            DatabaseFileFullPath = Path.Combine(RootFolderName, DbFileName);
            Log.InfoFormat("Path to db: {0}", DatabaseFileFullPath);

            // The file path becomes the Data Source. Max Database Size is in megabytes, the lock
            // timeout is in milliseconds (300000 ms is 5 minutes), and the flush interval is in
            // seconds.
            ConnectionString = string.Format(ConnectionStringFormat, DatabaseFileFullPath);
            Log.InfoFormat("Connection string: {0}", ConnectionString);

            Log.Info("Check and open db..");
            CheckStorageFolder();
            Log.Info("Db opened");
        }

        /// <summary>
        /// File and schema preparation happens synchronously here, so constructing the service can
        /// throw if the folder or database cannot be prepared.
        /// </summary>
        public CodesChecksStorageService()
        {
            PrepareEnvironment();
        }

        /// <summary>
        /// Each call builds a new connection, so contexts never share one; callers dispose the
        /// context with using.
        /// </summary>
        private CodesChecksDataContext GetDataContext()
        {
            var connection = new SqlCeConnection(ConnectionString);
            return new CodesChecksDataContext(connection);
        }

        /// <summary>
        /// Used where the caller must hold and open the connection itself, as in CheckStorageFolder
        /// and the database recreation.
        /// </summary>
        private CodesChecksDataContext GetDataContext(SqlCeConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            return new CodesChecksDataContext(connection);
        }

        /// <summary>
        /// Loads the three child collections of one code check row through the caller's context, so
        /// they are read alongside the code row. Ogv values come back as ints and are cast to the
        /// enum. Variable expirations become a dictionary keyed by Number, so two rows with the
        /// same Number make Dictionary.Add throw ArgumentException.
        /// </summary>
        private void ReadCodeAdditionalInfo(CodesChecksDataContext context,
            OnlineCodeCheckResultModel codeCheckResultModel, Guid codeCheckId)
        {
            codeCheckResultModel.GroupIds = context.GetCodeGroupIds(codeCheckId)
                .Select(c => c.GroupId)
                .ToArray();

            codeCheckResultModel.Ogvs = context.GetCodeOgvs(codeCheckId)
                .Select(c => (Ogv)c.Ogv)
                .ToArray();

            var variableExpirationEntities = context.GetCodeVariableExpirations(codeCheckId);
            var dictionary = new System.Collections.Generic.Dictionary<string, DateTime>();

            foreach (var variableExpirationEntity in variableExpirationEntities)
                dictionary.Add(variableExpirationEntity.Number, variableExpirationEntity.ExpirationDate);

            codeCheckResultModel.VariableExpirations = dictionary;
        }

        #region Online Check Storage

        /// <inheritdoc />
        public Guid Insert(OnlineCheckResultModel onlineCheck)
        {
            // The returned Guid is the header id that Insert(codeCheck, onlineCheckId) takes for
            // each code row.
            using (var context = GetDataContext())
            {
                var checkEntity = onlineCheck.ToEntity();
                return context.Insert(checkEntity);
            }
        }

        /// <inheritdoc />
        public Guid Insert(OnlineCodeCheckResultModel codeCheck, Guid onlineCheckId)
        {
            using (var context = GetDataContext())
            {
                var codeCheckEntity = codeCheck.ToEntity(onlineCheckId);
                // The code row is written first because its returned id is the CodeCheckId stamped
                // on every child row below.
                var codeCheckEntityId = context.Insert(codeCheckEntity);

                // Each child goes through the matching Insert overload, which opens its own data
                // context. Null collections are skipped, so a code with no group ids, Ogvs or
                // expirations stores only its main row.
                if (codeCheck.GroupIds != null)
                    foreach (var groupId in codeCheck.GroupIds)
                        Insert(groupId, codeCheckEntityId);

                if (codeCheck.Ogvs != null)
                    foreach (var ogv in codeCheck.Ogvs)
                        Insert(ogv, codeCheckEntityId);

                if (codeCheck.VariableExpirations != null)
                    foreach (var variableExpiration in codeCheck.VariableExpirations)
                        Insert(variableExpiration, codeCheckEntityId);

                return codeCheckEntityId;
            }
        }

        /// <inheritdoc />
        public void Insert(Ogv ogv, Guid onlineCodeCheckId)
        {
            using (var context = GetDataContext())
            {
                // Stored as the enum's integer value; ReadCodeAdditionalInfo casts it back.
                var groupIdEntity = ogv.ToEntity(onlineCodeCheckId);
                context.Insert(groupIdEntity);
            }
        }

        /// <inheritdoc />
        public void Insert(System.Collections.Generic.KeyValuePair<string, DateTime> variableExpiration, Guid onlineCodeCheckId)
        {
            using (var context = GetDataContext())
            {
                // The key becomes Number and the value ExpirationDate, giving one row per
                // dictionary entry.
                var groupIdEntity = variableExpiration.ToEntity(onlineCodeCheckId);
                context.Insert(groupIdEntity);
            }
        }

        /// <inheritdoc />
        public void Insert(int groupId, Guid onlineCodeCheckId)
        {
            using (var context = GetDataContext())
            {
                // One row per group id, linked to the code check row by onlineCodeCheckId.
                var groupIdEntity = groupId.ToEntity(onlineCodeCheckId);
                context.Insert(groupIdEntity);
            }
        }

        /// <inheritdoc />
        public OnlineCheckResultModel GetOnlineCheckItem(Guid onlineCheckId)
        {
            using (var context = GetDataContext())
            {
                // Returns only the header, with Codes null because this CreateModel overload sets
                // it so; GetOnlineCheckItemWithCodes adds the per-code rows.
                var checkEntity = context.GetOnlineCheckItem(onlineCheckId);
                return checkEntity.CreateModel();
            }
        }

        /// <inheritdoc />
        public OnlineCheckResultModel GetOnlineCheckItemWithCodes(Guid onlineCheckId)
        {
            using (var context = GetDataContext())
            {
                // Header and codes are read in one context, and each code gets its child
                // collections before being added. Codes is assigned last because the header's
                // CreateModel sets it to null.
                var checkEntity = context.GetOnlineCheckItem(onlineCheckId);
                var codeEntities = context.GetOnlineCheckCodeItems(onlineCheckId);
                var codeCheckResultModels = new System.Collections.Generic.List<OnlineCodeCheckResultModel>();
                
                foreach (var codeCheck in codeEntities)
                {
                    var codeCheckResultModel = codeCheck.CreateModel();
                    ReadCodeAdditionalInfo(context, codeCheckResultModel, codeCheck.CodeCheckId);
                    codeCheckResultModels.Add(codeCheckResultModel);
                }

                var result = checkEntity.CreateModel();
                result.Codes = codeCheckResultModels;
                return result;
            }
        }

        /// <inheritdoc />
        public System.Collections.Generic.List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(Guid onlineCheckId)
        {
            using (var context = GetDataContext())
            {
                // Same per-code assembly as GetOnlineCheckItemWithCodes, without reading the
                // header row.
                var codeCheckEntities = context.GetOnlineCheckCodeItems(onlineCheckId);
                var resultModels = new System.Collections.Generic.List<OnlineCodeCheckResultModel>();

                foreach (var codeCheckEntity in codeCheckEntities)
                {
                    var codeCheckResultModel = codeCheckEntity.CreateModel();
                    ReadCodeAdditionalInfo(context, codeCheckResultModel, codeCheckEntity.CodeCheckId);
                    resultModels.Add(codeCheckResultModel);
                }
                
                return resultModels;
            }
        }

        /// <inheritdoc />
        public System.Collections.Generic.List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(string code)
        {
            using (var context = GetDataContext())
            {
                // Looks up rows by code value instead of header id; each matching row gets its
                // child collections the same way as in the id-based overload.
                var codeCheckEntities = context.GetOnlineCheckCodeItems(code);
                var resultModels = new System.Collections.Generic.List<OnlineCodeCheckResultModel>();

                foreach (var codeCheckEntity in codeCheckEntities)
                {
                    var codeCheckResultModel = codeCheckEntity.CreateModel();
                    ReadCodeAdditionalInfo(context, codeCheckResultModel, codeCheckEntity.CodeCheckId);
                    resultModels.Add(codeCheckResultModel);
                }
                
                return resultModels;
            }
        }
        
        #endregion

        #region Local check storage

        /// <inheritdoc />
        public Guid Insert(LocalCodeCheckResultModel localCheck)
        {
            using (var context = GetDataContext())
            {
                // A local check is a single row with no child tables, so the returned id is the
                // only handle for GetLocalCheckItem.
                var codeCheckEntity = localCheck.ToEntity();
                return context.Insert(codeCheckEntity);
            }
        }

        /// <inheritdoc />
        public LocalCodeCheckResultModel GetLocalCheckItem(Guid localCheckId)
        {
            using (var context = GetDataContext())
            {
                var checkEntity = context.GetLocalCodeCheckItem(localCheckId);
                return checkEntity.CreateModel();
            }
        }

        #endregion

        /// <inheritdoc />
        public bool SetCodeIsSold(string code, bool isSold = true)
        {
            using (var context = GetDataContext())
            {
                // isSold defaults to true, so a call with only the code marks it sold, while
                // passing false clears the mark.
                var result = context.SetCodeIsSold(code, isSold);
                return result;
            }
        }

        /// <inheritdoc />
        public int DeleteExpiredOnlineChecks(DateTime expiredDate)
        {
            using (var context = GetDataContext())
            {
                // The count comes straight from the context's delete, so zero means no row matched
                // the threshold.
                var result = context.DeleteExpiredOnlineChecks(expiredDate);
                return result;
            }
        }
    }
}
