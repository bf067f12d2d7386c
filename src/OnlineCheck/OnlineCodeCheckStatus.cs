/*
 * Per-code online verdict, where only IsAllowed (0) passes and the other values name the reason.
 * The System import supplies the Obsolete attribute used below.
 */
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    public enum OnlineCodeCheckStatus
    {
        IsAllowed = 0,

        CodeIsNotFound = 1,

        CodeIsNotUtilised = 2,

        CodeIsNotVerified = 3,

        IsSold = 4,

        CodeIsBlocked = 5,

        CodeIsNotRealizable = 6,

        IsExpired = 7,

        [Obsolete("Проверка цены вынесена в отдельный сервис локальных проверок. Состояние больше не используется. Оставлено для совместимости")]
        PriceIsNotCorrected = 8
    }
}
