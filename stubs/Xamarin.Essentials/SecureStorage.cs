// Stand-in for Xamarin.Essentials' SecureStorage (the served package throws off a phone): the phone
// keychain's place is taken by securestorage.json in the folder named by the environment variable
// MELVAVEL_DATA (the current folder when unset), read afresh and written through on every call.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("MELVAVEL_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Directory.GetCurrentDirectory();
                return Path.Combine(folder, "securestorage.json");
            }
        }

        /// <summary>The stored value, or null when the key is not stored.</summary>
        public static Task<string> GetAsync(string key)
        {
            lock (gate)
            {
                return Task.FromResult((string)Load()[key]);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            lock (gate)
            {
                JsonObject all = Load();
                all[key] = value;
                Save(all);
            }
            return Task.CompletedTask;
        }

        /// <summary>True when the key was stored.</summary>
        public static bool Remove(string key)
        {
            lock (gate)
            {
                JsonObject all = Load();
                if (!all.Remove(key))
                    return false;
                Save(all);
                return true;
            }
        }

        static JsonObject Load()
        {
            string path = FilePath;
            if (!File.Exists(path))
                return new JsonObject();
            return JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject();
        }

        static void Save(JsonObject all)
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + "." + Environment.ProcessId + ".tmp";
            File.WriteAllText(temp, all.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
        }
    }
}
