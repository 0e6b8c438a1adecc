// Stand-in for Easy Save 3 (ES3): each save file is a JSON object of key -> value under
// Application.persistentDataPath (a relative path lies under it), read and rewritten on every call;
// the default file is SaveFile.es3, apart from named files such as SaveData2.es3.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    const string DefaultFile = "SaveFile.es3";

    public static void Save<T>(string key, T value)
    {
        Save(key, value, new ES3Settings(DefaultFile));
    }

    public static void Save<T>(string key, T value, string filePath)
    {
        Save(key, value, new ES3Settings(filePath));
    }

    public static void Save<T>(string key, T value, ES3Settings settings)
    {
        string path = settings.FullPath;
        JsonObject store = Read(path) ?? new JsonObject();
        store[key] = JsonSerializer.SerializeToNode(value);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, store.ToJsonString());
    }

    // Without a default a missing file or key throws, as ES3 does.
    public static T Load<T>(string key)
    {
        string path = new ES3Settings(DefaultFile).FullPath;
        JsonObject store = Read(path);
        if (store == null) throw new FileNotFoundException("File \"" + path + "\" could not be found.", path);
        if (!store.TryGetPropertyValue(key, out JsonNode node)) throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + path + "\".");
        return node.Deserialize<T>();
    }

    public static T Load<T>(string key, T defaultValue)
    {
        return Load(key, defaultValue, new ES3Settings(DefaultFile));
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        return Load(key, defaultValue, new ES3Settings(filePath));
    }

    public static T Load<T>(string key, T defaultValue, ES3Settings settings)
    {
        JsonObject store = Read(settings.FullPath);
        return store != null && store.TryGetPropertyValue(key, out JsonNode node) ? node.Deserialize<T>() : defaultValue;
    }

    // Non-generic twin of Load<T>(key, T, ES3Settings): lets the inferred call ES3.Load(key, "text", settings)
    // bind here instead of being ambiguous with Load<T>(key, string filePath, T).
    public static string Load(string key, string defaultValue, ES3Settings settings)
    {
        return Load<string>(key, defaultValue, settings);
    }

    static JsonObject Read(string path)
    {
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : null;
    }
}

public class ES3Settings
{
    internal readonly string path;

    public ES3Settings(string path)
    {
        this.path = path;
    }

    // A relative path lies under persistentDataPath, read at the time of use.
    internal string FullPath
    {
        get { return Path.Combine(Application.persistentDataPath, path); }
    }
}
