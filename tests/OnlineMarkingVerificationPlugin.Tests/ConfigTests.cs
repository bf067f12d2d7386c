/*
 * Checks how ConfigService upgrades settings written in the first format. Constructing the service
 * reads the settings, migrates them and writes config.json at version 6. Each test then reads that
 * file back with JObject and compares it with the values the service loaded. Errors are gathered
 * in TestHost.Host.Errors, which the constructor empties so every test starts with none.
 */
using System.IO;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Newtonsoft.Json.Linq;
using Xunit;

namespace OnlineMarkingVerificationPlugin.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// Computed on each use, so it always follows the configs directory the test host has at
        /// that moment.
        /// </summary>
        private static string ConfigJsonPath => Path.Combine(TestHost.Host.ConfigsDirectory, "config.json");

        public ConfigTests()
        {
            TestHost.RegisterBasics();
            // Errors are cleared after RegisterBasics, so anything reported while registering does
            // not count against the test.
            TestHost.Host.Errors.Clear();
        }

        [Fact]
        public void Version1SettingsMigrateToSavedVersion6()
        {
            TestHost.WriteVersion1Settings();

            var config = new ConfigService();

            Assert.Empty(TestHost.Host.Errors);
            var saved = JObject.Parse(File.ReadAllText(ConfigJsonPath));
            Assert.Equal(6, (int)saved["Version"]);
            var registerId = TestHost.DefaultRegister.Id;
            // The token is keyed by the default register's Id, and Single shows it was not copied
            // to any other register.
            Assert.Equal(TestHost.Token, config.GisMtTokens[registerId]);
            Assert.Single(config.GisMtTokens);
            var connection = config.OfflineCheckServiceConfig.ConnectionSettings[registerId];
            Assert.Equal("127.0.0.1", connection.Host);
            Assert.Equal(18082, connection.Port);
            Assert.Equal("api/v2", config.OfflineCheckServiceConfig.Path);
            Assert.Equal(18081, config.CdnServiceConfig.Port);
            Assert.Equal(30, config.PluginSettingsConfig.ExpiredDaysLimit);
            Assert.False(config.PluginSettingsConfig.EnabledPluginForDeliveryOrders);
            // In the saved JSON the dictionary key is the Guid written as a string.
            Assert.Equal(TestHost.Token, (string)saved["GisMtTokens"][registerId.ToString()]);
        }

        [Fact]
        public void Version5FileMigratesTo6WithNewOfflinePath()
        {
            // Builds an older file by running the migration once, then removing Version and
            // putting back the api/v1 path. The next load must treat that file as old, rewrite the
            // path to api/v2 and stamp version 6 again.
            TestHost.WriteVersion1Settings();
            new ConfigService();
            var saved = JObject.Parse(File.ReadAllText(ConfigJsonPath));
            saved.Remove("Version");
            saved["OfflineCheckServiceConfig"]["Path"] = "api/v1";
            File.WriteAllText(ConfigJsonPath, saved.ToString());

            var config = new ConfigService();

            Assert.Empty(TestHost.Host.Errors);
            Assert.Equal("api/v2", config.OfflineCheckServiceConfig.Path);
            var resaved = JObject.Parse(File.ReadAllText(ConfigJsonPath));
            Assert.Equal(6, (int)resaved["Version"]);
            Assert.Equal("api/v2", (string)resaved["OfflineCheckServiceConfig"]["Path"]);
        }

        [Fact]
        public void MigrationWithoutDefaultCashRegisterShowsItsError()
        {
            TestHost.WriteVersion1Settings();
            // The migration needs a default point of sale. The flag is restored in finally because
            // TestHost.Host is shared with later tests.
            var defaultPoint = TestHost.Host.PointsOfSale.Single(p => p.IsDefault);
            defaultPoint.IsDefault = false;
            try
            {
                new ConfigService();
            }
            finally
            {
                defaultPoint.IsDefault = true;
            }

            Assert.Single(TestHost.Host.Errors);
            // A failed migration reports exactly one error and writes no config.json at all.
            Assert.False(File.Exists(ConfigJsonPath));
        }
    }
}
