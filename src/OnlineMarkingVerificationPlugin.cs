/*
 * Sets up the plugin when the host creates it. It registers the host's log, operations and
 * integration services plus the plugin's own services in ServiceProvider. It then wires the cheque
 * processor and an orders tracker, validates settings, upgrades the database, and adds a menu
 * button and an external operation. Registration must come first, since ChequeTaskProcessor and
 * the helpers resolve services from the container. Objects that need cleanup are pushed onto a
 * static stack that Dispose empties in reverse order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.External;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.UI;
using Brarovo.Front.Api.Devices;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    [PluginLicenseModuleId(21063301)]
    public class OnlineMarkingVerificationPlugin : IFrontPlugin
    {
        /// <summary>
        /// Static and last-in first-out: the orders tracker is disposed first, then the cheque
        /// processor registration, the CDN service and finally the HTTP client service.
        /// </summary>
        private static readonly Stack<IDisposable> Disposables = new Stack<IDisposable>();

        public OnlineMarkingVerificationPlugin()
        {
            // Read outside the lambda so the same instance is registered in the container and also
            // used below for registrations with the host.
            var operationService = PluginContext.Operations;

            ServiceProvider.InitServices(container =>
            {
                var log = PluginContext.Log;
                container.AddService(typeof(ILog), log);
                container.AddService(typeof(IOperationService), operationService);

                var integrationService = PluginContext.Integration;
                container.AddService(typeof(IPluginIntegrationService), integrationService);

                // Сервис для хранения паролей
                var authenticationStoreService = new AuthenticationStoreService();
                container.AddService(typeof(IAuthenticationStoreService), authenticationStoreService);

                // Конфигурация
                var configList = new List<IConfig>
                {
                    ConfigVersion1.Instance,
                    ConfigVersion2.Instance,
                    ConfigVersion3.Instance,
                    ConfigVersion4.Instance,
                    ConfigVersion5.Instance,
                    ConfigVersion6.Instance,
                };
                // Registered with the list type itself as the key, not an interface.
                container.AddService(typeof(List<IConfig>), configList);

                // Миграция конфигурации
                var migrationList = new List<IConfigMigration>
                {
                    ConfigMigration1.Instance,
                    ConfigMigration2.Instance,
                    ConfigMigration3.Instance,
                    ConfigMigration4.Instance,
                    ConfigMigration5_1.Instance,
                    ConfigMigration5_2.Instance,
                    ConfigMigration6.Instance,
                };
                container.AddService(typeof(List<IConfigMigration>), migrationList);
                var configService = new ConfigService();
                container.AddService(typeof(IConfigService), configService);

                var upgradeScriptList = new List<IUpgradeScript>
                {
                    RMS56275OnlineCheckToken.Instance,
                };
                container.AddService(typeof(List<IUpgradeScript>), upgradeScriptList);
                var databaseUpgradeService = new DatabaseUpgradeService();
                container.AddService(typeof(IDatabaseUpgradeService), databaseUpgradeService);

                // Of the services created here, only this one and the CDN service are pushed for
                // disposal.
                var httpClientService = new HttpClientService();
                container.AddService(typeof(IHttpClientService), httpClientService);
                Disposables.Push(httpClientService);

                var cdnService = new CdnService();
                container.AddService(typeof(ICdnService), cdnService);
                Disposables.Push(cdnService);

                var codesChecksStorageService = new CodesChecksStorageService();
                container.AddService(typeof(ICodesChecksStorageService), codesChecksStorageService);

                var localCheckService = new LocalCheckService();
                container.AddService(typeof(ILocalCheckService), localCheckService);

                var offlineCheckService = new OfflineCheckService();
                container.AddService(typeof(IOfflineCheckService), offlineCheckService);

                var onlineCheckService = new OnlineCheckService();
                container.AddService(typeof(IOnlineCheckService), onlineCheckService);
            });

            // Created after InitServices because its constructor resolves the log, operation and
            // offline check services.
            var chequeTaskProcessor = new ChequeTaskProcessor();
            // The handle returned by the registration is kept so the processor is unregistered
            // when the plugin is disposed.
            Disposables.Push(operationService.RegisterChequeTaskProcessor(chequeTaskProcessor));

            Disposables.Push(new OrdersTracker());

            // Settings validation, the database upgrade and the settings log run once per plugin
            // start, after every service is in place.
            TokenValidationHelper.ValidateGisMtSettings();

            OfflineCheckUiHelper.ValidateOfflineCheckSettings();

            UpgradeDatabaseHelper.UpgradeDatabase();

            DeliveryOrdersSettingsHelper.LogDeliveryOrdersSettingsValue();

            operationService.AddButtonToPluginsMenu(Properties.UiResources.PluginMenu_Button_MainText,
                context => PluginMenuHelper.ShowMainCheckMenu(context.Item1));

            // The incoming tuple is forwarded field by field to ExternalOperations.OnlineCheck.
            operationService.RegisterExternalOperation(
                "OnlineMarkingVerificationPlugin",
                "OnlineCheck",
                ((string productCode, string weight, int qty, Guid productGuid) data) =>
                    ExternalOperations.OnlineCheck(data.productCode, data.weight, data.qty, data.productGuid));
        }

        /// <summary>
        /// Pops until the stack is empty, so a second call finds nothing left and does nothing.
        /// </summary>
        public void Dispose()
        {
            while (Disposables.Any())
                Disposables.Pop().Dispose();
        }
    }
}
