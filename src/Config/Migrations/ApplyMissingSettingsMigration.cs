using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    /// <summary>
    /// Миграция для конфигурации, в которой отсутствовали секция или поле внутри PluginSettingsConfig:
    /// при чтении файла формирует значения по умолчанию для отсутствующих секций/полей.
    /// </summary>
    internal sealed class ApplyMissingSettingsMigration : IConfigMigration
    {
        public int MigrationOrder => 1;

        public bool IsNeedApplyMigration(IVersionConfig config)
        {
            // Only ConfigVersion1 instances that report missing fields qualify, which keeps the
            // cast in Migrate valid.
            return config is ConfigVersion1 configVersion1 && configVersion1.NeedsMissingFieldsApply();
        }

        public IVersionConfig Migrate(IVersionConfig oldConfig)
        {
            var configVersion1 = (ConfigVersion1)oldConfig;
            // The instance is updated in place and returned as is.
            configVersion1.ApplyMissingFields();

            return configVersion1;
        }
    }
}
