/*
 * xUnit creates a new class instance for every test, so each test runs the PluginTestBase
 * constructor and gets a freshly started plug-in. The constructor arguments choose the case:
 * normal start, delayed start, no module server, or a wrong stored password. Menu answers are
 * given in prompt order: the menu item, then the cash register, then the action and its inputs.
 * Results are read back from the saved config.json, the credential store, the test servers'
 * records and the last text the view manager showed.
 */
using System.IO;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Xunit;

namespace OnlineMarkingVerificationPlugin.Tests
{
    /// <summary>
    /// Uses the default base: module running, correct stored password, plug-in started.
    /// </summary>
    public class StartTests : PluginTestBase
    {
        [Fact]
        public void StartRegistersEverythingAndDisposeReleasesIt()
        {
            Assert.Empty(Host.Errors);
            Assert.Single(Host.ChequeProcessors);
            Assert.Equal(UiResources.PluginMenu_Button_MainText, Host.MenuButtons.Keys.Single());
            Assert.Equal("OnlineMarkingVerificationPlugin.OnlineCheck", Host.ExternalOperations.Keys.Single());
            Assert.True(Host.HasSubscribers);
            // The base wrote version 1 settings, so a saved version of 6 shows the migrations ran
            // and their result was saved.
            Assert.Equal(6, (int)SavedConfig()["Version"]);
            Assert.True(File.Exists(Path.Combine(Host.DataDirectory, "CodeChecks.sdf")));
            Assert.True(File.Exists(Path.Combine(Host.DataDirectory, "UpgradeScripts.sdf")));

            Plugin.Dispose();

            // After Dispose the host holds no cheque processor and no event subscriber from the
            // plug-in.
            Assert.Empty(Host.ChequeProcessors);
            Assert.False(Host.HasSubscribers);
        }
    }

    public class BrokenDatabaseAtStartTests : PluginTestBase
    {
        /// <summary>
        /// The start is delayed so the upgrade record file can be corrupted before the plug-in
        /// opens it.
        /// </summary>
        public BrokenDatabaseAtStartTests() : base(start: false)
        {
        }

        [Fact]
        public void UnreadableUpgradeRecordIsReportedAndTheStartGoesOn()
        {
            File.WriteAllText(Path.Combine(Host.DataDirectory, "UpgradeScripts.sdf"), "not a database");

            Start();

            var error = Host.Errors.Single();
            // Splitting at the first brace keeps only the resource text before its first format
            // placeholder, so the check does not depend on the error details filled in.
            Assert.StartsWith(UiResources.ErrorWhileUpgradeDatabase.Split('{')[0], error);
            // The cheque processor is still registered, showing the start went on after the
            // database error.
            Assert.Single(Host.ChequeProcessors);
        }
    }

    public class ModuleDownAtStartTests : PluginTestBase
    {
        /// <summary>
        /// No module server is started, so nothing answers on the port set for the register.
        /// </summary>
        public ModuleDownAtStartTests() : base(withModule: false)
        {
        }

        [Fact]
        public void ModuleThatIsDownIsReported() =>
            Assert.StartsWith(UiResources.OfflineCheckValidation_NotWorking, Host.Errors.Single());
    }

    public class ModuleRefusesAtStartTests : PluginTestBase
    {
        /// <summary>
        /// The stored password differs from ModulePassword, so the module refuses it at start.
        /// </summary>
        public ModuleRefusesAtStartTests() : base(storedPassword: "Wrong-Pass-1")
        {
        }

        [Fact]
        public void ModuleThatRefusesTheCredentialsIsReported() =>
            Assert.StartsWith(UiResources.OfflineCheckValidation_NotWorking, Host.Errors.Single());
    }

    public class MenuTests : PluginTestBase
    {
        private const string OtherAcceptedToken = "d3c6f1a2-0b4e-4f5a-9c8d-7e6f5a4b3c21";

        /// <summary>
        /// Reads the token saved for the default register from the GisMtTokens object, keyed by the
        /// register id as a string.
        /// </summary>
        private static string SavedToken() => (string)SavedConfig()["GisMtTokens"][TestHost.DefaultRegister.Id.ToString()];

        [Fact]
        public void TokenEnteredForACashRegisterIsValidatedAndSaved()
        {
            // Menu item 1, register 1, then the new token.
            var view = Menu("1", "1", OtherAcceptedToken);

            Assert.Equal(OtherAcceptedToken, SavedToken());
            Assert.Equal(UiResources.TokenValidation_Success, view.Shown.Last());
        }

        [Fact]
        public void WrongTokenIsRefusedAndCancelChangesNothing()
        {
            // A refused token leaves the token saved by the base untouched.
            var view = Menu("1", "1", "wrong-token");
            Assert.Equal(TestHost.Token, SavedToken());
            Assert.Equal(string.Format(UiResources.ErrorSetupGisMtTokens, UiResources.TokenValidation_Invalid), view.Shown.Last());

            // An empty token and then an empty top-level answer both leave the saved token as it
            // was.
            Menu("1", "1", "");
            Assert.Equal(TestHost.Token, SavedToken());

            Menu("");
            Assert.Equal(TestHost.Token, SavedToken());
        }

        [Fact]
        public void DeliverySwitchTogglesAndSaves()
        {
            // Menu item 3 with "y" switches delivery orders on and saves the setting.
            var view = Menu("3", "y");

            Assert.True((bool)SavedConfig()["PluginSettingsConfig"]["EnabledPluginForDeliveryOrders"]);
            Assert.Equal(string.Format(UiResources.DeliveryOptionStatus_Format, UiResources.TurnedOn_low), view.Shown.Last());

            // Answering "n" leaves the saved switch on.
            Menu("3", "n");
            Assert.True((bool)SavedConfig()["PluginSettingsConfig"]["EnabledPluginForDeliveryOrders"]);
        }
    }

    public class LocalModuleMenuTests : PluginTestBase
    {
        private static bool StoredCredentials(out string login, out string password) =>
            new AuthenticationStoreService().TryGetCredentials(TestHost.DefaultRegister.Id.ToString(), out login, out password);

        [Fact]
        public void CredentialsFollowTheLoginRulesAndAreStoredPerCashRegister()
        {
            // A login with other characters is refused and asked again.
            var view = Menu("2", "1", "1", "bad login!", ModuleLogin, "Second-Pass-2");

            Assert.Contains(view.Shown, text => text.StartsWith(UiResources.OfflineCheckValidator_LoginFailedBase));
            Assert.True(StoredCredentials(out var login, out var password));
            Assert.Equal(ModuleLogin, login);
            Assert.Equal("Second-Pass-2", password);
            // The credentials are stored only under the default register's id.
            Assert.False(new AuthenticationStoreService().TryGetCredentials(TestHost.SecondRegister.Id.ToString(), out _, out _));
        }

        [Fact]
        public void InitialisationSendsTheTokenAndStatusShowsTheModuleState()
        {
            // Action 2 initialises the module, which then holds the token saved for the register.
            var view = Menu("2", "1", "2");
            Assert.Equal(UiResources.OfflineCheckInit_Success, view.Shown.Last());
            Assert.Equal(TestHost.Token, Servers.Registry.Module.Token);

            // Action 4 shows a status text naming the module's Inst value and its ready state.
            view = Menu("2", "1", "4", "");
            Assert.Contains(Servers.Registry.Module.Inst, view.Shown.Last());
            Assert.Contains(UiResources.OfflineCheckStatus_SystemStatus_Ready, view.Shown.Last());
        }

        [Fact]
        public void PasswordChangeChecksTheCurrentOneAndTheRules()
        {
            // A wrong current password, a too short new one and one with other characters are asked again.
            var view = Menu("2", "1", "3", "Wrong-Pass", ModulePassword, "short", "Changed-Pass", "ChangedPass3");

            Assert.Equal(UiResources.OfflineCheckChangePassword_Success, view.Shown.Last());
            // The module and the local store both end up with the new password.
            Assert.Equal("ChangedPass3", Servers.Registry.Module.Password);
            Assert.True(StoredCredentials(out _, out var password));
            Assert.Equal("ChangedPass3", password);
        }

        [Fact]
        public void ConnectionSettingsOfTheCashRegisterAreSaved()
        {
            // Action 5 takes a host and then a port for the default register.
            Menu("2", "1", "5", "127.0.0.2", "18099");

            var connection = SavedConfig()["OfflineCheckServiceConfig"]["ConnectionSettings"][TestHost.DefaultRegister.Id.ToString()];
            Assert.Equal("127.0.0.2", (string)connection["Host"]);
            Assert.Equal(18099, (int)connection["Port"]);
        }
    }
}
