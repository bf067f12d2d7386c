/*
 * Contract for a per-account credential store: list logins, read one password, save a pair, delete
 * one.
 */
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore
{
    public partial interface IAuthenticationStoreService
    {
        /// <summary>
        /// Reports missing data or errors as false instead of throwing.
        /// </summary>
        bool TryGetCredentials(string accountName, out string login, out string password);

        List<string> LoadLoginList(string accountName);
        string LoadPassword(string accountName, string login);

        void SaveCredentials(string accountName, string login, string password);
        void ResetPassword(string accountName, string login);
    }
}
