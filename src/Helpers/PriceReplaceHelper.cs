using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Результат замены позиции заказа при отличии ЕПС от цены из ТС ПИОТ.
    /// </summary>
    public enum PriceReplaceResult
    {
        /// <summary>Цена заменена задачей «Изменение цены»</summary>
        Changed,

        /// <summary>Цена оставлена без изменений</summary>
        Kept,

        /// <summary>Позиция удалена</summary>
        Removed,

        /// <summary>Замена отменена — заказ заблокирован</summary>
        Blocked
    }

    /// <summary>
    /// Логика замены цены позиции заказа при отличии ЕПС от цены из ТС ПИОТ.
    /// </summary>
    public static class PriceReplaceHelper
    {
        /// <summary>
        /// Возвращает true, если результат отмены замены (позиция удалена или заказ заблокирован).
        /// </summary>
        public static bool IsDenied(PriceReplaceResult result)
        {
            // Changed and Kept both let the order go on; only these two outcomes count as denied.
            var denied = result == PriceReplaceResult.Removed || result == PriceReplaceResult.Blocked;
            return denied;
        }

        /// <summary>
        /// Определяет итоговое действие при отличии цены (ЕПС от цены из ТС ПИОТ).
        /// </summary>
        /// <param name="canDelete">canDelete из раннего ответа проверки КМ.</param>
        /// <param name="isStrictPriceCheck">Режим Strict из ответа ТС ПИОТ.</param>
        /// <param name="userAcceptedReplace">Пользователь нажал кнопку «Заменить».</param>
        public static PriceReplaceResult Resolve(bool canDelete, bool isStrictPriceCheck, bool userAcceptedReplace)
        {
            // If the position cannot be deleted, the user's answer is ignored. Strict mode blocks
            // the order and soft mode keeps the price.
            if (!canDelete)
                return isStrictPriceCheck ? PriceReplaceResult.Blocked : PriceReplaceResult.Kept;

            // Accepting the replacement only counts when canDelete is true.
            if (userAcceptedReplace)
                return PriceReplaceResult.Changed;

            // Declining removes the position in strict mode and keeps the old price in soft mode.
            return isStrictPriceCheck ? PriceReplaceResult.Removed : PriceReplaceResult.Kept;
        }
    }

    /// <summary>
    /// Логика настройки StrictPriceCheck.
    /// </summary>
    internal static class StrictPriceCheckSettingsHelper
    {
        /// <summary>
        /// Формирует заголовок пункта меню в зависимости от текущего режима.
        /// </summary>
        internal static string GetMenuCaption()
        {
            var config = ServiceProvider.GetService<IConfigService>();
            return GetMenuCaption(config.StrictPriceCheck);
        }

        /// <summary>
        /// Формирует заголовок пункта меню в зависимости от режима.
        /// </summary>
        internal static string GetMenuCaption(bool isStrictPriceCheckEnabled)
        {
            return isStrictPriceCheckEnabled
                ? UiResources.StrictPriceCheck_DisableQuestion
                : UiResources.StrictPriceCheck_EnableQuestion;
        }

        /// <summary>
        /// Переключает режим StrictPriceCheck с подтверждением через UI.
        /// </summary>
        internal static void SetSettingsValue(IViewManager viewManager)
        {
            var config = ServiceProvider.GetService<IConfigService>();
            var log = ServiceProvider.GetService<ILog>();

            // The previous value is kept so it can be restored if saving fails.
            var previousValue = config.StrictPriceCheck;
            // The question depends on the current state and matches GetMenuCaption. Cancel leaves
            // the setting and the file untouched.
            var shouldToggle = viewManager.ShowOkCancelPopup(
                UiResources.StrictPriceCheck_Manage,
                previousValue ? UiResources.StrictPriceCheck_DisableQuestion : UiResources.StrictPriceCheck_EnableQuestion);

            if (!shouldToggle)
                return;

            // The new value is assigned before TrySave. If saving fails, the old value is put
            // back, an error is shown and no status popup follows.
            config.StrictPriceCheck = !previousValue;
            if (!config.TrySave())
            {
                // Откатываем изменение при ошибке сохранения
                config.StrictPriceCheck = previousValue;
                viewManager.ShowClosePopup(UiResources.StrictPriceCheck_Manage, UiResources.ConfigurationFileSaveError);
                log.Error("Error occured while saving StrictPriceCheck settings");
                return;
            }

            log.Info($"StrictPriceCheck value was set to: {config.StrictPriceCheck}");

            // This reports the value that was just saved successfully.
            viewManager.ShowOkPopup(
                UiResources.StrictPriceCheck_Manage,
                config.StrictPriceCheck
                    ? UiResources.StrictPriceCheck_Status_Strict
                    : UiResources.StrictPriceCheck_Status_Soft);
        }

        /// <summary>
        /// Логирует текущее значение StrictPriceCheck.
        /// </summary>
        internal static void LogSettingsValue()
        {
            var config = ServiceProvider.GetService<IConfigService>();
            var log = ServiceProvider.GetService<ILog>();

            log.Info($"StrictPriceCheck value now is {config.StrictPriceCheck}");
        }
    }
}
