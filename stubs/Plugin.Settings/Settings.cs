// Stand-in for Xam.Plugins.Settings (Plugin.Settings): CrossSettings.Current, a key/value store of
// string and int values kept in settings.json in the folder named by the environment variable
// MELVAVEL_DATA (the current folder when unset). Every call reads the file afresh and every change
// is written through at once, so a new process sees what an earlier one stored.
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>fileName names a separate preferences file on a phone; this stand-in keeps one file.</summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        void Remove(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<ISettings> settings = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => settings.Value;
    }

    internal class FileSettings : ISettings
    {
        const string FileName = "settings.json";
        static readonly object gate = new object();

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
        {
            JsonNode node = Read(key);
            if (node == null)
                return defaultValue;
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }

        public int GetValueOrDefault(string key, int defaultValue, string fileName = null)
        {
            JsonNode node = Read(key);
            if (node == null)
                return defaultValue;
            if (node.GetValueKind() == JsonValueKind.Number && node.AsValue().TryGetValue(out int number))
                return number;
            if (node.GetValueKind() == JsonValueKind.String && int.TryParse(node.GetValue<string>(), out number))
                return number;
            return defaultValue;
        }

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            return Update(key, value == null ? null : JsonValue.Create(value));
        }

        public bool AddOrUpdateValue(string key, int value, string fileName = null)
        {
            return Update(key, JsonValue.Create(value));
        }

        public void Remove(string key, string fileName = null)
        {
            lock (gate)
            {
                JsonObject all = DataFile.Load(FileName);
                if (all.Remove(key))
                    DataFile.Save(FileName, all);
            }
        }

        static JsonNode Read(string key)
        {
            lock (gate)
            {
                return DataFile.Load(FileName)[key]?.DeepClone();
            }
        }

        /// <summary>Returns true when the stored value changed.</summary>
        static bool Update(string key, JsonNode value)
        {
            lock (gate)
            {
                JsonObject all = DataFile.Load(FileName);
                if (JsonNode.DeepEquals(all[key], value) && all.ContainsKey(key))
                    return false;
                all[key] = value;
                DataFile.Save(FileName, all);
                return true;
            }
        }
    }
}
