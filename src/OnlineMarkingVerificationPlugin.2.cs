/*
 * Sets up the plugin inside the cash register front end. One InitServices callback registers the
 * host's log, operations and integration services, the config versions and migrations, the
 * database upgrade scripts and the plugin's internal services. Then the cheque processor and
 * orders tracker are created, since their constructors resolve those services. After that,
 * settings are validated, the database is upgraded, delivery settings are logged, and a menu
 * button and an external operation are registered. Objects that need releasing are pushed onto a
 * static stack, which Dispose empties in reverse order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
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
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
    [PluginLicenseModuleId(21063301)]
    public class OnlineMarkingVerificationPlugin : IFrontPlugin, IDisposable
    {
        /// <summary>
        /// Because this is a stack, Dispose releases the objects last-in first-out: the orders
        /// tracker, then the cheque processor registration, then the CDN service, then the HTTP
        /// client.
        /// </summary>
        private static readonly Stack<IDisposable> Disposables = new Stack<IDisposable>();

        public OnlineMarkingVerificationPlugin()
        {
            // This single operations instance is registered in the container and is also used
            // after the callback for the processor, the menu button and the external operation.
            IOperationService operationService = PluginContext.Operations;

            ServiceProvider.InitServices(container =>
            {
                #region Внешние сервисы

                {
                    var log = PluginContext.Log;
                    container.AddService(typeof(ILog), log);

                    container.AddService(typeof(IOperationService), operationService);

                    var pluginIntegrationService = PluginContext.Integration;
                    container.AddService(typeof(IPluginIntegrationService), pluginIntegrationService);
                }

                #endregion

                #region Service for version management

                {
                    // Four config versions are paired with three migrations, one per step between
                    // consecutive versions. Both lists are registered before ConfigService is
                    // constructed.
                    var configVersions = new List<IConfig>()
                    {
                        ConfigVersion1.Instance,
                        ConfigVersion2.Instance,
                        ConfigVersion3.Instance,
                        ConfigVersion4.Instance
                    };
                    container.AddService(typeof(List<IConfig>), configVersions);

                    var configMigrations = new List<IConfigMigration>()
                    {
                        ConfigMigration1.Instance,
                        ConfigMigration2.Instance,
                        ConfigMigration3.Instance
                    };
                    container.AddService(typeof(List<IConfigMigration>), configMigrations);

                    var configService = new ConfigService();
                    container.AddService(typeof(IConfigService), configService);
                }

                #endregion

                #region Изменения структуры БД

                {
                    // One upgrade script is registered here; it is applied later in the
                    // constructor through UpgradeDatabaseHelper.UpgradeDatabase.
                    var upgradeScripts = new List<IUpgradeScript>()
                    {
                        RMS56275OnlineCheckToken.Instance
                    };
                    container.AddService(typeof(List<IUpgradeScript>), upgradeScripts);

                    var databaseUpgradeService = new DatabaseUpgradeService();
                    container.AddService(typeof(IDatabaseUpgradeService), databaseUpgradeService);
                }

                #endregion

                #region Внутренний сервис для хранения аутентификационной информации

                {
                    var authenticationStoreService = new AuthenticationStoreService();
                    container.AddService(typeof(IAuthenticationStoreService), authenticationStoreService);
                }

                #endregion

                #region Внутренний сервис Http-клиента

                {
                    var httpClientService = new HttpClientService();
                    container.AddService(typeof(IHttpClientService), httpClientService);
                    // Only the HTTP client and CDN services among the registered services are
                    // pushed for disposal.
                    Disposables.Push(httpClientService);
                }

                #endregion

                #region Внутренний сервис CDN

                {
                    var cdnService = new CdnService();
                    container.AddService(typeof(ICdnService), cdnService);
                    Disposables.Push(cdnService);
                }

                #endregion

                #region Внутренний сервис для хранения кодов проверок

                {
                    var codesChecksStorageService = new CodesChecksStorageService();
                    container.AddService(typeof(ICodesChecksStorageService), codesChecksStorageService);
                }

                #endregion

                #region Внутренний сервис проверки локальными средствами

                {
                    var localCheckService = new LocalCheckService();
                    container.AddService(typeof(ILocalCheckService), localCheckService);
                }

                #endregion

                #region Внутренний сервис проверки офлайн

                {
                    var offlineCheckService = new OfflineCheckService();
                    container.AddService(typeof(IOfflineCheckService), offlineCheckService);
                }

                #endregion

                #region Внутренний сервис проверки онлайн

                {
                    var onlineCheckService = new OnlineCheckService();
                    container.AddService(typeof(IOnlineCheckService), onlineCheckService);
                }

                #endregion
            });
            #region Основные сервисы для работы с кассой

            // Created only after InitServices, because its constructor resolves ILog,
            // IOperationService, IConfigService and IOfflineCheckService from the container.
            var chequeTaskProcessor = new ChequeTaskProcessor();
            // The registration returns an IDisposable, so the processor's registration is released
            // together with the plugin.
            Disposables.Push(operationService.RegisterChequeTaskProcessor(chequeTaskProcessor));

            #endregion

            #region Сервис отслеживания заказов

            Disposables.Push(new OrdersTracker());

            #endregion

            // These checks, the database upgrade and the logging run after all services and the
            // processor exist.
            TokenValidationHelper.ValidateGisMtSettings();

            OfflineCheckUiHelper.ValidateOfflineCheckSettings();

            UpgradeDatabaseHelper.UpgradeDatabase();

            DeliveryOrdersSettingsHelper.LogDeliveryOrdersSettingsValue();

            operationService.AddButtonToPluginsMenu(UiResources.PluginMenu_Button_MainText, context => PluginMenuHelper.ShowMainCheckMenu(context.Item1));

            // The external operation uses the same name as the order external-data key read by
            // ChequeTaskProcessor. The four items of the incoming tuple are passed to
            // ExternalOperations.OnlineCheck.
            operationService.RegisterExternalOperation<string, string>(
                "OnlineMarkingVerificationPlugin",
                "OnlineCheck",
                data => ExternalOperations.OnlineCheck(data.Item1, data.Item2, data.Item3, data.Item4));
        }

        /// <summary>
        /// Pops and disposes items until the stack is empty. Since the stack is static, it holds
        /// items pushed by every instance constructed.
        /// </summary>
        public void Dispose()
        {
            while (Disposables.Any())
            {
                Disposables.Pop().Dispose();
            }
        }
    }
}
