/*
 * Builds the starting state each plug-in test shares, in the same order the host would. The
 * constructor starts the test servers and writes version 1 settings. It loads them through
 * ConfigService, points their ports at the servers and saves them. It then stores the module
 * credentials for the default register, empties the data directory and, unless told not to, calls
 * Start. Start drops every service registration so the plug-in's constructor builds its own again.
 * Answer and Menu feed scripted cashier input through a console view manager, and Dispose releases
 * the plug-in before the servers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Front.Api;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using FrontHost;
using Newtonsoft.Json.Linq;
using StandIn.Servers;
using Plugin = Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineMarkingVerificationPlugin;

namespace OnlineMarkingVerificationPlugin.Tests
{
    /// <summary>
    /// The plug-in started in the stand-in host, as the host starts it: settings migrated from the
    /// shipped file and pointed at a stand-in GIS MT and local module, the module's credentials
    /// stored for the default cash register, then the plug-in's constructor.
    /// </summary>
    public abstract class PluginTestBase : IDisposable
    {
        /// <summary>
        /// The login and password stored for the default register; the module tests treat
        /// ModulePassword as the password the module accepts.
        /// </summary>
        public const string ModuleLogin = "cashier";
        public const string ModulePassword = "Module-Pass-1";

        protected readonly StandInServers Servers;
        /// <summary>
        /// Collects everything every console view manager writes during one test, since each Answer
        /// call passes this same writer.
        /// </summary>
        protected readonly StringWriter Screen = new StringWriter();
        /// <summary>
        /// Stays null until Start runs, which is why Dispose uses a null-conditional call.
        /// </summary>
        protected Plugin Plugin;

        protected static Host Host => TestHost.Host;
        protected static string ConfigJsonPath => Path.Combine(Host.ConfigsDirectory, "config.json");

        /// <summary>
        /// withModule false starts no module server, storedPassword lets a test store credentials
        /// the module refuses, and start false lets a test change data files before the plug-in
        /// starts.
        /// </summary>
        protected PluginTestBase(bool withModule = true, string storedPassword = ModulePassword, bool start = true)
        {
            Servers = TestHost.StartServers(1, withModule);

            TestHost.RegisterBasics();
            TestHost.WriteVersion1Settings();
            var config = new ConfigService();
            // The chained assignment points both the CDN and the online check settings at the
            // first server's port.
            config.CdnServiceConfig.Port = config.OnlineCheckServiceConfig.Port = Servers.GisMtPorts[0];
            // Without a module server, the register still gets a port, taken from
            // StandInServers.FreePort.
            config.OfflineCheckServiceConfig.ConnectionSettings[TestHost.DefaultRegister.Id].Port =
                Servers.ModulePort ?? StandInServers.FreePort();
            // Saved before Start, so the plug-in reads the repointed ports and not the shipped
            // ones.
            config.TrySave();
            new AuthenticationStoreService().SaveCredentials(TestHost.DefaultRegister.Id.ToString(), ModuleLogin, storedPassword);
            // Emptied after the settings work so the plug-in creates its databases from nothing on
            // every test.
            foreach (var file in Directory.GetFiles(Host.DataDirectory))
                File.Delete(file);

            if (start)
                Start();
        }

        /// <summary>Forgets every service, as a new host process would, and creates the plug-in.</summary>
        protected void Start()
        {
            // Without these removals, services registered by an earlier test or start would be
            // reused instead of being built by the new plug-in.
            ServiceProvider.InitServices(container =>
            {
                foreach (var type in new[]
                {
                    typeof(ILog), typeof(IOperationService), typeof(IPluginIntegrationService), typeof(IAuthenticationStoreService),
                    typeof(List<IConfig>), typeof(List<IConfigMigration>), typeof(IConfigService), typeof(List<IUpgradeScript>),
                    typeof(IDatabaseUpgradeService), typeof(IHttpClientService), typeof(ICdnService), typeof(ICodesChecksStorageService),
                    typeof(ILocalCheckService), typeof(IOfflineCheckService), typeof(IOnlineCheckService),
                })
                    container.RemoveService(type);
            });
            // Clears what an earlier start reported, so assertions see only this start's errors,
            // warnings and view manager.
            Host.Errors.Clear();
            Host.Warnings.Clear();
            Host.ViewManager = null;
            Plugin = new Plugin();
        }

        /// <summary>The cashier's answers to the popups that follow.</summary>
        protected ConsoleViewManager Answer(params string[] lines)
        {
            // Each string answers one prompt in order; joining them with newlines lets the reader
            // hand them out line by line.
            var viewManager = new ConsoleViewManager(new StringReader(string.Join("\n", lines)), Screen);
            Host.ViewManager = viewManager;
            return viewManager;
        }

        /// <summary>Presses the plug-in's button in the host's plugins menu.</summary>
        protected ConsoleViewManager Menu(params string[] answers)
        {
            var viewManager = Answer(answers);
            // Single also asserts that the plug-in registered exactly one menu button; its handler
            // gets the view manager and host as a tuple.
            Host.MenuButtons.Values.Single()((viewManager, Host));
            return viewManager;
        }

        protected static JObject SavedConfig() => JObject.Parse(File.ReadAllText(ConfigJsonPath));

        public virtual void Dispose()
        {
            // The plug-in is released first, while the servers it talks to are still running.
            Plugin?.Dispose();
            Servers.Dispose();
        }
    }
}
