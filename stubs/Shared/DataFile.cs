// Part of the stand-ins, not of any library: one JSON object kept in a file of the folder named by
// the environment variable MELVAVEL_DATA (the current folder when unset). The Plugin.Settings and
// Xamarin.Essentials stand-ins both compile it in, each for a file of its own.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

internal static class DataFile
{
    static string PathOf(string fileName)
    {
        string folder = Environment.GetEnvironmentVariable("MELVAVEL_DATA");
        if (string.IsNullOrEmpty(folder))
            folder = Directory.GetCurrentDirectory();
        return Path.Combine(folder, fileName);
    }

    public static JsonObject Load(string fileName)
    {
        string path = PathOf(fileName);
        if (!File.Exists(path))
            return new JsonObject();
        return JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject();
    }

    public static void Save(string fileName, JsonObject all)
    {
        string path = PathOf(fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        string temp = path + "." + Environment.ProcessId + ".tmp";
        File.WriteAllText(temp, all.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        File.Move(temp, path, true);
    }
}
