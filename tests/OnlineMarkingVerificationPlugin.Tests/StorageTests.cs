/*
 * Tests the SQL Server Compact storage and the database upgrade service directly, without starting
 * the plug-in. The constructor registers the basic services and empties the data directory, so
 * every test starts with no database files. Tests register their own upgrade script list before
 * creating a DatabaseUpgradeService, so only those scripts run. Scalar opens its own connection
 * for each query, which lets a test read or prepare a database file independently of the services.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;
using Xunit;

namespace OnlineMarkingVerificationPlugin.Tests
{
    public class StorageTests
    {
        public StorageTests()
        {
            TestHost.RegisterBasics();
            foreach (var file in Directory.GetFiles(TestHost.Host.DataDirectory))
                File.Delete(file);
        }

        public static string DataFile(string name) => Path.Combine(TestHost.Host.DataDirectory, name);

        /// <summary>
        /// The connection and command are disposed after each call; the helper also runs DDL such
        /// as CREATE TABLE, where the returned value is ignored.
        /// </summary>
        public static object Scalar(string file, string sql)
        {
            using (var connection = new SqlCeConnection("Data Source = " + DataFile(file)))
            using (var command = new SqlCeCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void StorageServiceCreatesDatabaseAndReadsBackOnlineChecks()
        {
            // Constructing the service is enough to create CodeChecks.sdf with an empty
            // LocalChecks table.
            var storage = new CodesChecksStorageService();
            Assert.True(File.Exists(DataFile("CodeChecks.sdf")));
            Assert.Equal(0, Scalar("CodeChecks.sdf", "SELECT COUNT(*) FROM LocalChecks"));

            var check = new OnlineCheckResultModel
            {
                OnlineCheckStatus = OnlineCheckStatus.Success,
                HttpCode = HttpStatusCode.OK,
                CheckDateTime = DateTime.Now.AddDays(-40),
                ReqId = "req-1",
                ReqTimestamp = 1700000000000,
                GisMtRequestToken = TestHost.Token,
                Codes = new List<OnlineCodeCheckResultModel>(),
            };
            // Insert returns the new check's id, which the next insert uses to attach a code row
            // to that check.
            var checkId = storage.Insert(check);
            storage.Insert(new OnlineCodeCheckResultModel { Cis = Codes.TobaccoPack, Found = true, CodeCheckStatus = OnlineCodeCheckStatus.IsAllowed, GroupIds = new[] { 3 } }, checkId);

            var read = storage.GetOnlineCheckItem(checkId);
            Assert.Equal("req-1", read.ReqId);
            Assert.Equal(1700000000000, read.ReqTimestamp);
            var code = Assert.Single(storage.GetOnlineCheckCodeItems(Codes.TobaccoPack));
            Assert.True(code.Found);
            Assert.Equal(OnlineCodeCheckStatus.IsAllowed, code.CodeCheckStatus);
            Assert.Equal(new[] { 3 }, storage.GetOnlineCheckItemWithCodes(checkId).Codes.Single().GroupIds);

            // A check made later on the cutoff's own day is kept.
            var cutoff = DateTime.Today.AddDays(-30).AddHours(12);
            check.CheckDateTime = cutoff.AddHours(1);
            // The same model is inserted again after changing its date, which adds a second check
            // whose id the TobaccoBlock row uses.
            storage.Insert(new OnlineCodeCheckResultModel { Cis = Codes.TobaccoBlock, Found = true }, storage.Insert(check));
            Assert.Equal(1, storage.DeleteExpiredOnlineChecks(cutoff));
            Assert.Empty(storage.GetOnlineCheckCodeItems(Codes.TobaccoPack));
            Assert.Single(storage.GetOnlineCheckCodeItems(Codes.TobaccoBlock));
        }

        [Fact]
        public void UpgradeAddsTheTokenColumnOnce()
        {
            // A database of the version before the token column.
            new SqlCeEngine("Data Source = " + DataFile("CodeChecks.sdf")).CreateDatabase();
            // The table is created without the GisMtRequestToken column, so the upgrade script
            // finds it needs to run.
            Scalar("CodeChecks.sdf", "CREATE TABLE [CodesChecks] ([OnlineCheckId] UniqueIdentifier NOT NULL PRIMARY KEY, [CheckDateTime] DateTime NOT NULL)");
            // Registering only this script makes the upgrade service run nothing else.
            TestHost.Register(typeof(List<IUpgradeScript>), new List<IUpgradeScript> { RMS56275OnlineCheckToken.Instance });

            Assert.True(new DatabaseUpgradeService().UpgradeDatabase());

            Assert.True(File.Exists(DataFile("UpgradeScripts.sdf")));
            Assert.Equal(1, Scalar("CodeChecks.sdf",
                "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'CodesChecks' AND COLUMN_NAME = 'GisMtRequestToken'"));
            // Applying the script records its ScriptName in UpgradeScripts.sdf, which the service
            // creates.
            Assert.Equal("AddOnlineCheckTokenColumn", Scalar("UpgradeScripts.sdf", "SELECT ScriptName FROM UpgradeScripts"));

            // The second start finds the script recorded and runs nothing.
            Assert.True(new DatabaseUpgradeService().UpgradeDatabase());
            // Still one row after the second run, so the recorded script was neither run nor
            // recorded again.
            Assert.Equal(1, Scalar("UpgradeScripts.sdf", "SELECT COUNT(*) FROM UpgradeScripts"));
        }

        [Fact]
        public void FailedUpgradeScriptIsNotRecorded()
        {
            // No CodesChecks table: the ALTER fails, the upgrade reports failure and records nothing.
            new SqlCeEngine("Data Source = " + DataFile("CodeChecks.sdf")).CreateDatabase();
            TestHost.Register(typeof(List<IUpgradeScript>), new List<IUpgradeScript> { RMS56275OnlineCheckToken.Instance });

            Assert.False(new DatabaseUpgradeService().UpgradeDatabase());
            // UpgradeScripts.sdf still exists after the failed run, but it holds no rows.
            Assert.Equal(0, Scalar("UpgradeScripts.sdf", "SELECT COUNT(*) FROM UpgradeScripts"));

            // A script whose check throws fails the upgrade too.
            TestHost.Register(typeof(List<IUpgradeScript>), new List<IUpgradeScript> { new ThrowingScript() });
            Assert.False(new DatabaseUpgradeService().UpgradeDatabase());
        }

        private sealed class ThrowingScript : IUpgradeScript
        {
            /// <summary>
            /// Only the need check throws; TryApply would succeed, so the failure comes from the
            /// check alone.
            /// </summary>
            public bool IsNeedApply(SqlCeConnection connection) => throw new SqlCeException("check failed");

            public bool TryApply(SqlCeConnection connection) => true;

            public string ScriptName => "Throwing";

            /// <summary>
            /// Returns 2 as the script's Number.
            /// </summary>
            public int Number => 2;
        }
    }
}
