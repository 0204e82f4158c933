// Stand-in for the Xamarin.Auth package: accounts saved per service in one file of the app's data
// folder (Android.Runtime.HostData.DataFolder), as the Android account store keeps them in a file of the app.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Xamarin.Auth
{
    /// <summary>
    /// Keeps accounts as plain JSON records, keyed by service and user name, in one file. Every
    /// call loads and rewrites the whole file under one shared lock. Xamarin.Auth's Android store
    /// instead keeps accounts in a password-protected KeyStore file.
    /// </summary>
    public class Account
    {
        public Account()
        {
            Properties = new Dictionary<string, string>();
        }

        public virtual string Username { get; set; }

        public virtual Dictionary<string, string> Properties { get; private set; }

        internal static Account From(Record record)
        {
            var account = new Account { Username = record.Username };
            foreach (var p in record.Properties)
                account.Properties[p.Key] = p.Value;
            return account;
        }
    }

    internal class Record
    {
        public string Service { get; set; }
        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }

    public abstract class AccountStore
    {
        public static AccountStore Create()
        {
            return new FileAccountStore();
        }

        public abstract IEnumerable<Account> FindAccountsForService(string serviceId);

        public abstract void Save(Account account, string serviceId);

        public abstract void Delete(Account account, string serviceId);
    }

    class FileAccountStore : AccountStore
    {
        static readonly object Gate = new object();

        static string StorePath => Path.Combine(global::Android.Runtime.HostData.DataFolder, "Xamarin.Auth.Accounts.json");

        static List<Record> Load()
        {
            if (!File.Exists(StorePath))
                return new List<Record>();
            return JsonSerializer.Deserialize<List<Record>>(File.ReadAllText(StorePath)) ?? new List<Record>();
        }

        static void Store(List<Record> records)
        {
            File.WriteAllText(StorePath, JsonSerializer.Serialize(records));
        }

        public override IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (Gate)
                return Load().Where(r => r.Service == serviceId).Select(Account.From).ToList();
        }

        /// <summary>An account of the same user name for the service is replaced.</summary>
        public override void Save(Account account, string serviceId)
        {
            lock (Gate)
            {
                var records = Load();
                records.RemoveAll(r => r.Service == serviceId && r.Username == account.Username);
                records.Add(new Record { Service = serviceId, Username = account.Username, Properties = new Dictionary<string, string>(account.Properties) });
                Store(records);
            }
        }

        public override void Delete(Account account, string serviceId)
        {
            lock (Gate)
            {
                var records = Load();
                records.RemoveAll(r => r.Service == serviceId && r.Username == account.Username);
                Store(records);
            }
        }
    }
}
