/*
 * Mirrors the JSON layout of the version-1 file: one section for checks and one for plugin
 * settings.
 */
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1
{
    [Serializable]
    public class ConfigVersion1Dto
    {
        public TsPiotCheckConfig TsPiotCheckConfig { get; set; }

        public PluginSettingsConfig PluginSettingsConfig { get; set; }
    }
}
