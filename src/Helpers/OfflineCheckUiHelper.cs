/*
 * Asks the user on the on-screen keyboard for an offline check login and password, stores them in
 * the authentication store, reads the password back to confirm it was kept, and reports the
 * outcome in a close popup. The login prompt is prefilled with the first stored login and repeats
 * until OfflineCheckUiValidator accepts the text or the prompt returns null. The password prompt
 * repeats only while the trimmed text is empty. A null from either prompt ends the flow with the
 * canceled popup and leaves the store untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static partial class OfflineCheckUiHelper
    {
        /// <summary>
        /// Saves first, then reads the password back and compares it with ordinal string equality;
        /// on a mismatch the stored password is reset so the store does not keep a value that
        /// differs from what was typed. Any exception inside the try block is logged and reported
        /// as false.
        /// </summary>
        private static bool TrySaveAndCheckCredentials(
            IAuthenticationStoreService passwordStore,
            string login,
            string password)
        {
            var log = ServiceProvider.GetService<ILog>();
            try
            {
                passwordStore.SaveCredentials(login, password);

                var savedPassword = passwordStore.LoadPassword(login);

                if (savedPassword != password)
                {
                    log.Error("Password in authentication store is different from entered password.");

                    passwordStore.ResetPassword(login);

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                log.Error("Error occured while configure offline check credentials", ex);

                return false;
            }
        }

        public static void SetupOfflineCheckCredentials(IViewManager viewManager)
        {
            var authStore = ServiceProvider.GetService<IAuthenticationStoreService>();
            // With no stored logins this falls back to an empty string, so the first prompt opens
            // blank.
            var login = authStore.LoadLoginList().FirstOrDefault() ?? string.Empty;

            string typed = null;
            do
            {
                // On a retry the keyboard shows the last rejected text instead of the stored
                // login; a null result stops the loop and is treated as cancel.
                typed = viewManager.ShowKeyboard(UiResources.OfflineCheckLogin, typed ?? login)?.Trim();
            } while (typed != null && !OfflineCheckUiValidator.ValidateLogin(viewManager, UiResources.OfflineCheckCredentials_Header, typed));

            if (typed == null)
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckCredentials_Header, UiResources.OfflineCheckCredentials_Canceled);

                return;
            }

            login = typed;

            string password;
            do
            {
                // Only emptiness is checked here: an input of spaces trims to "" and prompts
                // again, while any other text is accepted as it is.
                password = viewManager.ShowKeyboard(UiResources.OfflineCheckPassword, "")?.Trim();
            } while (password == "");

            if (password == null)
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckCredentials_Header, UiResources.OfflineCheckCredentials_Canceled);

                return;
            }

            // A failed save or read-back ends the flow with the failure popup and no success
            // message.
            if (!TrySaveAndCheckCredentials(authStore, login, password))
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckCredentials_Header,
                    UiResources.OfflineCheckCredentials_Failed);
                return;
            }

            // The success format receives the login as argument 0 and the password as argument 1.
            var message = string.Format(
                UiResources.OfflineCheckCredentials_Success_Format,
                login,
                password);

            viewManager.ShowClosePopup(
                UiResources.OfflineCheckCredentials_Header,
                message);
        }
    }
}
