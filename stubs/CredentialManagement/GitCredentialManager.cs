// Stand-in for GitCredentialManager's credential store API: the members the plug-in calls, kept
// in a file under the user's profile (see FileCredentialStore).
using System.Collections.Generic;
using CredentialManagement;

namespace GitCredentialManager
{
    public interface ICredential
    {
        string Account { get; }
        string Password { get; }
    }

    public interface ICredentialStore
    {
        IList<string> GetAccounts(string service);
        ICredential Get(string service, string account);
        void AddOrUpdate(string service, string account, string secret);
        bool Remove(string service, string account);
    }

    public static class CredentialManager
    {
        public static ICredentialStore Create(string credentialNamespace = null)
        {
            return new FileStore(credentialNamespace ?? "default");
        }

        private class FileStore : ICredentialStore
        {
            private readonly string storeNamespace;

            public FileStore(string storeNamespace)
            {
                this.storeNamespace = storeNamespace;
            }

            public IList<string> GetAccounts(string service) => FileCredentialStore.GetAccounts(storeNamespace, service);

            public ICredential Get(string service, string account)
            {
                var secret = FileCredentialStore.Get(storeNamespace, service, account);
                // With a null account, any entry for the service still matches, but the returned
                // credential's Account stays null; GitCredentialManager's stores report the
                // matched entry's account.
                return secret == null ? null : new StoredCredential(account, secret);
            }

            public void AddOrUpdate(string service, string account, string secret) =>
                FileCredentialStore.AddOrUpdate(storeNamespace, service, account, secret, false);

            public bool Remove(string service, string account) => FileCredentialStore.Remove(storeNamespace, service, account);
        }

        private class StoredCredential : ICredential
        {
            public StoredCredential(string account, string password)
            {
                Account = account;
                Password = password;
            }

            public string Account { get; }
            public string Password { get; }
        }
    }
}
