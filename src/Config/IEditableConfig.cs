/*
 * A versioned configuration that can also be written back, with TrySave reporting success.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    public interface IEditableConfig : IVersionConfig
    {
        bool TrySave();
    }
}
