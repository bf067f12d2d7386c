/*
 * Turns online-check and local price-check status enums into UI strings and simple
 * classifications. Each method is an extension on one enum value and works as a plain switch.
 * Supervising-body names, result statuses, code statuses and price statuses each map to resource
 * text. Result statuses also map to a Fatal or Warning level. No state is shared, so the methods
 * can be called in any order. Several statuses return the same resource string, so the message
 * alone does not tell which status produced it.
 */
using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI
{
    public static class UiExtensions
    {
        /// <summary>
        /// Known values get a localized name. Any other value, including a number with no declared
        /// member, falls back to ToString(), so this method never throws.
        /// </summary>
        public static string GetOgvName(this Ogv ogv)
        {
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
                    return ogv.ToString();
            }
        }

        public static bool IsSuccess(this TsPiotResultStatus onlineCheckStatus)
        {
            return onlineCheckStatus == TsPiotResultStatus.Success;
        }

        /// <summary>
        /// Three kinds of timeout count here. GatewayTimeout and ConnectionTimeout share the
        /// external-timeout message in GetIssueMessage, while InternalTimeout has its own message.
        /// </summary>
        public static bool IsTimeout(this TsPiotResultStatus onlineCheckStatus)
        {
            return onlineCheckStatus == TsPiotResultStatus.GatewayTimeout
                   || onlineCheckStatus == TsPiotResultStatus.ConnectionTimeout
                   || onlineCheckStatus == TsPiotResultStatus.InternalTimeout;
        }

        public static bool IsEmergencyState(this TsPiotResultStatus onlineCheckStatus)
        {
            return onlineCheckStatus == TsPiotResultStatus.EmergencyState;
        }

        public static bool IsAllowed(this TsPiotCheckStatus codeCheckStatus)
        {
            return codeCheckStatus == TsPiotCheckStatus.IsAllowed;
        }

        /// <summary>
        /// Only the five listed statuses are Fatal. Every other value becomes Warning, including
        /// Success, the timeouts, EmergencyState and ServerError. Check IsSuccess first if a
        /// success must not be reported as an issue.
        /// </summary>
        public static UiIssueLevel GetIssueLevel(this TsPiotResultStatus onlineCheckStatus)
        {
            switch (onlineCheckStatus)
            {
                case TsPiotResultStatus.BadRequest:
                case TsPiotResultStatus.InternalException:
                case TsPiotResultStatus.InternalError:
                case TsPiotResultStatus.NotConnected:
                case TsPiotResultStatus.UnhandledStatus:
                    return UiIssueLevel.Fatal;

                default:
                    return UiIssueLevel.Warning;
            }
        }

        /// <summary>
        /// Unlike GetOgvName, this method throws for any value it does not list, so a new
        /// TsPiotResultStatus member needs a case here. Success is listed and returns the success
        /// text rather than an error.
        /// </summary>
        public static string GetIssueMessage(this TsPiotResultStatus onlineCheckStatus)
        {
            switch (onlineCheckStatus)
            {
                case TsPiotResultStatus.BadRequest:
                    return OnlineCheckResources.Error_InvalidSettings;
                case TsPiotResultStatus.InternalError:
                    return OnlineCheckResources.Error_InvalidSettings;
                case TsPiotResultStatus.EmergencyState:
                    return OnlineCheckResources.Error_EmergencyState;
                case TsPiotResultStatus.ServerError:
                    return OnlineCheckResources.Error_ServiceUnavailable;
                case TsPiotResultStatus.GatewayTimeout:
                    return OnlineCheckResources.Error_ExternalTimeout;
                case TsPiotResultStatus.ConnectionTimeout:
                    return OnlineCheckResources.Error_ExternalTimeout;
                case TsPiotResultStatus.InternalTimeout:
                    return OnlineCheckResources.Error_InternalTimeout;
                case TsPiotResultStatus.TransgranServiceError:
                    return OnlineCheckResources.Error_TransgranError;
                case TsPiotResultStatus.Success:
                    return OnlineCheckResources.SuccessResponse;
                
                // ошибок на стороне плагина быть не должно, но если уж случилось, то скорее всего проблема в настройках
                case TsPiotResultStatus.InternalException:
                    return OnlineCheckResources.Error_InvalidSettings;
                case TsPiotResultStatus.NotConnected:
                    return OnlineCheckResources.Error_NotConnected;
                case TsPiotResultStatus.UnhandledStatus:
                    // BadRequest, InternalError, InternalException and UnhandledStatus all give
                    // the same invalid-settings text.
                    return OnlineCheckResources.Error_InvalidSettings;

                default:
                    // The status is passed as the actual value, so the exception records which
                    // status had no case.
                    throw new ArgumentOutOfRangeException("onlineCheckStatus", onlineCheckStatus, null);
            }
        }

        /// <summary>
        /// IsAllowed is listed as well, so any declared status can be passed without first calling
        /// IsAllowed. Values that are not listed throw, just as in GetIssueMessage.
        /// </summary>
        public static string GetIsNotAllowedMessage(this TsPiotCheckStatus codeCheckStatus)
        {
            switch (codeCheckStatus)
            {
                case TsPiotCheckStatus.CodeIsNotFound:
                    return OnlineCheckResources.Code_IsNotFound;
                case TsPiotCheckStatus.CodeIsNotUtilised:
                    return OnlineCheckResources.Code_IsNotUtilised;
                case TsPiotCheckStatus.CodeIsNotRealizable:
                    return OnlineCheckResources.Code_IsNotRealizable;
                case TsPiotCheckStatus.CodeIsNotVerified:
                    return OnlineCheckResources.Code_IsNotVerified;
                case TsPiotCheckStatus.CodeIsBlocked:
                    return OnlineCheckResources.Code_IsBlocked;
                case TsPiotCheckStatus.CodeIsBlockedOffline:
                    return OnlineCheckResources.Code_IsBlockedOffline;
                case TsPiotCheckStatus.IsSold:
                    return OnlineCheckResources.Code_IsSold;
                case TsPiotCheckStatus.IsExpired:
                    return OnlineCheckResources.Code_IsExpired;
                case TsPiotCheckStatus.PriceIsGreater:
                    // PriceIsGreater and PriceIsLess return the same text, so the message does not
                    // show which way the price differs.
                    return OnlineCheckResources.Code_PriceIsNotCorrected;
                case TsPiotCheckStatus.PriceIsLess:
                    return OnlineCheckResources.Code_PriceIsNotCorrected;
                case TsPiotCheckStatus.IsAllowed:
                    return OnlineCheckResources.Code_IsAllowed;

                default:
                    throw new ArgumentOutOfRangeException("codeCheckStatus", codeCheckStatus, null);
            }
        }

        /// <summary>
        /// Only NotFound and PriceIsConfirmed return true, so a code with no local price entry
        /// passes this check. Every other listed case and any unlisted value returns false, so the
        /// explicit false cases act the same as the default.
        /// </summary>
        public static bool IsSuccess(this LocalPriceCodeCheckStatus priceCheckStatus)
        {
            switch (priceCheckStatus)
            {
                case LocalPriceCodeCheckStatus.NotFound: return true;
                case LocalPriceCodeCheckStatus.PriceIsLess: return false;
                case LocalPriceCodeCheckStatus.PriceIsGreater: return false;
                
                case LocalPriceCodeCheckStatus.PriceIsConfirmed: return true;
                case LocalPriceCodeCheckStatus.PriceIsNotConfirmed: return false;
                case LocalPriceCodeCheckStatus.EmergencyState: return false;
                case LocalPriceCodeCheckStatus.InvalidPriceFormat: return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// This overload reads from LocalCheckResources, not OnlineCheckResources. Only the two
        /// price-mismatch statuses get the not-correct text.
        /// </summary>
        public static string GetIsNotAllowedMessage(this LocalPriceCodeCheckStatus priceCheckStatus)
        {
            switch (priceCheckStatus)
            {
                case LocalPriceCodeCheckStatus.PriceIsGreater: return LocalCheckResources.Code_PriceIsNotCorrect;
                case LocalPriceCodeCheckStatus.PriceIsLess: return LocalCheckResources.Code_PriceIsNotCorrect;

                default:
                    // Every other value, including EmergencyState, InvalidPriceFormat and
                    // PriceIsNotConfirmed, returns the price-is-correct text. IsSuccess still
                    // returns false for those three.
                    return LocalCheckResources.Code_PriceIsCorrect;
            }
        }
    }
}
