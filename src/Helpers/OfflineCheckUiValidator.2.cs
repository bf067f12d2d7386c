using System.Text;
using System.Text.RegularExpressions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Checks credentials entered by staff, shows one popup listing every failed rule, and returns
    /// true only when all of them pass.
    /// </summary>
    internal static class OfflineCheckUiValidator
    {
        private const int MinLength = 8;
        /// <summary>
        /// Only ASCII letters and digits are allowed, so spaces, punctuation and non-Latin letters
        /// are rejected.
        /// </summary>
        private const string CharRegex = @"^[a-zA-Z0-9]+$";
        
        public static bool ValidateLogin(IViewManager viewManager, string popupHeader, string login)
        {
            bool result = false;
            var sb = new StringBuilder();
            sb.AppendLine(UiResources.OfflineCheckValidator_LoginFailedBase);

            // Empty or whitespace input returns at once with only the empty message, so the
            // character rule is not reported as well.
            if (string.IsNullOrWhiteSpace(login))
            {
                sb.Append(UiResources.OfflineCheckValidator_LoginIsEmpty);
                viewManager.ShowClosePopup(popupHeader, sb.ToString());
                return false;
            }

            // Here result is true when a rule has failed; the method returns its inverse.
            if (!Regex.IsMatch(login, CharRegex))
            {
                sb.AppendLine(UiResources.OfflineCheckValidator_LoginChars);
                result = true;
            }
            
            if (result)
            {
                viewManager.ShowClosePopup(popupHeader, sb.ToString());
            }

            return !result;
        }
        
        public static bool ValidatePassword(IViewManager viewManager, string popupHeader, string password)
        {
            bool result = false;
            var sb = new StringBuilder();
            sb.AppendLine(UiResources.OfflineCheckValidator_PasswordFailedBase);
            
            if (string.IsNullOrWhiteSpace(password))
            {
                sb.Append(UiResources.OfflineCheckValidator_PasswordIsEmpty);
                viewManager.ShowClosePopup(popupHeader, sb.ToString());
                return false;
            }

            // The length and character checks are independent, so both messages can appear in one
            // popup; e.g. "abc!" fails both.
            if (password.Length < MinLength)
            {
                sb.AppendLine(UiResources.OfflineCheckValidator_PasswordTooShort);
                result = true;
            }

            if (!Regex.IsMatch(password, CharRegex))
            {
                sb.AppendLine(UiResources.OfflineCheckValidator_PasswordChars);
                result = true;
            }
            
            if (result)
            {
                viewManager.ShowClosePopup(popupHeader, sb.ToString());
            }

            return !result;
        }
    }
}
