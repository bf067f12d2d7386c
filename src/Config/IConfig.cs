/*
 * IConfig is a versioned configuration that loads itself through TryLoad. IConfigService exposes
 * the plugin's config sections and its GIS MT tokens keyed by Guid, and saves them.
 * IEditableConfig adds saving and is internal to this assembly.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    public interface IConfig
    {
        bool TryLoad();

        int Version { get; }
    }

    public interface IConfigService
    {
        bool TrySave();

        CdnServiceConfig CdnServiceConfig { get; }

        Dictionary<Guid, string> GisMtTokens { get; }

        OnlineCheckServiceConfig OnlineCheckServiceConfig { get; }

        OfflineCheckServiceConfig OfflineCheckServiceConfig { get; }

        PluginSettingsConfig PluginSettingsConfig { get; }
    }

    internal interface IEditableConfig : IConfig
    {
        bool TrySave();
    }
}
