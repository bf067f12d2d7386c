// Stand-in for KdSoft.CredentialManagement (the Windows Credential Manager wrapper): the members the
// plug-in calls, one generic credential per target, kept in a file under the user's profile.
using CredentialManagement;

namespace KdSoft.CredentialManagement
{
    public enum CredentialType
    {
        Generic = 1,
    }

    public enum PersistenceType
    {
        Session = 1,
        LocalComputer = 2,
    }

    public class Credential
    {
        private const string StoreNamespace = "WindowsCredentials";

        public Credential()
        {
        }

        public Credential(string target, string username, string password, CredentialType type)
        {
            Target = target;
            Username = username;
            Password = password;
            Type = type;
        }

        public string Target { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public CredentialType Type { get; set; }
        public PersistenceType PersistenceType { get; set; }

        public bool Read()
        {
            var username = FileCredentialStore.GetFirstAccount(StoreNamespace, Target);
            if (username == null)
                return false;

            Username = username;
            Password = FileCredentialStore.Get(StoreNamespace, Target, username);
            return true;
        }

        public bool Write()
        {
            // PersistenceType is ignored, so a Session credential stays in the file after logoff,
            // unlike Windows Credential Manager, which drops it when the logon session ends.
            FileCredentialStore.AddOrUpdate(StoreNamespace, Target, Username, Password, true);
            return true;
        }

        public bool Delete() => FileCredentialStore.Remove(StoreNamespace, Target, null);
    }
}
