/*
 * Checks login and password text for offline check and tells the user why it was rejected. Each
 * method starts a message with a base failure line, appends one line for every rule broken, shows
 * all of them in a single close popup, and returns true only when no rule failed. Empty or
 * whitespace-only input short-circuits with its own message before the other rules run. Both
 * fields must consist of ASCII letters and digits only, and the password must also reach a minimum
 * length.
 */
using System;
using Brarovo.Front.Api.UI;
using System.Text;
using System.Text.RegularExpressions;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Валидация полей логина/пароля для работы ОКМ с Оффлайн проверкой.
    /// </summary>
    static internal class OfflineCheckUiValidator
    {
        /// <summary>
        /// Compared with string length, so "abc1234" (7 chars) fails and "abc12345" (8) passes.
        /// </summary>
        private const int MinLength = 8;
        /// <summary>
        /// Anchored at both ends and needs at least one character, so "user_1" fails on the
        /// underscore and any non-Latin letter fails.
        /// </summary>
        private const string CharRegex = "^[a-zA-Z0-9]+$";

        public static bool ValidateLogin(IViewManager viewManager, string popupHeader, string login)
        {
           var failed = false;
            var messageBuilder = new StringBuilder();
            messageBuilder.AppendLine(Properties.UiResources.OfflineCheckValidator_LoginFailedBase);

            // Returns before the regex runs; Append rather than AppendLine because this is the
            // final line of the message.
            if (String.IsNullOrWhiteSpace(login))
            {
                messageBuilder.Append(Properties.UiResources.OfflineCheckValidator_LoginIsEmpty);
                viewManager.ShowClosePopup(popupHeader, messageBuilder.ToString());

                return false;
            }

            if (!Regex.IsMatch(login, CharRegex))
            {
                messageBuilder.AppendLine(Properties.UiResources.OfflineCheckValidator_LoginChars);
                failed = true;
            }

            if (failed)
            {
                viewManager.ShowClosePopup(popupHeader, messageBuilder.ToString());
            }

            // The popup has already been shown when this returns false, so callers only need to
            // re-prompt.
            return !failed;
        }

        public static bool ValidatePassword(IViewManager viewManager, string popupHeader, string password)
        {
            var failed = false;
            var messageBuilder = new StringBuilder();
            messageBuilder.AppendLine(Properties.UiResources.OfflineCheckValidator_PasswordFailedBase);

            if (string.IsNullOrWhiteSpace(password))
            {
                messageBuilder.Append(Properties.UiResources.OfflineCheckValidator_PasswordIsEmpty);
                viewManager.ShowClosePopup(popupHeader, messageBuilder.ToString());

                return false;
            }

            // Length and character checks both run, so "ab!" reports two reasons in one popup.
            if (password.Length < MinLength)
            {
                messageBuilder.AppendLine(Properties.UiResources.OfflineCheckValidator_PasswordTooShort);
                failed = true;
            }

            if (!Regex.IsMatch(password, CharRegex))
            {
                messageBuilder.AppendLine(Properties.UiResources.OfflineCheckValidator_PasswordChars);
                failed = true;
            }

            if (failed)
            {
                viewManager.ShowClosePopup(popupHeader, messageBuilder.ToString());
            }

            return !failed;
        }
    }
}
