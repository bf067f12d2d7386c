namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Contract for a configuration that can be loaded and reports its version.
    /// </summary>
    public interface IConfig
    {
        bool TryLoad();

        int Version { get; }
    }
}
