/*
 * Gives access to the TsPiot check configuration and the plugin settings, and persists them
 * through TrySave.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    public interface IConfigService
    {
        bool TrySave();

        TsPiotCheckConfig TsPiotCheckConfig { get; }
        PluginSettingsConfig PluginSettingsConfig { get; }
    }
}
