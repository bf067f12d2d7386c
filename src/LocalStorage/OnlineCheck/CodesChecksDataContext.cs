/*
 * Stores and reads the results of online code checks in a SQL Server Compact database through LINQ
 * to SQL. Code checks link to an online check by OnlineCheckId, and OGV, expiration and group rows
 * link to a code check by CodeCheckId. Each insert or lookup runs through
 * DatabaseHelper.ExecuteDatabaseOperation and touches one entity set. Two schema helpers run raw
 * commands on a connection the caller passes in: one creates the LocalChecks table, the other
 * makes two CodeChecks columns nullable. Deleting expired checks also deletes their linked code
 * checks in a single SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Data.SqlServerCe;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
    internal sealed class CodesChecksDataContext : DataContext
    {
        /// <summary>
        /// Static, yet reassigned each time a context is built; it is used only for logging in the
        /// schema helpers.
        /// </summary>
        private static ILog Log;

        public CodesChecksDataContext(IDbConnection connection) : base(connection)
        {
            Log = ServiceProvider.GetService<ILog>();
        }

        #region Private Properties

        /// <summary>
        /// GetTable returns the same table object for this context on each call, so all these
        /// tables share one change tracker and one SubmitChanges writes them all.
        /// </summary>
        private Table<OnlineCheckEntity> OnlineChecks => GetTable<OnlineCheckEntity>();

        private Table<OnlineCodeCheckEntity> CodeChecks => GetTable<OnlineCodeCheckEntity>();

        private Table<VariableExpirationEntity> VariableExpirations => GetTable<VariableExpirationEntity>();

        private Table<OgvEntity> Ogvs => GetTable<OgvEntity>();

        private Table<GroupIdEntity> GroupIds => GetTable<GroupIdEntity>();

        private Table<LocalCodeCheckEntity> LocalChecks => GetTable<LocalCodeCheckEntity>();

        #endregion


        #region Private Methods

        /// <summary>
        /// Any error from this probe, such as a missing table, is taken to mean the table is
        /// absent.
        /// </summary>
        private const string CheckLocalCheckTableIsExistsCommand = @"SELECT TOP 1 1 FROM [LocalChecks];";
        private const string CreateLocalCheckTableCommand = @"
            CREATE TABLE [LocalChecks]
            (
                [LocalCheckId] uniqueidentifier NOT NULL PRIMARY KEY,
                [Code] nvarchar(4000) NOT NULL,
                [DatabaseStatus] int NOT NULL,
                [DatabaseCodeCheckStatus] int NOT NULL,
                [PriceCodeCheckStatus] int NOT NULL,
                [ActualPrice] int NOT NULL,
                [DecodedPrice] int NULL
            );";

        /// <summary>
        /// The connection must already be open, because the commands run on it directly rather than
        /// through the context.
        /// </summary>
        internal void CreateLocalCheckTableIfNotExist(SqlCeConnection connection)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                var tableExist = true;
                var checkTableCommand = new SqlCeCommand(CheckLocalCheckTableIsExistsCommand, connection);
                try
                {
                    // ExecuteNonQuery is used only because it throws when the table is missing;
                    // the selected row is ignored.
                    checkTableCommand.ExecuteNonQuery();
                }
                catch (SqlCeException)
                {
                    tableExist = false;
                    Log.Warn($"LocalChecks table is not exist. Creating new table");
                }
                catch (Exception e)
                {
                    // A failure of any other kind also counts as a missing table, so the CREATE
                    // TABLE below is still attempted.
                    tableExist = false;
                    Log.Error($"Error occured while creating LocalChecks table", e);
                }

                if (tableExist)
                {
                    return;
                }

                // Runs only when the probe failed; an error from CREATE TABLE is not caught here.
                var createTableCommand = new SqlCeCommand(CreateLocalCheckTableCommand, connection);
                createTableCommand.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns a row when PrintView or Gtin in CodeChecks is still NOT NULL; when no row
        /// matches, ExecuteScalar returns null.
        /// </summary>
        private const string CheckColumnsCommand = @"
            SELECT TOP 1 1
            FROM information_schema.columns
            WHERE
                table_name = 'CodeChecks' AND
                is_nullable = 'NO' AND
                [column_name] in ('PrintView', 'Gtin')";

        private const string FixPrintViewColumnCommand = @"
            ALTER TABLE[CodeChecks] ALTER COLUMN[PrintView] nvarchar(4000) NULL";

        private const string FixGtinColumnCommand = @"
            ALTER TABLE[CodeChecks] ALTER COLUMN[Gtin] nvarchar(4000) NULL";

        internal void FixCodeCheckTableColumns(SqlCeConnection connection)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                var checkColumnsCommand = new SqlCeCommand(CheckColumnsCommand, connection);
                // Example: Gtin is already nullable but PrintView is NOT NULL, so one row comes
                // back, the scalar is not null, and both ALTER commands below run.
                var columnsIsNotFixed = checkColumnsCommand.ExecuteScalar() != null;
                if (!columnsIsNotFixed)
                {
                    return;
                }

                Log.Info("Fix code check table columns.");

                // PrintView is altered before Gtin; if the first ALTER throws, the second is not
                // attempted.
                var fixPrintViewCommand = new SqlCeCommand(FixPrintViewColumnCommand, connection);
                fixPrintViewCommand.ExecuteNonQuery();

                var fixGtinCommand = new SqlCeCommand(FixGtinColumnCommand, connection);
                fixGtinCommand.ExecuteNonQuery();
            });
        }

        #endregion


        #region Public Methods

        #region Insert

        /// <summary>
        /// Each Insert submits at once, so any other changes this context is tracking are written
        /// in the same SubmitChanges.
        /// </summary>
        public Guid Insert(OnlineCheckEntity onlineCheck)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                OnlineChecks.InsertOnSubmit(onlineCheck);
                SubmitChanges();
            });
            // The id is read from the entity after SubmitChanges, so it is whatever key the entity
            // holds once the insert has gone through.
            return onlineCheck.OnlineCheckId;
        }

        public Guid Insert(OnlineCodeCheckEntity codeCheck)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                CodeChecks.InsertOnSubmit(codeCheck);
                SubmitChanges();
            });
            return codeCheck.CodeCheckId;
        }

        public Guid Insert(OgvEntity ogv)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                Ogvs.InsertOnSubmit(ogv);
                SubmitChanges();
            });
            return ogv.CodeCheckOgvId;
        }

        public Guid Insert(VariableExpirationEntity variableExpiration)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                VariableExpirations.InsertOnSubmit(variableExpiration);
                SubmitChanges();
            });
            return variableExpiration.CodeCheckExpirationId;
        }

        public Guid Insert(GroupIdEntity groupId)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                GroupIds.InsertOnSubmit(groupId);
                SubmitChanges();
            });
            return groupId.CodeCheckGroupId;
        }

        public Guid Insert(LocalCodeCheckEntity localCheck)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                LocalChecks.Context.DatabaseExists();
                LocalChecks.InsertOnSubmit(localCheck);
                SubmitChanges();
            });
            return localCheck.LocalCheckId;
        }

        #endregion


        #region Get

        /// <summary>
        /// Returns null when no online check has this id.
        /// </summary>
        public OnlineCheckEntity GetOnlineCheckItem(Guid onlineCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                return OnlineChecks.FirstOrDefault(item => item.OnlineCheckId == onlineCheckId);
            });
        }

        /// <summary>
        /// Returns an empty list rather than null when nothing matches; ToList loads the rows
        /// before the wrapper returns.
        /// </summary>
        public List<OnlineCodeCheckEntity> GetOnlineCheckCodeItems(Guid onlineCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                return CodeChecks.Where(item => item.OnlineCheckId == onlineCheckId).ToList();
            });
        }

        public List<OgvEntity> GetCodeOgvs(Guid codeCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                return Ogvs.Where(item => item.CodeCheckId == codeCheckId).ToList();
            });
        }

        public List<VariableExpirationEntity> GetCodeVariableExpirations(Guid codeCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                return VariableExpirations.Where(item => item.CodeCheckId == codeCheckId).ToList();
            });
        }

        public List<GroupIdEntity> GetCodeGroupIds(Guid codeCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                return GroupIds.Where(item => item.CodeCheckId == codeCheckId).ToList();
            });
        }

        public LocalCodeCheckEntity GetLocalCodeCheckItem(Guid localCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                return LocalChecks.FirstOrDefault(item => item.LocalCheckId == localCheckId);
            });
        }

        #endregion

        /// <summary>
        /// This overload matches on the Cis column, so one code can return rows from several online
        /// checks.
        /// </summary>
        public List<OnlineCodeCheckEntity> GetOnlineCheckCodeItems(string code)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                return CodeChecks.Where(item => item.Cis == code).ToList();
            });
        }

        /// <summary>
        /// Example: two rows share this Cis and only the second allows sale, so Sold is set on the
        /// second and true is returned. With no such row nothing is written and the result is
        /// false. Only the first matching row is changed.
        /// </summary>
        public bool SetCodeIsSold(string code, bool isSold = true)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                var codeCheck = CodeChecks
                    .FirstOrDefault(item => item.Cis == code && item.IsSellAllowed == true);
                if (codeCheck == null)
                {
                    return false;
                }
                codeCheck.Sold = isSold;
                SubmitChanges();
                return true;
            });
        }

        /// <summary>
        /// Удаляет записи о проверки защищенных марок,
        /// если дата создания чека раньше переданной даты.
        /// </summary>
        /// <param name="expiredDate">Дата до которой удаляются записи.</param>
        /// <returns>Количество удаленных записей.</returns>
        public int DeleteExpiredOnlineChecks(DateTime expiredDate)
        {
            // The count and the loop below compare the full date and time, so the number returned
            // is the number of checks deleted.
            var totalCount = OnlineChecks.Count(_ => _.CheckDateTime < expiredDate);

            if (totalCount == 0)
            {
                // Если записей с такой датой нет, то и не удаляем ничего
                return 0;
            }

            // Walks every stored online check, not only the expired ones, and only queues
            // deletions; nothing is removed until SubmitChanges.
            foreach (var onlineCheckEntity in OnlineChecks)
            {
                // Checks from expiredDate on are kept, those later on the same day too.
                if (onlineCheckEntity.CheckDateTime >= expiredDate)
                {
                    continue;
                }

                OnlineChecks.DeleteOnSubmit(onlineCheckEntity);
                // Linked code checks are queued for deletion together with their parent; OGV,
                // expiration and group rows are not touched here.
                foreach (var codeCheck in CodeChecks.Where(_ => _.OnlineCheckId == onlineCheckEntity.OnlineCheckId))
                {
                    CodeChecks.DeleteOnSubmit(codeCheck);
                }
            }

            // One SubmitChanges applies every queued delete. The code-check rows removed with
            // their parents are not included in the returned number.
            SubmitChanges();
            return totalCount;
        }

        #endregion
    }
}
