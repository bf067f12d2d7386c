/*
 * Drives the operator dialogs for the offline marking check of one cash register at a time.
 * ShowOfflineCheckMenu picks a register and dispatches to one of five actions: credentials, init,
 * password change, status and connection settings. The init, password and status actions get the
 * register's token, number and id from GisMtDataHelper and call IOfflineCheckService
 * synchronously. Credentials live in IAuthenticationStoreService, keyed by the register id as a
 * string. ValidateOfflineCheckSettings runs the same status query for every configured connection
 * without any dialog and reports failures as error messages instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.View;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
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
        /// Reads the value as milliseconds since 1970-01-01 00:00 and formats it in the current
        /// culture; for example 86400000 becomes 2 January 1970 00:00:00. The DateTime has
        /// unspecified kind, so no time zone conversion is applied. Values outside the DateTime
        /// range make AddMilliseconds throw ArgumentOutOfRangeException.
        /// </summary>
        private static string ToDateString(this long timeValue)
        {
            var time = new DateTime(1970, 1, 1);
            time = time.AddMilliseconds(timeValue);
            return time.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A missing value gives an empty string, so status lines for absent timestamps stay blank
        /// instead of showing the epoch date.
        /// </summary>
        private static string ToDateString(this long? timeValue)
        {
            if (!timeValue.HasValue)
            {
                return string.Empty;
            }

            return timeValue.Value.ToDateString();
        }

        /// <summary>
        /// Writes the credentials and then reads the password back, so success means the store
        /// actually returns what was entered, not just that the save call returned. On a read-back
        /// mismatch the stored password for that login is reset and false is returned. Any
        /// exception is logged and also turns into false, so callers only need to check the result.
        /// </summary>
        private static bool TrySaveAndCheckCredentials(
            IAuthenticationStoreService passwordStore,
            string login,
            string password,
            Guid cashRegisterId
            )
        {
            var logger = ServiceProvider.GetService<ILog>();
            string cashRegisterIdString = cashRegisterId.ToString();
            try
            {
                passwordStore.SaveCredentials(cashRegisterIdString, login, password);
                string savedPassword = passwordStore.LoadPassword(cashRegisterIdString, login);

                // Plain string comparison; a null read-back also counts as a mismatch.
                if (savedPassword != password)
                {
                    logger.Error("Password in authentication store is different from entered password.");
                    passwordStore.ResetPassword(cashRegisterIdString, login);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                logger.Error($"Error occured while configure offline check credentials", e);
                return false;
            }
        }

        /// <summary>
        /// Asks for a register first and returns at once if none is chosen, so every action
        /// receives a non-null register. The chosen action then runs with the same view manager.
        /// </summary>
        public static void ShowOfflineCheckMenu(
            IViewManager viewManager
            )
        {

            var cashRegister = PluginMenuHelper.SelectCashRegister(viewManager);
            if (cashRegister == null)
                return;

            // Each entry pairs a button caption with the action to run. The order here is the
            // order shown, and the first entry is preselected.
            var items =
                new List<(string, Action<IViewManager, ICashRegisterInfo>)>
                {
                    (
                        UiResources.OfflineCheckCredentials_Button,
                        SetupOfflineCheckCredentials
                    ),
                    (
                        UiResources.OfflineCheckInit_Button,
                        OfflineCheckInit
                    ),
                    (
                        UiResources.OfflineCheckChangePassword_Button,
                        OfflineCheckChangePassword
                    ),
                    (
                        UiResources.OfflineCheckStatus_Button,
                        OfflineCheckStatus
                    ),
                    (
                        UiResources.OfflineCheckConnectionSettings_Button,
                        OfflineCheckConnectionSettings
                    )
                };

            // The caption selector shows Item1 as the button text; only the action part (Item2) of
            // the chosen pair is kept.
            var operation = viewManager.ShowChooserPopup(
                OfflineCheckResources.OfflineCheck,
                items,
                i => i.Item1,
                items.First(),
                ButtonWidth.OneSixth
            ).Item2;

            // A null action in the returned pair is skipped rather than invoked.
            operation?.Invoke(viewManager, cashRegister);
        }

        /// <summary>
        /// Collects a login and a password, stores them for the register and reports the outcome in
        /// a close popup. Cancelling either prompt ends the flow without touching the store.
        /// </summary>
        public static void SetupOfflineCheckCredentials(
            IViewManager viewManager,
            ICashRegisterInfo cashRegister
            )
        {
            var passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();

            var cashRegisterId = cashRegister.Id;

            // Only the first stored login is offered as the default; with no stored login the
            // prompt starts empty.
            string currentLogin = passwordStore.LoadLoginList(cashRegisterId.ToString()).FirstOrDefault() ?? string.Empty;

            string login = null;
            // Repeats until the validator accepts the trimmed login or the keyboard returns null.
            // After a rejected entry the prompt is prefilled with that entry instead of the stored
            // login.
            do
            {
                login = viewManager.ShowKeyboard(
                    UiResources.OfflineCheckLogin,
                    login ?? currentLogin,
                    true
                    )?.Trim();
            } while (login != null && !OfflineCheckUiValidator.ValidateLogin(
                        viewManager,
                        UiResources.OfflineCheckCredentials_Header,
                        login
                        ));
            if (login == null)
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckCredentials_Header,
                    UiResources.OfflineCheckCredentials_Canceled
                    );
                return;
            }

            string password;
            // Only an empty result after trimming repeats the prompt; null means cancel and any
            // other text is accepted without further validation.
            do
            {
                password = viewManager.ShowKeyboard(
                    UiResources.OfflineCheckPassword,
                    "",
                    true
                    )?.Trim();
            } while (password == "");
            if (password == null)
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckCredentials_Header,
                    UiResources.OfflineCheckCredentials_Canceled
                    );
                return;
            }

            // The store is written only after both prompts have produced values, so a cancel never
            // leaves a half-saved pair.
            if (!TrySaveAndCheckCredentials(
                passwordStore,
                login,
                password,
                cashRegisterId
                ))
            {
                viewManager.ShowClosePopup(
                        UiResources.OfflineCheckCredentials_Header,
                        UiResources.OfflineCheckCredentials_Failed
                        );
                return;
            }

            string message = string.Format(
                            UiResources.OfflineCheckCredentials_Success_Format,
                            login,
                            password
                        );

            viewManager.ShowClosePopup(
                UiResources.OfflineCheckCredentials_Header,
                message
                );
        }

        /// <summary>
        /// Starts the offline check service for the register and shows either success or the
        /// failure text followed by the service's issue message.
        /// </summary>
        public static void OfflineCheckInit(
            IViewManager viewManager,
            ICashRegisterInfo cashRegister
            )
        {
            var service = ServiceProvider.GetService<IOfflineCheckService>();
            var logger = ServiceProvider.GetService<ILog>();

            // The bool result of this call is not used here; the out values are passed on to
            // InitAsync as they are.
            GisMtDataHelper.TryGetGisMtData(cashRegister,
                out var gisMtToken,
                out var cashRegisterNumber,
                out var cashRegisterId);

            // GetAwaiter().GetResult() blocks the UI thread until the call finishes. An exception
            // from the task is rethrown directly rather than wrapped in an AggregateException.
            OfflineCheckInitResultModel statusResult = service.InitAsync(
                gisMtToken,
                cashRegisterNumber,
                cashRegisterId
                ).GetAwaiter().GetResult();

            if (!statusResult.OfflineCheckStatus.IsSuccess())
            {
                string issueMessage = statusResult.OfflineCheckStatus.GetIssueMessage();
                // The issue message goes on its own line under the generic failure text.
                string message = UiResources.OfflineCheckInit_Failed
                    + Environment.NewLine
                    + issueMessage;
                viewManager.ShowClosePopup(UiResources.OfflineCheckInit_Header,
                    message);
                return;
            }

            logger.Info("Offline check service started. ");
            viewManager.ShowClosePopup(
                UiResources.OfflineCheckInit_Header,
                UiResources.OfflineCheckInit_Success
                );
        }

        /// <summary>
        /// Changes the password in three steps: it checks that credentials exist, confirms the
        /// current password, then takes a validated new one. The service is called next, and only
        /// after it reports success is the new password written to the local store under the same
        /// login.
        /// </summary>
        public static void OfflineCheckChangePassword(
            IViewManager viewManager,
            ICashRegisterInfo cashRegister
            )
        {
            var service = ServiceProvider.GetService<IOfflineCheckService>();
            var passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();

            GisMtDataHelper.TryGetGisMtData(
                cashRegister,
                out var gisMtToken,
                out var cashRegisterNumber,
                out var cashRegisterId);

            string currentLogin = passwordStore.LoadLoginList(cashRegisterId.ToString()).FirstOrDefault();

            // One notice covers both a missing login and a missing password. It is formatted with
            // the credentials button caption so it can point to that menu entry.
            string notificationBase = string.Format(
                UiResources.OfflineCheckChangePassword_CredentialsNotConfigured_Format,
                UiResources.OfflineCheckCredentials_Button);
            if (string.IsNullOrWhiteSpace(currentLogin))
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, notificationBase);
                return;
            }

            string currentPassword = passwordStore.LoadPassword(cashRegisterId.ToString(), currentLogin);
            if (string.IsNullOrWhiteSpace(currentPassword))
            {
                viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, notificationBase);
                return;
            }

            bool mismatch;
            // Loops until the entered text equals the stored password. An empty entry and a wrong
            // entry each show their own popup and prompt again, and only a null result (cancel)
            // leaves the method.
            do
            {
                string enteredCurrentPassword = viewManager.ShowKeyboard(
                    UiResources.OfflineCheckChangePassword_CurrentPassword,
                    "",
                    true)?.Trim();
                if (enteredCurrentPassword == null)
                {
                    viewManager.ShowClosePopup(UiResources.OfflineCheckChangePassword_Header, UiResources.OfflineCheckChangePassword_Canceled);
                    return;
                }
                if (string.IsNullOrWhiteSpace(enteredCurrentPassword))
                {
                    mismatch = true;
                    string emptyPasswordMessage = UiResources.OfflineCheckValidator_PasswordFailedBase + Environment.NewLine +
                        UiResources.OfflineCheckValidator_PasswordIsEmpty;
                    viewManager.ShowClosePopup(
                        UiResources.OfflineCheckChangePassword_Header,
                        emptyPasswordMessage);
                    continue;
                }
                // The comparison is exact and case-sensitive; the entry has already been trimmed,
                // but the stored value has not.
                if (enteredCurrentPassword != currentPassword)
                {
                    mismatch = true;
                    string mismatchMessage = string.Format(
                        UiResources.OfflineCheckChangePassword_CurrentWarning_Format,
                        UiResources.OfflineCheckCredentials_Button);
                    viewManager.ShowClosePopup(
                        UiResources.OfflineCheckChangePassword_Header,
                        mismatchMessage);
                    continue;
                }
                mismatch = false;
            } while (mismatch);

            string newPassword;
            // Same pattern as the login prompt: repeat until ValidatePassword accepts the trimmed
            // text, with null ending the loop as a cancel.
            do
            {
                newPassword = viewManager.ShowKeyboard(
                    UiResources.OfflineCheckChangePassword_NewPassword,
                    "",
                    true
                    )?.Trim();
            } while (newPassword != null && !OfflineCheckUiValidator.ValidatePassword(
                     viewManager,
                     UiResources.OfflineCheckChangePassword_Header,
                     newPassword
                     ));
            if (newPassword == null)
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckChangePassword_Header,
                    UiResources.OfflineCheckChangePassword_Canceled
                    );
                return;
            }

            // The new password is sent along with the register's token, number and id. If this
            // fails, the stored credentials stay as they were.
            OfflineCheckChangePasswordResultModel statusResult = service.ChangePasswordAsync(
                newPassword,
                gisMtToken,
                cashRegisterNumber,
                cashRegisterId
                ).GetAwaiter().GetResult();

            if (!statusResult.OfflineCheckStatus.IsSuccess())
            {
                string issueMessage = statusResult.OfflineCheckStatus.GetIssueMessage();
                string message = UiResources.OfflineCheckChangePassword_Failed
                    + Environment.NewLine
                    + issueMessage;
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckChangePassword_Header,
                    message
                    );
                return;
            }

            // The saved login is reused, so only the password changes in the store. If the
            // read-back check fails at this point, the service has already accepted the new
            // password.
            if (!TrySaveAndCheckCredentials(
                passwordStore,
                currentLogin,
                newPassword,
                cashRegisterId
                ))
            {
                viewManager.ShowClosePopup(
                        UiResources.OfflineCheckChangePassword_Header,
                        UiResources.OfflineCheckCredentials_Failed
                        );
                return;
            }

            viewManager.ShowClosePopup(
                UiResources.OfflineCheckChangePassword_Header,
                UiResources.OfflineCheckChangePassword_Success
                );
        }

        /// <summary>
        /// Queries the service status and shows it as multi-line text. Known status and mode codes
        /// are replaced by localized wording, and unknown codes are shown raw.
        /// </summary>
        public static void OfflineCheckStatus(
            IViewManager viewManager,
            ICashRegisterInfo cashRegister
            )
        {
            var service = ServiceProvider.GetService<IOfflineCheckService>();

            GisMtDataHelper.TryGetGisMtData(
                    cashRegister,
                    out var gisMtToken,
                    out var cashRegisterNumber,
                    out var cashRegisterId);

            OfflineCheckStatusResultModel result = service.StatusAsync(
                gisMtToken,
                cashRegisterNumber,
                cashRegisterId
                ).GetAwaiter().GetResult();

            if (!result.OfflineCheckStatus.IsSuccess())
            {
                string issueMessage = result.OfflineCheckStatus.GetIssueMessage();
                string message = UiResources.OfflineCheckStatus_Failed + Environment.NewLine + issueMessage;

                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckStatus_Header,
                    message
                    );
                return;
            }

            // Each AppendFormatLine adds one formatted line. The last field uses AppendFormat, so
            // the text does not end with a trailing newline.
            StringBuilder builder = new StringBuilder();

            builder.AppendFormatLine(UiResources.OfflineCheckStatus_Inst_Format, result.Inst);
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_Version_Format, result.Version);
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_DbVersion_Format, result.DbVersion);
            string statusStr;
            // Matching against the constant codes; any other value, including null, falls to
            // default and is shown unchanged.
            switch (result.Status)
            {
                case OfflineCheckStatusConsts.SystemStatus.NotConfigured:
                    statusStr = UiResources.OfflineCheckStatus_SystemStatus_NotConfigured;
                    break;
                case OfflineCheckStatusConsts.SystemStatus.Initialization:
                    statusStr = UiResources.OfflineCheckStatus_SystemStatus_Initialization;
                    break;
                case OfflineCheckStatusConsts.SystemStatus.SyncError:
                    statusStr = UiResources.OfflineCheckStatus_SystemStatus_SyncError;
                    break;
                case OfflineCheckStatusConsts.SystemStatus.Ready:
                    statusStr = UiResources.OfflineCheckStatus_SystemStatus_Ready;
                    break;
                default:
                    statusStr = result.Status;
                    break;
            }
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_SystemStatus_Format, statusStr);
            // The statusStr variable is reused for the operation mode, then for the download flag;
            // each one is appended before being overwritten.
            switch (result.OperationMode)
            {
                case OfflineCheckStatusConsts.OperationMode.ActiveMode:
                    statusStr = UiResources.OfflineCheckStatus_OperationMode_Active;
                    break;
                case OfflineCheckStatusConsts.OperationMode.ServiceMode:
                    statusStr = UiResources.OfflineCheckStatus_OperationMode_Service;
                    break;
                default:
                    statusStr = result.OperationMode;
                    break;
            }
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_OperationMode_Format, statusStr);
            // RequiresDownload is compared with true, so both false and null give the False
            // wording.
            if (result.RequiresDownload == true)
            {
                statusStr = UiResources.OfflineCheckStatus_RequiresDownload_True;
            }
            else
            {
                statusStr = UiResources.OfflineCheckStatus_RequiresDownload_False;
            }
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_RequiresDownload_Format, statusStr);
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_ServiceUrl_Format, result.ServiceUrl);
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_Inn_Format, result.Inn);
            // Each timestamp is shown twice: once formatted through ToDateString (blank when
            // absent) and once as the raw millisecond value on the next line.
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_LastSync_Format, result.LastSync.ToDateString());
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_LastSyncMs_Format, result.LastSync);
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_LastUpdate_Format, result.LastUpdate.ToDateString());
            builder.AppendFormatLine(UiResources.OfflineCheckStatus_LastUpdateMs_Format, result.LastUpdate);
            // The extra-info line appears only when the service returns non-empty text.
            if (!string.IsNullOrEmpty(result.ExtraInfo))
            {
                builder.AppendFormatLine(UiResources.OfflineCheckStatus_ExtraInfo_Format, result.ExtraInfo);
            }
            builder.AppendFormat(UiResources.OfflineCheckStatus_Name_Format, result.Name);

            // The finished text is shown in a keyboard dialog and whatever it returns is ignored.
            viewManager.ShowKeyboard(UiResources.OfflineCheckStatus_Header, builder.ToString(), true);
        }

        /// <summary>
        /// Checks every configured offline check connection without any dialog. For each broken one
        /// it posts an error message made of a common heading plus the reason; a connection whose
        /// status call succeeds adds nothing.
        /// </summary>
        public static void ValidateOfflineCheckSettings()
        {
            var config = ServiceProvider.GetService<IConfigService>();
            var operations = ServiceProvider.GetService<IOperationService>();
            var service = ServiceProvider.GetService<IOfflineCheckService>();

            // Each dictionary key is a cash register id, and each iteration starts its own message
            // builder so reasons never mix between registers.
            foreach (var connectionSetting in config.OfflineCheckServiceConfig.ConnectionSettings)
            {
                var builder = new StringBuilder();
                builder.AppendLine(UiResources.OfflineCheckValidation_NotWorking);

                // A setting whose id matches no known register is reported and skipped before any
                // service call.
                ICashRegisterInfo cashRegister = operations.TryGetCashRegisterInfoById(connectionSetting.Key);
                if (cashRegister == null)
                {
                    builder.Append(UiResources.TokenValidation_CashRegisterNotFound);
                    operations.AddErrorMessage(builder.ToString(), UiResources.NotificationPluginName);
                    continue;
                }

                // Unlike the interactive actions, this path checks the helper's result and skips
                // registers whose token data cannot be read.
                if (!GisMtDataHelper.TryGetGisMtData(cashRegister, out var gisMtToken, out var cashRegisterNumber, out var cashRegisterId))
                {
                    builder.Append(UiResources.TokenValidation_InvalidSettings);
                    operations.AddErrorMessage(builder.ToString(), UiResources.NotificationPluginName);
                    continue;
                }

                // Blocking call, one register at a time, so total time grows with the number of
                // configured connections.
                OfflineCheckStatusResultModel statusResult = service.StatusAsync(
                    gisMtToken,
                    cashRegisterNumber,
                    cashRegisterId
                    ).GetAwaiter().GetResult();

                if (!statusResult.OfflineCheckStatus.IsSuccess())
                {
                    builder.Append(statusResult.OfflineCheckStatus.GetIssueMessage());
                    operations.AddErrorMessage(builder.ToString(), UiResources.NotificationPluginName);
                }
            }
        }

        /// <summary>
        /// Edits host and port for the chosen register's connection and saves the whole config.
        /// Both prompts are prefilled with the current values.
        /// </summary>
        public static void OfflineCheckConnectionSettings(
            IViewManager viewManager,
            ICashRegisterInfo cashRegister
            )
        {
            var config = ServiceProvider.GetService<IConfigService>();
            var logger = ServiceProvider.GetService<ILog>();

            // This is the live settings object from the config service, so the assignments below
            // change it in memory before anything is saved.
            var currentSettings = config.OfflineCheckServiceConfig.ConnectionSettings;
            var newHost = viewManager.ShowKeyboard(
                    UiResources.OfflineCheckHost,
                    currentSettings[cashRegister.Id].Host,
                    true
                    )?.Trim();
            // Only a null result counts as cancel; a host that trims to empty text is accepted as
            // is.
            if (newHost == null)
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckCredentials_Header,
                    UiResources.OfflineCheckCredentials_Canceled
                    );
                return;
            }

            // The result is cast to NumberInputDialogResult, so any other result type, or a null
            // one, yields null and is treated as a cancel.
            var newPort = (viewManager.ShowInputDialog(
                UiResources.OfflineCheckPort,
                InputDialogTypes.Int,
                currentSettings[cashRegister.Id].Port
                ) as NumberInputDialogResult)?.Number;
            if (newPort == null)
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckCredentials_Header,
                    UiResources.OfflineCheckCredentials_Canceled
                    );
                return;
            }

            // Host and port are assigned together only after both prompts succeed, so a cancel
            // leaves both unchanged.
            currentSettings[cashRegister.Id].Host = newHost;
            currentSettings[cashRegister.Id].Port = newPort.Value;
            // If saving fails, the new values remain in the in-memory config; only the popup and a
            // log entry report the failure.
            if (!config.TrySave())
            {
                viewManager.ShowClosePopup(
                    UiResources.OfflineCheckCredentials_Header,
                    UiResources.ConfigurationFileSaveError
                    );
                logger.Error($"Error occured while saving offline check settings");
            }
        }
    }
}
