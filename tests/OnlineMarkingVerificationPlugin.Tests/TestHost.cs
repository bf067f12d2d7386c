using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Brarovo.Front.Api;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using FrontHost;
using StandIn.Servers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OnlineMarkingVerificationPlugin.Tests
{
    /// <summary>
    /// One stand-in host for the whole test run: the plug-in keeps its services, config singletons and
    /// database paths in static state, as it does in the host process.
    /// </summary>
    public static class TestHost
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "omvp-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly Host Host;
        public static readonly CashRegister DefaultRegister = new CashRegister { Name = "Касса 1", SerialNumber = "9960440300000001" };
        public static readonly CashRegister SecondRegister = new CashRegister { Name = "Касса 2", SerialNumber = "9960440300000002" };

        static TestHost()
        {
            // The credential store stand-in keeps its file under the user's data folder: keep it in the test folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "home"));
            Host = new Host(Path.Combine(Root, "configs"), Path.Combine(Root, "data"), null);
            Host.PointsOfSale.Add(new PointOfSale { Name = "Зал", IsDefault = true, CashRegister = DefaultRegister });
            Host.PointsOfSale.Add(new PointOfSale { Name = "Бар", CashRegister = SecondRegister });
            Host.Users.Add(new User { Name = "Плагин", Pin = FrontHost.Program.PluginUserPin });
            Host.SetPluginContext();
        }

        /// <summary>Registers the services the way the plug-in's constructor does, replacing earlier ones.</summary>
        public static void Register(Type type, object service) =>
            ServiceProvider.InitServices(container =>
            {
                container.RemoveService(type);
                container.AddService(type, service);
            });

        public static void RegisterBasics()
        {
            Register(typeof(ILog), Host);
            Register(typeof(IOperationService), Host);
            Register(typeof(IPluginIntegrationService), Host);
            Register(typeof(IAuthenticationStoreService), new AuthenticationStoreService());
            Register(typeof(List<IConfig>), new List<IConfig>
            {
                ConfigVersion1.Instance, ConfigVersion2.Instance, ConfigVersion3.Instance,
                ConfigVersion4.Instance, ConfigVersion5.Instance, ConfigVersion6.Instance,
            });
            Register(typeof(List<IConfigMigration>), new List<IConfigMigration>
            {
                ConfigMigration1.Instance, ConfigMigration2.Instance, ConfigMigration3.Instance, ConfigMigration4.Instance,
                ConfigMigration5_1.Instance, ConfigMigration5_2.Instance, ConfigMigration6.Instance,
            });
        }

        /// <summary>Starts the stand-in servers on free ports: this many GIS MT hosts, and the local module if asked.</summary>
        public static StandInServers StartServers(int gisMtHosts, bool withModule)
        {
            // Mono's HttpListener may still hold a port that was free a moment ago: take others then.
            for (var attempt = 0; ; attempt++)
            {
                var servers = new StandInServers(Enumerable.Range(0, gisMtHosts).Select(_ => StandInServers.FreePort()).ToList(),
                    withModule ? StandInServers.FreePort() : (int?)null);
                try
                {
                    servers.Start();
                    return servers;
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                }
            }
        }

        /// <summary>Puts the shipped version-1 settings file (src/App.config) in the configs folder.</summary>
        public static void WriteVersion1Settings()
        {
            var configJson = Path.Combine(Host.ConfigsDirectory, "config.json");
            if (File.Exists(configJson))
                File.Delete(configJson);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shipped.dll.config"),
                Path.Combine(Host.ConfigsDirectory, "OnlineMarkingVerificationPlugin.dll.config"), true);
        }

        /// <summary>The token of src/App.config, one the stand-in GIS MT accepts.</summary>
        public const string Token = "demo-token";

        /// <summary>
        /// Migrates the shipped settings, points the CDN and the codes check at a stand-in GIS MT port,
        /// puts these tokens in (default: <see cref="Token"/> for the default register), starts with an
        /// empty data folder and registers the online services in the plug-in's order. The CDN service
        /// is returned unstarted.
        /// </summary>
        public static CdnService RegisterOnlineServices(int gisMtPort, Dictionary<Guid, string> tokens = null, int unavailabilityPeriod = 900000, int refreshPeriod = 3600000)
        {
            RegisterBasics();
            WriteVersion1Settings();
            var config = new ConfigService();
            config.CdnServiceConfig.Port = config.OnlineCheckServiceConfig.Port = gisMtPort;
            config.CdnServiceConfig.UnavailabilityPeriod = unavailabilityPeriod;
            config.CdnServiceConfig.RefreshPeriod = refreshPeriod;
            config.CdnServiceConfig.InfoListRetryPeriod = 200;
            config.GisMtTokens.Clear();
            foreach (var token in tokens ?? new Dictionary<Guid, string> { { DefaultRegister.Id, Token } })
                config.GisMtTokens[token.Key] = token.Value;
            foreach (var file in Directory.GetFiles(Host.DataDirectory))
                File.Delete(file);
            Host.Errors.Clear();
            Host.Warnings.Clear();

            Register(typeof(IConfigService), config);
            Register(typeof(IHttpClientService), new HttpClientService());
            var cdnService = new CdnService();
            Register(typeof(ICdnService), cdnService);
            Register(typeof(ICodesChecksStorageService), new CodesChecksStorageService());
            Register(typeof(IOnlineCheckService), new OnlineCheckService());
            return cdnService;
        }
    }
}
