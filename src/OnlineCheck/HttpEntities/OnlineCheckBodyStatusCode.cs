namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Описание расположено в разделе Clients, в описании Checks корректируемых кодов
    /// </summary>
    public enum OnlineCheckBodyStatusCode
    {
        Success = 0,

        /// <summary>
        /// Only these two body codes are named. Any other value stays an unnamed number.
        /// </summary>
        TransgranError = 5000
    }
}
