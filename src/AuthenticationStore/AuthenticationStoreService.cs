/*
 * Keeps one plugin login and its password in the operating system's credential store. On Windows
 * it uses the KdSoft credential wrapper. On Linux it uses the GitCredentialManager store under the
 * StoreNamespace namespace. Any other OS throws PlatformNotSupportedException. No state is kept
 * between calls: each method builds a new credential object or manager and discards it. On Windows
 * the entry is keyed only by the AccountName target, so at most one login is stored there, while
 * on Linux AccountName is the service and each login is a separate account under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using GitCredentialManager;
using KdSoft.CredentialManagement;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore
{
    public partial class AuthenticationStoreService : IAuthenticationStoreService
    {
        /// <summary>
        /// Used only on Linux, as the namespace passed to CredentialManager.Create, so entries stay
        /// apart from other namespaces in the same store.
        /// </summary>
        public const string StoreNamespace = "Brarovo";
        /// <summary>
        /// Serves as the Windows credential target and as the Linux service name, so every method
        /// reads and writes under this one key.
        /// </summary>
        public const string AccountName = "OnlineMarkingVerificationPlugin";

        /// <summary>
        /// On Windows the list holds zero or one login, depending on whether the single target
        /// exists; on Linux it holds every account stored under the AccountName service.
        /// </summary>
        public List<string> LoadLoginList()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var logins = new List<string>();
                var credential = new Credential
                {
                    Target = AccountName,
                    Type = CredentialType.Generic,
                };

                // Read returns false when no generic credential with this target exists, and the
                // list is then returned empty.
                var areCredentialsLoaded = credential.Read();
                if (areCredentialsLoaded)
                    logins.Add(credential.Username);

                return logins;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = CredentialManager.Create(StoreNamespace);

                return credentialManager.GetAccounts(AccountName).ToList();
            }

            throw new PlatformNotSupportedException($"OS '{RuntimeInformation.OSDescription} ({Environment.OSVersion})' is not supported!");
        }

        /// <summary>
        /// On Windows the login argument is not used: the one credential under the target is read,
        /// and null comes back when it is absent. On Linux the lookup is by service and login.
        /// </summary>
        public string LoadPassword(string login)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var credential = new Credential
                {
                    Target = AccountName,
                    Type = CredentialType.Generic,
                };

                if (!credential.Read())
                    return null;

                return credential.Password;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = CredentialManager.Create(StoreNamespace);
                var credential = credentialManager.Get(AccountName, login);

                // The null-conditional turns a missing Linux entry into a null password rather
                // than an exception.
                return credential?.Password;
            }

            throw new PlatformNotSupportedException($"OS '{RuntimeInformation.OSDescription} ({Environment.OSVersion})' is not supported!");
        }

        /// <summary>
        /// On Windows a write to the same target replaces the stored pair, so saving a second login
        /// drops the first. LocalComputer persistence keeps the entry across logon sessions on this
        /// machine. On Linux AddOrUpdate overwrites the password of an existing login.
        /// </summary>
        public void SaveCredentials(string login, string password)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var credential = new Credential(
                        target: AccountName,
                        username: login,
                        password: password,
                        type: CredentialType.Generic)
                {
                    PersistenceType = PersistenceType.LocalComputer,
                };
                credential.Write();
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = CredentialManager.Create(StoreNamespace);
                credentialManager.AddOrUpdate(AccountName, login, password);
                return;
            }

            throw new PlatformNotSupportedException($"OS '{RuntimeInformation.OSDescription} ({Environment.OSVersion})' is not supported!");
        }

        /// <summary>
        /// Removes the stored entry for the login, so a later LoadPassword returns null.
        /// </summary>
        public void ResetPassword(string login)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var credential = new Credential
                {
                    Target = AccountName,
                    Type = CredentialType.Generic,
                    Username = login,
                };
                credential.Delete();
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = CredentialManager.Create(StoreNamespace);
                credentialManager.Remove(AccountName, login);
                return;
            }

            throw new PlatformNotSupportedException($"OS '{RuntimeInformation.OSDescription} ({Environment.OSVersion})' is not supported!");
        }
    }
}
