/*
 * A configuration that loads itself, reporting success, and exposes its version number.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    public interface IVersionConfig
    {
        bool TryLoad();
        int Version { get; }
    }
}
