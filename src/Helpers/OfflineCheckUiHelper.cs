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
    /// <summary>
    /// Offline check menu and dialogs. Every service call here waits synchronously for its result.
    /// </summary>
    internal static class OfflineCheckUiHelper
    {
        /// <summary>
        /// List order sets the menu order. The first entry is the preselected choice.
        /// </summary>
        private static readonly List<ValueTuple<string, Action<IViewManager>>> OfflineCheckButtons = new List<ValueTuple<string, Action<IViewManager>>>
        {
            new ValueTuple<string, Action<IViewManager>>(UiResources.OfflineCheckCredentials_Button,
                SetupOfflineCheckCredentials),
            new ValueTuple<string, Action<IViewManager>>(UiResources.OfflineCheckInit_Button, OfflineCheckInit),
            new ValueTuple<string, Action<IViewManager>>(UiResources.OfflineCheckChangePassword_Button,
                OfflineCheckChangePassword),
            new ValueTuple<string, Action<IViewManager>>(UiResources.OfflineCheckStatus_Button, OfflineCheckStatus)
        };

        /// <summary>
        /// Reads the password back after saving it. On a mismatch the stored password is reset, so
        /// the store never keeps a value that differs from what was entered. Exceptions are logged
        /// and reported as false, never rethrown.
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

        public static void ShowOfflineCheckMenu(IViewManager viewManager)
        {
            // Runs the chosen entry's action. A result with a null action runs nothing.
            viewManager.ShowChooserPopup(
                OfflineCheckResources.OfflineCheck,
                OfflineCheckButtons,
                i => i.Item1,
                OfflineCheckButtons.First(),
                ButtonWidth.Automatic).Item2?.Invoke(viewManager);
        }

        public static void SetupOfflineCheckCredentials(IViewManager viewManager)
        {
            var authStore = ServiceProvider.GetService<IAuthenticationStoreService>();
            // Only the first stored login is offered. If none is stored, the field starts empty.
            var login = authStore.LoadLoginList().FirstOrDefault() ?? string.Empty;

            string typed = null;
            // Each retry starts from the text typed last time, not the stored login. A null result
            // means cancel and ends the loop.
            do
            {
                typed = viewManager.ShowKeyboard(UiResources.OfflineCheckLogin, typed ?? login)?.Trim();
            } while (typed != null && !OfflineCheckUiValidator.ValidateLogin(viewManager, UiResources.OfflineCheckCredentials_Header, typed));

            if (typed == null)
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckCredentials_Header, UiResources.OfflineCheckCredentials_Canceled);

                return;
            }

            login = typed;

            string password;
            // Only an empty entry asks again. This password is trimmed but not passed through
            // ValidatePassword.
            do
            {
                password = viewManager.ShowKeyboard(UiResources.OfflineCheckPassword, "")?.Trim();
            } while (password == "");

            if (password == null)
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckCredentials_Header, UiResources.OfflineCheckCredentials_Canceled);

                return;
            }

            if (!TrySaveAndCheckCredentials(authStore, login, password))
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckCredentials_Header,
                    UiResources.OfflineCheckCredentials_Failed);
            }

            var message = string.Format(
                UiResources.OfflineCheckCredentials_Success_Format,
                login,
                password);

            viewManager.ShowClosePopup(
                UiResources.OfflineCheckCredentials_Header,
                message);
        }

        public static void OfflineCheckInit(IViewManager viewManager)
        {
            var service = ServiceProvider.GetService<IOfflineCheckService>();

            GisMtDataHelper.TryGetDefaultGisMtData(out var login, out var password);
            // Blocks the caller until the service replies.
            var result = service.InitAsync(login, password).GetAwaiter().GetResult();
            if (!result.OfflineCheckStatus.IsSuccess())
            {
                var issueMessage = result.OfflineCheckStatus.GetIssueMessage();
                var message = UiResources.OfflineCheckInit_Failed + Environment.NewLine + issueMessage;
                viewManager.ShowClosePopup(UiResources.OfflineCheckInit_Header, message);
                return;
            }

            viewManager.ShowClosePopup(UiResources.OfflineCheckInit_Header, UiResources.OfflineCheckInit_Success);
        }

        public static void OfflineCheckChangePassword(IViewManager viewManager)
        {
            var service = ServiceProvider.GetService<IOfflineCheckService>();
            var authStore = ServiceProvider.GetService<IAuthenticationStoreService>();

            GisMtDataHelper.TryGetDefaultGisMtData(out var login, out var password);

            // Both a stored account name and its password must exist. Otherwise the user is
            // pointed to the credentials button.
            var fiscalAccountName = authStore.LoadLoginList().FirstOrDefault();
            var credentialsNotConfiguredMessage = String.Format(UiResources.OfflineCheckChangePassword_CredentialsNotConfigured_Format, UiResources.OfflineCheckCredentials_Button);
            if (String.IsNullOrWhiteSpace(fiscalAccountName))
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, credentialsNotConfiguredMessage);

                return;
            }

            var currentPassword = authStore.LoadPassword(fiscalAccountName);
            if (String.IsNullOrWhiteSpace(currentPassword))
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, credentialsNotConfiguredMessage);

                return;
            }

            bool retry;
            // Asks again until the typed password equals the stored one. Only a cancel leaves the
            // loop without a match.
            do
            {
                var current = viewManager.ShowKeyboard(UiResources.OfflineCheckChangePassword_CurrentPassword, "")?.Trim();

                if (current == null)
                {
                    viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, UiResources.OfflineCheckChangePassword_Canceled);

                    return;
                }

                if (string.IsNullOrWhiteSpace(current))
                {
                    retry = true;
                    var emptyPasswordMessage = UiResources.OfflineCheckValidator_PasswordFailedBase + Environment.NewLine + UiResources.OfflineCheckValidator_PasswordIsEmpty;
                    viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, emptyPasswordMessage);
                }
                else if (current != currentPassword)
                {
                    retry = true;
                    var warningMessage = string.Format(
                        UiResources.OfflineCheckChangePassword_CurrentWarning_Format,
                        UiResources.OfflineCheckCredentials_Button);
                    viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, warningMessage);
                }
                else
                {
                    retry = false;
                }
            } while (retry);

            string newPassword;
            do
            {
                newPassword = viewManager.ShowKeyboard(UiResources.OfflineCheckChangePassword_NewPassword, "")?.Trim();
            } while (newPassword != null && !OfflineCheckUiValidator.ValidatePassword(viewManager, UiResources.OfflineCheckChangePassword_Header, newPassword));

            if (newPassword == null)
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, UiResources.OfflineCheckChangePassword_Canceled);

                return;
            }

            // The service is authorised with the GIS MT credentials, not the stored ones. The
            // store is written only after the service accepts the change, so a failed change keeps
            // the old stored password.
            var result = service.ChangePasswordAsync(newPassword, login, password).GetAwaiter().GetResult();
            if (!result.OfflineCheckStatus.IsSuccess())
            {
                var issueMessage = result.OfflineCheckStatus.GetIssueMessage();
                var resultMessage = UiResources.OfflineCheckChangePassword_Failed + Environment.NewLine + issueMessage;
                viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, resultMessage);

                return;
            }

            if (!TrySaveAndCheckCredentials(authStore, fiscalAccountName, newPassword))
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckChangePassword_Header,
                    UiResources.OfflineCheckCredentials_Failed);
            }

            viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, UiResources.OfflineCheckChangePassword_Success);
        }

        public static void OfflineCheckStatus(IViewManager viewManager)
        {
            var service = ServiceProvider.GetService<IOfflineCheckService>();

            GisMtDataHelper.TryGetDefaultGisMtData(out var login, out var password);
            var result = service.StatusAsync(login, password).GetAwaiter().GetResult();
            if (!result.OfflineCheckStatus.IsSuccess())
            {
                var issueMessage = result.OfflineCheckStatus.GetIssueMessage();
                var message = UiResources.OfflineCheckStatus_Failed + Environment.NewLine + issueMessage;
                viewManager.ShowClosePopup(UiResources.OfflineCheckStatus_Header, message);

                return;
            }

            var resultMessageBuilder = new StringBuilder();
            resultMessageBuilder.AppendFormatLine(UiResources.OfflineCheckStatus_Inst_Format, result.Inst);
            resultMessageBuilder.AppendFormatLine(UiResources.OfflineCheckStatus_Version_Format, result.Version);
            // Unknown status codes are shown as received.
            var systemStatus = result.Status switch
            {
                "not_configured" => UiResources.OfflineCheckStatus_SystemStatus_NotConfigured,
                "initialization" => UiResources.OfflineCheckStatus_SystemStatus_Initialization,
                "sync_error" => UiResources.OfflineCheckStatus_SystemStatus_SyncError,
                "ready" => UiResources.OfflineCheckStatus_SystemStatus_Ready,
                _ => result.Status
            };
            resultMessageBuilder.AppendFormatLine(UiResources.OfflineCheckStatus_SystemStatus_Format, systemStatus);
            var operationMode = result.OperationMode switch
            {
                "active" => UiResources.OfflineCheckStatus_OperationMode_Active,
                "service" => UiResources.OfflineCheckStatus_OperationMode_Service,
                _ => result.OperationMode
            };
            resultMessageBuilder.AppendFormatLine(UiResources.OfflineCheckStatus_OperationMode_Format, operationMode);
            var requiresDownload = result.RequiresDownload
                ? UiResources.OfflineCheckStatus_RequiresDownload_True
                : UiResources.OfflineCheckStatus_RequiresDownload_False;
            resultMessageBuilder.AppendFormatLine(UiResources.OfflineCheckStatus_RequiresDownload_Format, requiresDownload);
            // Without LastSync the date line is left empty, and the raw line below shows nothing.
            string lastSync = string.Empty;
            if (result.LastSync.HasValue)
            {
                // LastSync counts milliseconds from 1970-01-01. For example, 86400000 gives
                // 1970-01-02 00:00:00.
                DateTime dateTime = new DateTime(1970, 1, 1);
                dateTime = dateTime.AddMilliseconds(result.LastSync.Value);
                lastSync = dateTime.ToString(CultureInfo.CurrentCulture);
            }

            resultMessageBuilder.AppendFormatLine(UiResources.OfflineCheckStatus_LastSync_Format, lastSync);
            resultMessageBuilder.AppendFormatLine(UiResources.OfflineCheckStatus_LastSyncMs_Format, result.LastSync);
            resultMessageBuilder.AppendFormat(UiResources.OfflineCheckStatus_Name_Format, result.Name);           

            viewManager.ShowKeyboard(UiResources.OfflineCheckStatus_Header, resultMessageBuilder.ToString());
        }

        /// <summary>
        /// Shows nothing when the checker answers successfully. Otherwise it queues a notification
        /// for the cashier with the issue text.
        /// </summary>
        public static void ValidateOfflineCheckSettings()
        {
            var operationService = ServiceProvider.GetService<IOperationService>();
            var service = ServiceProvider.GetService<IOfflineCheckService>();

            GisMtDataHelper.TryGetDefaultGisMtData(out var login, out var password);
            var result = service.StatusAsync(login, password).GetAwaiter().GetResult();
            if (result.OfflineCheckStatus.IsSuccess())
            {
                return;
            }

            var issueMessage = result.OfflineCheckStatus.GetIssueMessage();
            var message = UiResources.OfflineCheckValidation_NotWorking + Environment.NewLine + issueMessage;
            operationService.AddErrorMessage(message, UiResources.NotificationPluginName);
        }
    }
}
