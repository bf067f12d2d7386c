/*
 * Sets up the plugin when it is constructed. It registers the host's log, operations and
 * integration services, plus the plugin's config, storage, HTTP and TS PIoT services, in
 * ServiceProvider. It then creates the cheque task processor and the orders tracker, negotiates
 * the TS PIoT API version, upgrades the local database, logs the delivery settings and adds a menu
 * button. Order matters: every step after InitServices resolves services from ServiceProvider.
 * Disposable resources are pushed onto a static stack that Dispose empties in reverse order of
 * creation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.Data.View;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Adapter;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;
using Brarovo.Front.Api.Plugins;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
    [PluginLicenseModuleId(21063301)]
    public class OnlineMarkingVerificationPlugin : IFrontPlugin, IDisposable
    {
        /// <summary>
        /// A LIFO stack, so the orders tracker is disposed first and the HTTP client last.
        /// </summary>
        private static readonly Stack<IDisposable> Disposables = new Stack<IDisposable>();

        public OnlineMarkingVerificationPlugin()
        {
            // Captured outside the lambda because it is used both for registration and after
            // InitServices.
            var operationService = PluginContext.Operations;

            ServiceProvider.InitServices(container =>
            {
                var log = PluginContext.Log;
                container.AddService(typeof(ILog), log);
                container.AddService(typeof(IOperationService), operationService);

                var pluginIntegration = PluginContext.Integration;
                container.AddService(typeof(IPluginIntegrationService), pluginIntegration);

                //Authentication Store
                var authenticationStoreService = new AuthenticationStoreService();
                container.AddService(typeof(IAuthenticationStoreService), authenticationStoreService);

                //Config
                var configVersions = new List<IVersionConfig> { ConfigVersion1.Instance };
                container.AddService(typeof(List<IVersionConfig>), configVersions);

                var configMigrations = new List<IConfigMigration>();

                // Registered empty, so anything that resolves the migration list gets no
                // migrations.
                container.AddService(typeof(List<IConfigMigration>), configMigrations);

                var configService = new ConfigService();
                container.AddService(typeof(IConfigService), configService);


                //Database upgrade scripts
                var databaseUpgradeScripts = new List<IUpgradeScript>
                {
                    RMS56275OnlineCheckToken.Instance
                };

                container.AddService(typeof(List<IUpgradeScript>), databaseUpgradeScripts);

                var databaseUpgradeService = new DatabaseUpgradeService();

                container.AddService(typeof(IDatabaseUpgradeService), databaseUpgradeService);

                //Http service
                var httpClientService = new HttpClientService();
                container.AddService(typeof(IHttpClientService), httpClientService);
                // Pushed first, so Dispose releases the HTTP client after everything else.
                Disposables.Push(httpClientService);

                //Ts-piot service
                var tsPiotApiAdapter = new TsPiotApiAdapter(
                    checkApiHandlers: new List<IApiHandler<TsPiotCheckInputModel, TsPiotCheckResultModel>>
                    {
                        new TsPiotCheckHandlerV2()
                    },
                    kktInfoApiHandlers: new List<IApiHandler<TsPiotKktInfoInputModel, TsPiotKktInfoResultModel>>
                    {
                        new TsPiotKktInfoHandlerV2(),
                        new TsPiotKktInfoHandlerV1()
                    }
                );
                // Checks use only the V2 handler, while KKT info lists V2 before V1. The adapter
                // receives the lists in the order given here.
                container.AddService(typeof(IApiAdapter), tsPiotApiAdapter);

                var tsPiotService = new TsPiotService();
                container.AddService(typeof(ITsPiotService), tsPiotService);

                var codesChecksStorageService = new CodesChecksStorageService();
                container.AddService(typeof(ICodesChecksStorageService), codesChecksStorageService);

                var localCheckService = new LocalCheckService();
                container.AddService(typeof(ILocalCheckService), localCheckService);
            });

            // Created after InitServices because its constructor resolves ILog and
            // IOperationService from ServiceProvider.
            var chequeTaskProcessor = new ChequeTaskProcessor();
            // Keeps the registration handle so that Dispose can dispose the registration along
            // with the other resources.
            Disposables.Push(
                operationService.RegisterChequeTaskProcessor(chequeTaskProcessor)
            );

            var ordersTracker = new OrdersTracker();
            Disposables.Push(ordersTracker);

            // Runs synchronously during construction and needs IConfigService and ITsPiotService
            // to be registered already.
            InitializeTsPiotApiVersion();

            //upgrade database
            UpgradeDatabaseHelper.UpgradeDatabase();

            DeliveryOrdersSettingsHelper.LogDeliveryOrdersSettingsValue();
            
            //Add Button To Plugins Menu
            operationService.AddButtonToPluginsMenu(
                UiResources.PluginMenu_Button_MainText,
                (context) => PluginMenuHelper.ShowMainCheckMenu(context.Item1)
            );
        }

        /// <summary>
        /// Pops until the stack is empty, so a second call finds nothing to dispose. Because the
        /// stack is static, this releases resources pushed by every plugin instance.
        /// </summary>
        public void Dispose()
        {
            while (Disposables.Any())
            {
                Disposables.Pop().Dispose();
            }
        }

        /// <summary>
        /// Negotiates with only the first entry in the dictionary's enumeration order. A null or
        /// empty dictionary logs a warning and skips initialization.
        /// </summary>
        private static void InitializeTsPiotApiVersion()
        {
            var log = ServiceProvider.GetService<ILog>();

            var connectionSettingsDictionary = ServiceProvider
                .GetService<IConfigService>()
                .TsPiotCheckConfig
                .ConnectionSettings;

            if (connectionSettingsDictionary == null || connectionSettingsDictionary.Count == 0)
            {
                log.Warn("TsPiot API version negotiation skipped: no connection settings configured.");
                return;
            }

            var settings = connectionSettingsDictionary.Values.First();

            var connectionSettings = new ConnectionSettings
            {
                Host = settings.Host,
                Port = settings.Port
            };

            var service = ServiceProvider.GetService<ITsPiotService>();

            // Blocks on the async call, so construction waits for negotiation, and any exception
            // it throws leaves the plugin constructor.
            service.InitializeAsync(connectionSettings)
                .GetAwaiter()
                .GetResult();
        }
    }
}
