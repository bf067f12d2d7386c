/*
 * Contract for storing a login with its password in a platform credential store: list logins, read
 * a password, save a pair, remove one.
 */
using System.Collections.Generic;
using GitCredentialManager;
using KdSoft.CredentialManagement;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore
{
    public partial interface IAuthenticationStoreService
    {
        List<string> LoadLoginList();
        string LoadPassword(string login);
        void SaveCredentials(string login, string password);
        void ResetPassword(string login);
    }
}
