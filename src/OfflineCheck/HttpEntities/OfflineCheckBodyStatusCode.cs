/*
 * Numeric codes found in the body of offline check responses. Zero is success, 4xxx values cover
 * authorization, data and sale state, 5xxx values cover service state, and 6xxx values cover
 * request parameters. OfflineCheckStatus uses the same numbers for these cases.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    public enum OfflineCheckBodyStatusCode
    {
        Success = 0,
        Unauthorized = 4010,
        TokenInvalid = 4015,
        DataIsNotFound = 4040,
        StatusInvalid = 4045,
        DataSyncError = 4050,
        Solded = 4070,
        NotSolded = 4075,
        CisDbNotSet = 4080,
        LoadIsNotRequired = 4090,
        ConfigDbNotSet = 4095,
        DbLoadingRequired = 5010,
        ServiceUnavailable = 5030,
        InternalServiceError = 5040,
        ParamRequired = 6010,
        ParamInvalid = 6020,
        QueryInvalid = 6021,
        JustOneParamRequired = 6030,
        KppParamInvalid = 6040
    }
}
