// Stand-in for Xamarin.Essentials' SecureStorage (the served package throws off a phone): the phone
// keychain's place is taken by securestorage.json in the folder named by the environment variable
// MELVAVEL_DATA (the current folder when unset), read afresh and written through on every call.
using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        const string FileName = "securestorage.json";
        static readonly object gate = new object();

        /// <summary>The stored value, or null when the key is not stored.</summary>
        public static Task<string> GetAsync(string key)
        {
            lock (gate)
            {
                return Task.FromResult((string)DataFile.Load(FileName)[key]);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            lock (gate)
            {
                JsonObject all = DataFile.Load(FileName);
                all[key] = value;
                DataFile.Save(FileName, all);
            }
            return Task.CompletedTask;
        }

        /// <summary>True when the key was stored.</summary>
        public static bool Remove(string key)
        {
            lock (gate)
            {
                JsonObject all = DataFile.Load(FileName);
                if (!all.Remove(key))
                    return false;
                DataFile.Save(FileName, all);
                return true;
            }
        }
    }
}
