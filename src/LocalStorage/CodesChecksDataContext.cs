/*
 * Wraps a LINQ to SQL DataContext over a SQL Server Compact database holding online checks with
 * their per-code rows, OGV, variable-expiration and group-id rows, and local code checks. Two
 * schema helpers take an open SqlCeConnection and prepare the database: one creates the
 * LocalChecks table when a probe query fails, and the other makes the PrintView and Gtin columns
 * of CodeChecks nullable. Each Insert overload submits one entity at once through a typed table
 * property. The lookup methods filter those tables by check id, code-check id or code string.
 * Expired online checks are removed together with their code-check rows in a single submit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlServerCe;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage
{
    /// <summary>
    /// Most members run their work through DatabaseHelper.ExecuteDatabaseOperation;
    /// DeleteExpiredOnlineChecks queries and submits directly.
    /// </summary>
    internal sealed class CodesChecksDataContext : DataContext
    {
        /// <summary>
        /// Used only as an existence probe: the query fails when LocalChecks is missing and
        /// succeeds even when the table is empty.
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
        /// Yields a row when PrintView or Gtin in CodeChecks is still non-nullable, and no row once
        /// both allow NULL.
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
        /// <summary>
        /// Static, yet reassigned in the constructor, so every instance shares the logger resolved
        /// by the most recent construction.
        /// </summary>
        private static ILog Log;

        public CodesChecksDataContext(IDbConnection connection)
            : base(connection)
        {
            Log = ServiceProvider.GetService<ILog>();
        }

        /// <summary>
        /// The connection is passed in and used as given, so it must already be open.
        /// </summary>
        internal void CreateLocalCheckTableIfNotExist(SqlCeConnection connection)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                var tableExists = true;
                
                var command = new SqlCeCommand(CheckLocalCheckTableIsExistsCommand, connection);
                try
                {
                    // Only the throw matters here; ExecuteNonQuery's result is ignored.
                    command.ExecuteNonQuery();
                }
                catch (SqlCeException)
                {
                    // A SqlCeException from the probe is taken to mean the table does not exist.
                    tableExists = false;
                    Log.Warn("LocalChecks table is not exist. Creating new table");
                }
                catch (Exception e)
                {
                    // Any other failure is logged as an error but still leads to the create
                    // attempt below.
                    tableExists = false;
                    Log.Error("Error occured while creating LocalChecks table", e);
                }

                if (tableExists)
                    return;

                // Runs only after a failed probe, so an existing table is never recreated.
                command = new SqlCeCommand(CreateLocalCheckTableCommand, connection);
                command.ExecuteNonQuery();
            });
        }
        
        internal void FixCodeCheckTableColumns(SqlCeConnection connection)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                var command = new SqlCeCommand(CheckColumnsCommand, connection);

                // ExecuteScalar returns null when the check query finds no row, meaning neither
                // column needs changing.
                var needFix = command.ExecuteScalar();
                if (needFix == null)
                {
                    return;
                }

                Log.Info("Fix code check table columns.");

                // Both ALTER statements run together. For example, if only Gtin is non-nullable,
                // the probe still returns a row, and PrintView is altered as well.
                command = new SqlCeCommand(FixPrintViewColumnCommand, connection);
                command.ExecuteNonQuery();

                command = new SqlCeCommand(FixGtinColumnCommand, connection);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Each typed property calls GetTable on every access, and the Insert, query and delete
        /// methods all build on them.
        /// </summary>
        private Table<OnlineCheckEntity> OnlineChecks
        {
            get
            {
                return GetTable<OnlineCheckEntity>();
            }
        }
            
        private Table<OnlineCodeCheckEntity> CodeChecks
        {
            get
            {
                return GetTable<OnlineCodeCheckEntity>();
            }
        }

        private Table<VariableExpirationEntity> VariableExpirations
        {
            get
            {
                return GetTable<VariableExpirationEntity>();
            }
        }

        private Table<OgvEntity> Ogvs
        {
            get
            {
                return GetTable<OgvEntity>();
            }
        }

        private Table<GroupIdEntity> GroupIds
        {
            get
            {
                return GetTable<GroupIdEntity>();
            }
        }

        private Table<LocalCodeCheckEntity> LocalChecks
        {
            get
            {
                return GetTable<LocalCodeCheckEntity>();
            }
        }

        /// <summary>
        /// Queues the entity and submits straight away. The returned id is read from the entity
        /// after the operation finishes.
        /// </summary>
        public Guid Insert(OnlineCheckEntity onlineCheck)
        {
            DatabaseHelper.ExecuteDatabaseOperation(delegate
            {
                OnlineChecks.InsertOnSubmit(onlineCheck);
                SubmitChanges();
            });
            return onlineCheck.OnlineCheckId;
        }
        
        public Guid Insert(OnlineCodeCheckEntity codeCheck)
        {
            DatabaseHelper.ExecuteDatabaseOperation(delegate
            {
                CodeChecks.InsertOnSubmit(codeCheck);
                SubmitChanges();
            });
            return codeCheck.CodeCheckId;
        }

        public Guid Insert(OgvEntity ogv)
        {
            DatabaseHelper.ExecuteDatabaseOperation(delegate
            {
                Ogvs.InsertOnSubmit(ogv);
                SubmitChanges();
            });
            return ogv.CodeCheckOgvId;
        }

        public Guid Insert(VariableExpirationEntity variableExpiration)
        {
            DatabaseHelper.ExecuteDatabaseOperation(delegate
            {
                VariableExpirations.InsertOnSubmit(variableExpiration);
                SubmitChanges();
            });
            return variableExpiration.CodeCheckExpirationId;
        }

        public Guid Insert(GroupIdEntity groupId)
        {
            DatabaseHelper.ExecuteDatabaseOperation(delegate
            {
                GroupIds.InsertOnSubmit(groupId);
                SubmitChanges();
            });
            return groupId.CodeCheckGroupId;
        }

        public Guid Insert(LocalCodeCheckEntity localCheck)
        {
            DatabaseHelper.ExecuteDatabaseOperation(delegate
            {
                // The result of DatabaseExists is discarded; only the insert and submit affect the
                // stored data.
                LocalChecks.Context.DatabaseExists();
                LocalChecks.InsertOnSubmit(localCheck);
                SubmitChanges();
            });
            return localCheck.LocalCheckId;
        }

        public OnlineCheckEntity GetOnlineCheckItem(Guid onlineCheckId)
        {
            // Returns null when no online check has the given id.
            return DatabaseHelper.ExecuteDatabaseOperation(() => OnlineChecks.FirstOrDefault(item => item.OnlineCheckId == onlineCheckId));
        }

        public List<OnlineCodeCheckEntity> GetOnlineCheckCodeItems(Guid onlineCheckId)
        {
            // Returns all code-check rows of one online check. The list is empty when none match.
            return DatabaseHelper.ExecuteDatabaseOperation(() => CodeChecks.Where(item => item.OnlineCheckId == onlineCheckId).ToList());
        }

        public List<OgvEntity> GetCodeOgvs(Guid codeCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() => Ogvs.Where(item => item.CodeCheckId == codeCheckId).ToList());
        }

        public List<VariableExpirationEntity> GetCodeVariableExpirations(Guid codeCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() => VariableExpirations.Where(item => item.CodeCheckId == codeCheckId).ToList());
        }

        public List<GroupIdEntity> GetCodeGroupIds(Guid codeCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() => GroupIds.Where(item => item.CodeCheckId == codeCheckId).ToList());
        }

        public LocalCodeCheckEntity GetLocalCodeCheckItem(Guid localCheckId)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() => LocalChecks.FirstOrDefault(item => item.LocalCheckId == localCheckId));
        }

        /// <summary>
        /// Looks up code checks by their Cis value rather than by id, so the list can hold rows
        /// from several online checks.
        /// </summary>
        public List<OnlineCodeCheckEntity> GetOnlineCheckCodeItems(string code)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(() => CodeChecks.Where(item => item.Cis == code).ToList());
        }

        public bool SetCodeIsSold(string code, bool isSold = true)
        {
            return DatabaseHelper.ExecuteDatabaseOperation(delegate
            {
                // Only a row with IsSellAllowed set to true can be marked. When several such rows
                // share the code, only the first one found is changed.
                var codeEntity = CodeChecks.FirstOrDefault(item => item.Cis == code && item.IsSellAllowed == true);
                // Returns false and submits nothing when no sellable row matches. With isSold
                // false, the method clears the flag instead of setting it.
                if (codeEntity == null) return false;
                codeEntity.Sold = isSold;
                SubmitChanges();
                return true;
            });
        }

        public int DeleteExpiredOnlineChecks(DateTime expiredDate)
        {
            // The count and the loop below use the same strict time comparison, so the returned
            // number is the number of checks deleted.
            var count = OnlineChecks.Count(x => x.CheckDateTime < expiredDate);
            // The early return skips the full table scan and the submit when nothing has expired.
            if (count == 0)
                return 0;
            foreach (var onlineCheckEntity in OnlineChecks)
            {
                // The cut-off is exclusive. With expiredDate 10:00, a check made at 09:59 is
                // deleted and one made at 10:00 is kept.
                if (onlineCheckEntity.CheckDateTime >= expiredDate)
                    continue;
                OnlineChecks.DeleteOnSubmit(onlineCheckEntity);
                // The code-check rows of each expired check are marked for deletion along with it.
                foreach (var onlineCodeCheckEntity in CodeChecks.Where(x => x.OnlineCheckId == onlineCheckEntity.OnlineCheckId))
                {
                    CodeChecks.DeleteOnSubmit(onlineCodeCheckEntity);
                }
            }
            // One SubmitChanges applies every queued delete, for all expired checks, at the same
            // time.
            SubmitChanges();
            return count;
        }
    }
}
