/*
 * Stores and reads login and password pairs per account name in the operating system's credential
 * store. On Windows it uses a generic Windows Credential Manager entry whose target is the account
 * name, and on Linux a GitCredentialManager store opened under StoreNamespace. On any other OS
 * every store method throws PlatformNotSupportedException. TryGetCredentials chains LoadLoginList
 * and then LoadPassword with the first login, and turns every failure into a logged false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using KdSoft.CredentialManagement;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

using Credential = KdSoft.CredentialManagement.Credential;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore
{
    public partial class AuthenticationStoreService : IAuthenticationStoreService
    {
        private readonly ILog Log;

        public AuthenticationStoreService()
        {
            // The logger is resolved once here, so every later error path depends on
            // ServiceProvider returning a usable ILog at construction time.
            Log = ServiceProvider.GetService<ILog>();
        }

        public bool TryGetCredentials(string accountName, out string login, out string password)
        {
            // Both outputs start as null. If only the password lookup fails, login still holds the
            // login that was found while password stays null.
            login = null;
            password = null;
            
            try
            {
                var loginList = LoadLoginList(accountName);

                // Only the first login is used. On Windows the list has at most one entry, while
                // on Linux the order of GetAccounts decides which account wins.
                login = loginList.FirstOrDefault();
                if (string.IsNullOrEmpty(login))
                {
                    Log.Error("Offline check service credentials error. Login is not found");
                    return false;
                }

                password = LoadPassword(accountName, login);
                // Only null counts as missing, so an empty stored password is returned as success.
                if (password == null)
                {
                    Log.Error("Offline check service credentials error. Password is not found. Login: " + login);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                // This catch also turns PlatformNotSupportedException and store access errors into
                // a plain false.
                Log.Error("Offline check service get credentials failed with exception", e);
                return false;
            }
        }

        public List<string> LoadLoginList(string accountName)
        {
            var usernameList = new List<string>();

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Read fills Username from the stored entry, so the list holds either nothing or
                // exactly that one username.
                var credential = new Credential { Target = accountName, Type = CredentialType.Generic };
                if (credential.Read())
                {
                    usernameList.Add(credential.Username);
                }

                return usernameList;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = GitCredentialManager.CredentialManager.Create(StoreNamespace);
                // Linux can return several logins stored for the same account name.
                return credentialManager.GetAccounts(accountName).ToList();
            }

            throw new PlatformNotSupportedException(
                string.Format("OS '{0} ({1})' is not supported!", RuntimeInformation.OSDescription, Environment.OSVersion));
        }

        public string LoadPassword(string accountName, string login)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // The login argument plays no part on Windows: this returns the password of
                // whatever entry is stored under the account name.
                var credential = new Credential {Target = accountName, Type = CredentialType.Generic};
                if (!credential.Read())
                {
                    return null;
                }

                return credential.Password;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = GitCredentialManager.CredentialManager.Create(StoreNamespace);

                var credential = credentialManager.Get(accountName, login);
                
                // A null result from Get becomes a null password, which TryGetCredentials logs as
                // "Password is not found".
                return credential?.Password;
            }

            throw new PlatformNotSupportedException(
                string.Format("OS '{0} ({1})' is not supported!", RuntimeInformation.OSDescription, Environment.OSVersion));
        }

        public void SaveCredentials(string accountName, string login, string password)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // LocalComputer persistence keeps the entry across logon sessions on this machine.
                var credential = new Credential(accountName, login, password, CredentialType.Generic)
                {
                    PersistenceType = PersistenceType.LocalComputer
                };

                credential.Write();
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = GitCredentialManager.CredentialManager.Create(StoreNamespace);

                // On Linux the entry is keyed by account name and login, so saving a second login
                // for the same account adds an entry rather than replacing the first.
                credentialManager.AddOrUpdate(accountName, login, password);
                return;
            }

            throw new PlatformNotSupportedException(
                string.Format("OS '{0} ({1})' is not supported!", RuntimeInformation.OSDescription, Environment.OSVersion));
        }

        public void ResetPassword(string accountName, string login)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var credential = new Credential
                {
                    Target = accountName,
                    Type = CredentialType.Generic,
                    Username = login
                };
                credential.Delete();
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var credentialManager = GitCredentialManager.CredentialManager.Create(StoreNamespace);

                // Only the entry for this exact account and login pair is removed.
                credentialManager.Remove(accountName, login);
                return;
            }

            throw new PlatformNotSupportedException(
                string.Format("OS '{0} ({1})' is not supported!", RuntimeInformation.OSDescription, Environment.OSVersion));
        }
    }
}
