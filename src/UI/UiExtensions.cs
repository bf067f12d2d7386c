/*
 * Translates result enums from the online, offline and local price checks into what the UI shows:
 * resource texts, a UiIssueLevel and yes/no flags. Each method only compares or switches over one
 * enum value and keeps no state. Message methods throw ArgumentOutOfRangeException on a value
 * without a case, except the local price one, which falls back to the correct-price text. Level
 * and flag methods end in a default branch, so a status they do not list gets that default result
 * instead of an error.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI
{
    /// <summary>
    /// Методы расширения для UI
    /// </summary>
    public static class UiExtensions
    {
        /// <summary>
        /// Возвращает строковое представление <see cref="Ogv"/>
        /// </summary>
        /// <param name="ogv"></param>
        /// <returns></returns>
        public static string GetOgvName(this Ogv ogv)
        {
            // Only the seven listed values have names; any other value, such as a number cast to
            // Ogv without a matching member, throws instead of returning an empty name.
            switch (ogv)
            {
                case Ogv.RAR:
                    return OnlineCheckResources.Ogv_Rar;
                case Ogv.FTS:
                    return OnlineCheckResources.Ogv_Fts;
                case Ogv.FNS:
                    return OnlineCheckResources.Ogv_Fns;
                case Ogv.RSHN:
                    return OnlineCheckResources.Ogv_Rshn;
                case Ogv.RPN:
                    return OnlineCheckResources.Ogv_Rpn;
                case Ogv.MVD:
                    return OnlineCheckResources.Ogv_Mvd;
                case Ogv.RZN:
                    return OnlineCheckResources.Ogv_Rzn;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(ogv), ogv, null);
            }
        }

        /// <summary>
        /// Возвращает флаг, указывающий является ли статус проверке по сети успешным
        /// </summary>
        /// <param name="onlineCheckStatus"></param>
        /// <returns></returns>
        public static bool IsSuccess(this OnlineCheckStatus onlineCheckStatus)
        {
            // Only Success counts; every other status gives false, including the ones for which an
            // offline check is still allowed.
            return onlineCheckStatus == OnlineCheckStatus.Success;
        }
        
        /// <summary>
        /// Возвращает уровень ошибки для сетевой проверки
        /// </summary>
        /// <param name="onlineCheckStatus"></param>
        /// <returns></returns>
        public static UiIssueLevel GetIssueLevel(this OnlineCheckStatus onlineCheckStatus)
        {
            // Unauthorized and CdnIsNotConfigured are Fatal and InternalError is Error; the
            // default makes every other status Warning, Success included, so this level does not
            // tell success apart and IsSuccess has to be checked separately.
            switch (onlineCheckStatus)
            {
                case OnlineCheckStatus.Unauthorized:
                    return UiIssueLevel.Fatal;
                case OnlineCheckStatus.CdnIsNotConfigured:
                    return UiIssueLevel.Fatal;
                case OnlineCheckStatus.InternalError:
                    return UiIssueLevel.Error;
                
                default:
                    return UiIssueLevel.Warning;
            }
        }

        /// <summary>
        /// Возвращает сообщение об ошибке сетевой проверки
        /// </summary>
        /// <param name="onlineCheckStatus"></param>
        /// <returns></returns>
        public static string GetIssueMessage(this OnlineCheckStatus onlineCheckStatus)
        {
            // Each status needs its own case. One without a case throws
            // ArgumentOutOfRangeException instead of getting a generic text.
            switch (onlineCheckStatus)
            {
                // Unauthorized and CdnIsNotConfigured share the same text, so the UI cannot tell
                // them apart by message alone.
                case OnlineCheckStatus.Unauthorized:
                    return OnlineCheckResources.Fatal_InvalidToken;
                case OnlineCheckStatus.CdnIsNotConfigured:
                    return OnlineCheckResources.Fatal_InvalidToken;
                // InternalError is reported with the invalid-settings text, not with a text of its
                // own.
                case OnlineCheckStatus.InternalError:
                    return OnlineCheckResources.Error_InvalidSettings;
                case OnlineCheckStatus.EmergencyState:
                    return OnlineCheckResources.Error_EmergencyState;
                case OnlineCheckStatus.ServiceUnavailable:
                    return OnlineCheckResources.Error_ServiceUnavailable;
                case OnlineCheckStatus.Timeout:
                    return OnlineCheckResources.Error_Timeout;
                case OnlineCheckStatus.CdnIsNotAvailable:
                    return OnlineCheckResources.Warning_CdnIsNotAvailable;
                case OnlineCheckStatus.TransgranServiceError:
                    return OnlineCheckResources.Error_TransgranError;
                case OnlineCheckStatus.NotConnected:
                    return OnlineCheckResources.Error_NotConnected;
                
                // Success also has a message, so this method can be called for a successful
                // outcome as well as for failures.
                case OnlineCheckStatus.Success:
                    return OnlineCheckResources.SuccessResponse;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(onlineCheckStatus), onlineCheckStatus, null);
            }
        }

        /// <summary>
        /// Возвращает флаг, указывающий возможно-ли осуществить оффлайн-проверку
        /// </summary>
        /// <param name="onlineCheckStatus"></param>
        /// <returns></returns>
        public static bool IsCanUseOfflineCheck(this OnlineCheckStatus onlineCheckStatus)
        {
            // Exactly the six statuses listed here return true, and all six are ones GetIssueLevel
            // rates Warning. Unauthorized, CdnIsNotConfigured, InternalError, Success and any
            // status without a case return false, so a new status must be added here for the
            // offline check to be allowed after it.
            switch (onlineCheckStatus)
            {
                case OnlineCheckStatus.EmergencyState:
                    return true;
                case OnlineCheckStatus.ServiceUnavailable:
                    return true;
                case OnlineCheckStatus.Timeout:
                    return true;
                case OnlineCheckStatus.CdnIsNotAvailable:
                    return true;
                case OnlineCheckStatus.TransgranServiceError:
                    return true;
                case OnlineCheckStatus.NotConnected:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Возвращает сообщение по итогам сетевой проверки КМ
        /// </summary>
        /// <param name="codeCheckStatus"></param>
        /// <returns></returns>
        public static string GetIsNotAllowedMessage(this OnlineCodeCheckStatus codeCheckStatus)
        {
            // IsAllowed also maps to a text, Code_IsAllowed, so this method works for the allowed
            // case too; only values without a case throw.
            switch (codeCheckStatus)
            {
                case OnlineCodeCheckStatus.CodeIsNotFound:
                    return OnlineCheckResources.Code_IsNotFound;
                case OnlineCodeCheckStatus.CodeIsNotUtilised:
                    return OnlineCheckResources.Code_IsNotUtilised;
                case OnlineCodeCheckStatus.CodeIsNotRealizable:
                    return OnlineCheckResources.Code_IsNotRealizable;
                case OnlineCodeCheckStatus.CodeIsNotVerified:
                    return OnlineCheckResources.Code_IsNotVerified;
                case OnlineCodeCheckStatus.CodeIsBlocked:
                    return OnlineCheckResources.Code_IsBlocked;
                case OnlineCodeCheckStatus.IsSold:
                    return OnlineCheckResources.Code_IsSold;
                case OnlineCodeCheckStatus.IsExpired:
                    return OnlineCheckResources.Code_IsExpired;
                case OnlineCodeCheckStatus.PriceIsNotCorrected:
                    return OnlineCheckResources.Code_PriceIsNotCorrected;
                case OnlineCodeCheckStatus.IsAllowed:
                    return OnlineCheckResources.Code_IsAllowed;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(codeCheckStatus), codeCheckStatus, null);
            }
        }
        
        /// <summary>
        /// Возвращает флаг, указывающий является ли статус оффлайн-проверки успешным
        /// </summary>
        /// <param name="offlineCheckStatus"></param>
        /// <returns></returns>
        public static bool IsSuccess(this OfflineCheckStatus offlineCheckStatus)
        {
            // Only Success counts; Solded and NotSolded also give false even though GetIssueLevel
            // rates them only Warning.
            return offlineCheckStatus == OfflineCheckStatus.Success;
        }
        
        /// <summary>
        /// Возвращает уровень ошибки для статуса оффлайн-проверки
        /// </summary>
        /// <param name="offlineCheckStatus"></param>
        /// <returns></returns>
        public static UiIssueLevel GetIssueLevel(this OfflineCheckStatus offlineCheckStatus)
        {
            // The default runs the opposite way to the online version: only Solded and NotSolded
            // are Warning, and every other status, Success and unknown values included, is Fatal.
            switch (offlineCheckStatus)
            {
                case OfflineCheckStatus.Solded:
                    return UiIssueLevel.Warning;
                case OfflineCheckStatus.NotSolded:
                    return UiIssueLevel.Warning;
                
                default:
                    return UiIssueLevel.Fatal;
            }
        }
        
        /// <summary>
        /// Возвращает сообщение об ошибке для статуса оффлайн-проверки
        /// </summary>
        /// <param name="offlineCheckStatus"></param>
        /// <returns></returns>
        public static string GetIssueMessage(this OfflineCheckStatus offlineCheckStatus)
        {
            // Every offline status needs its own case here, because one without a case throws
            // ArgumentOutOfRangeException rather than getting a generic text.
            switch (offlineCheckStatus)
            {
                case OfflineCheckStatus.Unauthorized:
                    return OfflineCheckResources.Error_Unauthorized;
                case OfflineCheckStatus.TokenInvalid:
                    return OfflineCheckResources.Error_TokenInvalid;
                case OfflineCheckStatus.DataIsNotFound:
                    return OfflineCheckResources.Error_NotFound;
                case OfflineCheckStatus.StatusInvalid:
                    return OfflineCheckResources.Error_StatusInvalid;
                case OfflineCheckStatus.DataSyncError:
                    return OfflineCheckResources.Error_SyncError;

                // These two return Error_ texts although GetIssueLevel rates them Warning.
                case OfflineCheckStatus.Solded:
                    return OfflineCheckResources.Error_Solded;
                case OfflineCheckStatus.NotSolded:
                    return OfflineCheckResources.Error_NotSolded;
                
                case OfflineCheckStatus.CisDbNotSet:
                    return OfflineCheckResources.Error_CisDbNotSet;
                case OfflineCheckStatus.ConfigDbLoadIsNotRequired:
                    return OfflineCheckResources.Error_ConfigDbLoadIsNotRequired;
                case OfflineCheckStatus.ConfigDbNotSet:
                    return OfflineCheckResources.Error_ConfigDbNotSet;
                case OfflineCheckStatus.DbLoadingRequired:
                    return OfflineCheckResources.Error_DbLoadingRequired;
                    
                case OfflineCheckStatus.ServiceUnavailable:
                    return OfflineCheckResources.Error_ServiceUnavailable;
                case OfflineCheckStatus.InternalServiceError:
                    return OfflineCheckResources.Error_InternalServiceError;
                case OfflineCheckStatus.ParamRequired:
                    return OfflineCheckResources.Error_ParamRequired;
                case OfflineCheckStatus.ParamInvalid:
                    return OfflineCheckResources.Error_ParamInvalid;
                case OfflineCheckStatus.QueryInvalid:
                    return OfflineCheckResources.Error_QueryInvalid;
                case OfflineCheckStatus.JustOneParamRequired:
                    return OfflineCheckResources.Error_JustOneParamRequired;
                case OfflineCheckStatus.KppParamInvalid:
                    return OfflineCheckResources.Error_KppParamInvalid;

                case OfflineCheckStatus.InternalError:
                    return OfflineCheckResources.Error_InternalError;
                case OfflineCheckStatus.FailedRequestToLocalModule:
                    return OfflineCheckResources.Error_FailedRequestToLocalModule;
                case OfflineCheckStatus.CredentialsError:
                    return OfflineCheckResources.Error_CredentialsError;
                
                // Success also maps to a text, so this can be called for every handled outcome.
                case OfflineCheckStatus.Success:
                    return OfflineCheckResources.Success;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(offlineCheckStatus), offlineCheckStatus, null);
            }
        }

        /// <summary>
        /// Возвращает сообщение по итогам оффлайн-проверки КМ
        /// </summary>
        /// <param name="codeCheckStatus"></param>
        /// <returns></returns>
        public static string GetIsNotAllowedMessage(this OfflineCodeCheckStatus codeCheckStatus)
        {
            // Only three statuses are handled; any other value throws, so a new status here needs
            // its own case.
            switch (codeCheckStatus)
            {
                case OfflineCodeCheckStatus.CodeIsBlocked:
                    return OfflineCheckResources.Code_IsBlocked;
                case OfflineCodeCheckStatus.IsSold:
                    return OfflineCheckResources.Code_IsSolded;
                case OfflineCodeCheckStatus.IsAllowed:
                    return OfflineCheckResources.Code_IsAllowed;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(codeCheckStatus), codeCheckStatus, null);
            }
        }

        /// <summary>
        /// Возвращает флаг, указывающий является ли статус локальной проверки тарифа успешным
        /// </summary>
        /// <param name="priceCheckStatus"></param>
        /// <returns></returns>
        public static bool IsSuccess(this LocalPriceCodeCheckStatus priceCheckStatus)
        {
            // Three statuses count as success: Success, IsNotContainsPrice and PriceIsZero, so a
            // code with no price or a zero price passes; every other status, PriceIsGreater and
            // PriceIsLess included, is a failure.
            switch (priceCheckStatus)
            {
                case LocalPriceCodeCheckStatus.Success:
                    return true;
                case LocalPriceCodeCheckStatus.IsNotContainsPrice:
                    return true;
                case LocalPriceCodeCheckStatus.PriceIsZero:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Возвращает сообщение по итогам локальной проверки тарифа КМ
        /// </summary>
        /// <param name="priceCheckStatus"></param>
        /// <returns></returns>
        public static string GetIsNotAllowedMessage(this LocalPriceCodeCheckStatus priceCheckStatus)
        {
            // Unlike the other message methods this one never throws: only PriceIsGreater and
            // PriceIsLess give Code_PriceIsNotCorrect, and every other value, even one that
            // IsSuccess rejects, gets Code_PriceIsCorrect. For example, PriceIsLess yields the
            // not-correct text, while PriceIsZero yields the correct one.
            switch (priceCheckStatus)
            {
                case LocalPriceCodeCheckStatus.PriceIsGreater:
                    return LocalCheckResources.Code_PriceIsNotCorrect;
                case LocalPriceCodeCheckStatus.PriceIsLess:
                    return LocalCheckResources.Code_PriceIsNotCorrect;
                default:
                    return LocalCheckResources.Code_PriceIsCorrect;
            }
        }
    }
}
