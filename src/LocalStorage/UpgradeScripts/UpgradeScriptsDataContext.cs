/*
 * Maps applied upgrade scripts to the UpgradeScripts table and reads or adds them through LINQ to
 * SQL. DatabaseUpgradeService reads the full list to find pending scripts and inserts one row for
 * each script it applies.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;

    using Services;

    [Table(Name = "UpgradeScripts")]
    internal sealed class UpgradeScriptEntity
    {
        /// <summary>
        /// ScriptName is the primary key, so each script name can be recorded only once.
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public string ScriptName { get; set; }

        [Column(CanBeNull = false)]
        public DateTime ExecutionDate { get; set; }

        [Column(CanBeNull = false)]
        public int Number { get; set; }
    }

    internal sealed class UpgradeScriptsDataContext : DataContext
    {
        public UpgradeScriptsDataContext(IDbConnection connection) : base(connection)
        {
        }

        private Table<UpgradeScriptEntity> UpgradeScripts => GetTable<UpgradeScriptEntity>();

        /// <summary>
        /// Submits at once, so the row is written as soon as it is inserted.
        /// </summary>
        public void Insert(UpgradeScriptEntity upgradeScript)
        {
            DatabaseHelper.ExecuteDatabaseOperation(() =>
            {
                UpgradeScripts.InsertOnSubmit(upgradeScript);
                SubmitChanges();
            });
        }
        
        public List<UpgradeScriptEntity> GetUpgradeScripts()
        {
            // Loads every row into memory; an empty table gives an empty list.
            return DatabaseHelper.ExecuteDatabaseOperation(() => UpgradeScripts.ToList());
        }
    }
}
