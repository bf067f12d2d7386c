/*
 * Stores online and local check results in a SQL Server Compact database file under the plugin's
 * data directory, using LINQ to SQL entity mappings. The constructor resolves the logger and
 * builds the file path and connection string into static fields. It then creates the folder,
 * creates a fresh database when the file is missing, and runs the schema helpers. Every public
 * method opens its own data context on a new connection and disposes it before returning. Insert
 * methods convert models to entities through CheckEntitiesConverters, and read methods convert
 * back and attach each code's group ids, Ogvs and variable expirations.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
	internal sealed class CodesChecksStorageService : ICodesChecksStorageService
    {
        #region Constants

        /// <summary>
        /// Gives the file name CodeChecks.sdf, placed directly in RootFolderName.
        /// </summary>
        private const string DbName = "CodeChecks";
        private const string DbExtension = ".sdf";
        private const string DbFileName = DbName + DbExtension;

        /// <summary>
        /// Max Database Size is in megabytes, Default Lock Timeout in milliseconds (300000 ms is
        /// five minutes) and Flush interval in seconds; {0} takes the database file path.
        /// </summary>
        private const string ConnectionStringFormat =
            "Persist Security Info = False; Data Source = {0}; File Mode = 'Read Write'; " +
            "Max Database Size = 2048; SSCE:Default Lock Timeout=300000; Flush interval = 1";

        #endregion

        #region Static fields and constants

        /// <summary>
        /// PrepareEnvironment sets these statics, and every instance shares them; the latest
        /// constructor call wins.
        /// </summary>
        private static string ConnectionString;
        private static string DatabaseFileFullPath;
        /// <summary>
        /// Resolved once when the type is first used, so the integration service must already be
        /// registered in ServiceProvider by then.
        /// </summary>
        private static readonly string RootFolderName = ServiceProvider
            .GetService<IPluginIntegrationService>()
            .GetDataStorageDirectoryPath();
        private static ILog Log;
        #endregion

        #region Instance methods

        /// <summary>
        /// Directory.CreateDirectory does nothing when the folder already exists. The two schema
        /// helpers run at every start, also for an existing file, on one explicitly opened
        /// connection that is closed before the context is disposed.
        /// </summary>
        private void CheckStorageFolder()
        {
            Directory.CreateDirectory(RootFolderName);

            if (!File.Exists(DatabaseFileFullPath))
            {
                RecreateDatabaseAndTryRestoreDatabaseData();
            }

            var creatingConnection = new SqlCeConnection(ConnectionString);
            using (var db = GetDataContext(creatingConnection))
            {
                creatingConnection.Open();

                db.CreateLocalCheckTableIfNotExist(creatingConnection);
                db.FixCodeCheckTableColumns(creatingConnection);

                creatingConnection.Close();
            }
        }

        /// <summary>
        /// Closes the context's connection and then deletes and recreates the database at the path,
        /// ending with an empty database built from the mapped tables.
        /// </summary>
        private void RecreateDatabaseAndTryRestoreDatabaseData()
        {
            Log.Info("Started restoring DB");
            using (var db = GetDataContext(new SqlCeConnection(ConnectionString)))
            {
                Log.Info("Creating clean DB");
                db.Connection.Close();
                db.DeleteDatabase();
                db.CreateDatabase();
            }
        }

        /// <summary>
        /// Order matters: Log must be set first because CheckStorageFolder and the recreate step
        /// log through it, and ConnectionString must exist before any context is opened.
        /// </summary>
        private void PrepareEnvironment()
        {
            Log = ServiceProvider.GetService<ILog>();
            DatabaseFileFullPath = Path.Combine(RootFolderName, DbFileName);
            Log.InfoFormat("Path to db: {0}", DatabaseFileFullPath);

            ConnectionString = string.Format(ConnectionStringFormat, DatabaseFileFullPath);
            Log.InfoFormat("Connection string: {0}",ConnectionString);

            Log.Info("Check and open db..");
            CheckStorageFolder();
            Log.Info("Db opened");
        }

        public CodesChecksStorageService()
        {
            PrepareEnvironment();
        }

        #endregion

        #region Common data contexts getters

        /// <summary>
        /// Builds a context on a fresh connection from the shared connection string; each caller
        /// disposes it with using.
        /// </summary>
        private CodesChecksDataContext GetDataContext()
        {
            return new CodesChecksDataContext(new SqlCeConnection(ConnectionString));
        }

        /// <summary>
        /// A null connection throws ArgumentNullException instead of building a context without
        /// one.
        /// </summary>
        private CodesChecksDataContext GetDataContext(SqlCeConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            return new CodesChecksDataContext(connection);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fills the three list properties from child tables keyed by codeCheckId, casting Ogv ints
        /// to the Ogv enum. Variable expirations go into a new dictionary via Add, so two rows with
        /// the same Number for one code throw ArgumentException.
        /// </summary>
        private void ReadCodeAdditionalInfo(CodesChecksDataContext context, OnlineCodeCheckResultModel codeCheckResultModel, Guid codeCheckId)
        {
            codeCheckResultModel.GroupIds = context.GetCodeGroupIds(codeCheckId)
                .Select(c=>c.GroupId)
                .ToArray();

            codeCheckResultModel.Ogvs = context.GetCodeOgvs(codeCheckId)
                .Select(c=>(Ogv)c.Ogv)
                .ToArray();

            var variableExpirationEntities = context.GetCodeVariableExpirations(codeCheckId);
            var variableExpirationsDictionary = new Dictionary<string, DateTime>();

            foreach (var variableExpirationEntity in variableExpirationEntities)
            {
                variableExpirationsDictionary.Add(variableExpirationEntity.Number, variableExpirationEntity.ExpirationDate);
            }

            codeCheckResultModel.VariableExpirations = variableExpirationsDictionary;
        }
        #endregion

        #region Online insert methods

        /// <summary>
        /// Returns the Guid that the context's Insert reports for the new row.
        /// </summary>
        public Guid Insert(OnlineCheckResultModel onlineCheck)
        {
            using (var context = GetDataContext())
            {
                var onlineCheckEntity = CheckEntitiesConverters.ToEntity(onlineCheck);
                return context.Insert(onlineCheckEntity);
            }
        }

        /// <summary>
        /// Writes the code row first to get its id, then writes each group id, Ogv and variable
        /// expiration as a child row; a null list is skipped. Each child insert opens its own
        /// context and connection instead of reusing this one.
        /// </summary>
        public Guid Insert(OnlineCodeCheckResultModel codeCheck, Guid onlineCheckId)
        {
            using (var context = GetDataContext())
            {
                var onlineCodeCheckEntity = CheckEntitiesConverters.ToEntity(codeCheck, onlineCheckId);
                var codeCheckId = context.Insert(onlineCodeCheckEntity);
                
                if(codeCheck.GroupIds != null)
                    foreach (var groupId in codeCheck.GroupIds)
                    {
                        Insert(groupId, codeCheckId);
                    }

                if(codeCheck.Ogvs != null)
                    foreach (var ogv in codeCheck.Ogvs)
                    {
                        Insert(ogv, codeCheckId);
                    }

                if(codeCheck.VariableExpirations != null)
                    foreach (var variableExpiration in codeCheck.VariableExpirations)
                    {
                        Insert(variableExpiration, codeCheckId);
                    }

                return codeCheckId;
            }
        }

        public void Insert(Ogv ogv, Guid onlineCodeCheckId)
        {
            using (var context = GetDataContext())
            {
                var ogvEntity = CheckEntitiesConverters.ToEntity(ogv, onlineCodeCheckId);
                context.Insert(ogvEntity);
            }
        }

        public void Insert(KeyValuePair<string, DateTime> variableExpiration, Guid onlineCodeCheckId)
        {
            using (var context = GetDataContext())
            {
                var variableExpirationEntity = CheckEntitiesConverters.ToEntity(variableExpiration, onlineCodeCheckId);
                context.Insert(variableExpirationEntity);
            }
        }

        public void Insert(int groupId, Guid onlineCodeCheckId)
        {
            using (var context = GetDataContext())
            {
                var groupIdEntity = CheckEntitiesConverters.ToEntity(groupId, onlineCodeCheckId);
                context.Insert(groupIdEntity);
            }
        }
        #endregion

        #region Local insert methods

        /// <summary>
        /// Returns the key the context reports for the new LocalChecks row.
        /// </summary>
        public Guid Insert(LocalCodeCheckResultModel localCheck)
        {
            using (var context = GetDataContext())
            {
                var localCodeCheckEntity = CheckEntitiesConverters.ToEntity(localCheck);
                return context.Insert(localCodeCheckEntity);
            }
        }

        #endregion

        #region Get methods

        public OnlineCheckResultModel GetOnlineCheckItem(Guid onlineCheckId)
        {
            using (var context = GetDataContext())
            {
                var onlineCheckEntity = context.GetOnlineCheckItem(onlineCheckId);
                return CheckEntitiesConverters.CreateModel(onlineCheckEntity);
            }
        }

        /// <summary>
        /// The codes come back with their additional info (group ids, OGVs, variable expirations).
        /// </summary>
        public OnlineCheckResultModel GetOnlineCheckItemWithCodes(Guid onlineCheckId)
        {
            // All reads share one context. The code rows are converted with their additional info
            // first, and that list is then attached to the converted check as Codes.
            using (var context = GetDataContext())
            {
                var onlineCheckEntity = context.GetOnlineCheckItem(onlineCheckId);
                var onlineCodeCheckEntities = context.GetOnlineCheckCodeItems(onlineCheckId);
                var onlineCodeCheckModels = new List<OnlineCodeCheckResultModel>();

                foreach (var onlineCodeCheckEntity in onlineCodeCheckEntities)
                {
                    var onlineCodeCheckModel = CheckEntitiesConverters.CreateModel(onlineCodeCheckEntity);
                    ReadCodeAdditionalInfo(context, onlineCodeCheckModel, onlineCodeCheckEntity.CodeCheckId);
                    onlineCodeCheckModels.Add(onlineCodeCheckModel);
                }

                var onlineCheckModel = CheckEntitiesConverters.CreateModel(onlineCheckEntity);
                onlineCheckModel.Codes = onlineCodeCheckModels;
                return onlineCheckModel;
            }
        }

        /// <summary>
        /// Selects code rows by the id of their parent online check.
        /// </summary>
        public List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(Guid onlineCheckId)
        {
            using (var context = GetDataContext())
            {
                List<OnlineCodeCheckEntity> onlineCodeCheckEntities = context.GetOnlineCheckCodeItems(onlineCheckId);
                var onlineCodeCheckModels = new List<OnlineCodeCheckResultModel>();

                foreach (var onlineCodeCheckEntity in onlineCodeCheckEntities)
                {
                    var onlineCodeCheckModel = CheckEntitiesConverters.CreateModel(onlineCodeCheckEntity);
                    ReadCodeAdditionalInfo(context, onlineCodeCheckModel, onlineCodeCheckEntity.CodeCheckId);
                    onlineCodeCheckModels.Add(onlineCodeCheckModel);
                }

                return onlineCodeCheckModels;
            }
        }

        /// <summary>
        /// Does the same conversion as the id overload, but selects the rows by the code string.
        /// </summary>
        public List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(string code)
        {
            using (var context = GetDataContext())
            {
                List<OnlineCodeCheckEntity> onlineCodeCheckEntities = context.GetOnlineCheckCodeItems(code);
                var onlineCodeCheckModels = new List<OnlineCodeCheckResultModel>();

                foreach (var onlineCodeCheckEntity in onlineCodeCheckEntities)
                {
                    var onlineCodeCheckModel = CheckEntitiesConverters.CreateModel(onlineCodeCheckEntity);
                    ReadCodeAdditionalInfo(context, onlineCodeCheckModel, onlineCodeCheckEntity.CodeCheckId);
                    onlineCodeCheckModels.Add(onlineCodeCheckModel);
                }

                return onlineCodeCheckModels;
            }
        }

        /// <summary>
        /// Converts the LocalChecks row with this key back into a result model.
        /// </summary>
        public LocalCodeCheckResultModel GetLocalCheckItem(Guid localCheckId)
        {
            using (var context = GetDataContext())
            {
                return CheckEntitiesConverters.CreateModel(context.GetLocalCodeCheckItem(localCheckId));
            }
        }
        #endregion

        #region Sold methods

        /// <summary>
        /// Passes the flag to the context and returns whatever success value the context reports.
        /// </summary>
        public bool SetCodeIsSold(string code, bool isSold = true)
        {
            using (var context = GetDataContext())
            {
                return context.SetCodeIsSold(code, isSold);
            }
        }
        #endregion

        #region Delete methods

        /// <summary>
        /// Returns the number that the context's delete reports for expiredDate.
        /// </summary>
        public int DeleteExpiredOnlineChecks(DateTime expiredDate)
        {
            using (var context = GetDataContext())
            {
                return context.DeleteExpiredOnlineChecks(expiredDate);
            }
        }
        #endregion
    }
}
