// Stand-in for the operating system credential stores (Windows Credential Manager through
// KdSoft.CredentialManagement, the Linux store through GitCredentialManager): neither is on this
// machine, so both APIs keep their entries in one file per namespace under the user's profile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CredentialManagement
{
    internal static class FileCredentialStore
    {
        private static readonly object Sync = new object();

        private static string GetPath(string storeNamespace)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CredentialStore");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, storeNamespace + ".store");
        }

        // One entry a line: service, account and secret, each Base64 so that no value can break the line format.
        private static List<string[]> Load(string storeNamespace)
        {
            var path = GetPath(storeNamespace);
            if (!File.Exists(path))
                return new List<string[]>();

            return File.ReadAllLines(path)
                .Where(line => line.Length > 0)
                .Select(line => line.Split('\t').Select(f => Encoding.UTF8.GetString(Convert.FromBase64String(f))).ToArray())
                .ToList();
        }

        private static void Save(string storeNamespace, List<string[]> entries)
        {
            var lines = entries.Select(e => string.Join("\t", e.Select(f => Convert.ToBase64String(Encoding.UTF8.GetBytes(f ?? string.Empty)))));
            File.WriteAllLines(GetPath(storeNamespace), lines);
        }

        public static IList<string> GetAccounts(string storeNamespace, string service)
        {
            lock (Sync)
                return Load(storeNamespace).Where(e => e[0] == service).Select(e => e[1]).ToList();
        }

        public static string Get(string storeNamespace, string service, string account)
        {
            lock (Sync)
                return Load(storeNamespace).FirstOrDefault(e => e[0] == service && (account == null || e[1] == account))?[2];
        }

        public static string GetFirstAccount(string storeNamespace, string service)
        {
            lock (Sync)
                return Load(storeNamespace).FirstOrDefault(e => e[0] == service)?[1];
        }

        public static void AddOrUpdate(string storeNamespace, string service, string account, string secret, bool onePerService)
        {
            lock (Sync)
            {
                var entries = Load(storeNamespace);
                entries.RemoveAll(e => e[0] == service && (onePerService || e[1] == account));
                entries.Add(new[] { service, account, secret });
                Save(storeNamespace, entries);
            }
        }

        public static bool Remove(string storeNamespace, string service, string account)
        {
            lock (Sync)
            {
                var entries = Load(storeNamespace);
                var removed = entries.RemoveAll(e => e[0] == service && (account == null || e[1] == account)) > 0;
                Save(storeNamespace, entries);
                return removed;
            }
        }
    }
}
