// Stand-in for the save package's ES2 class: tagged values kept in one JSON file per name under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

// Identifiers are "file?tag=name" (or just "file"); a relative file lives under
// Application.persistentDataPath. The file is a JSON object with one member per tag.
// Loading throws FileNotFoundException for a missing file, KeyNotFoundException for a missing
// tag, InvalidCastException when the stored value doesn't fit the type asked for, and
// InvalidDataException for a file that isn't a save file.
public static class ES2
{
    // The member a tag-less identifier reads and writes.
    const string UntaggedKey = "";

    static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions
    {
        WriteIndented = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    // Saving a tag replaces only that tag; saving without a tag replaces the whole file.
    public static void Save<T>(T param, string identifier)
    {
        Write(identifier, ES2Serializer.ToNode(param, typeof(T)));
    }

    public static void Save<T>(List<T> param, string identifier)
    {
        Write(identifier, ES2Serializer.ToNode(param, typeof(List<T>)));
    }

    public static T Load<T>(string identifier)
    {
        string path;
        string tag;
        JsonNode node = ReadTag(identifier, out path, out tag);
        try
        {
            return (T)ES2Serializer.FromNode(node, typeof(T));
        }
        catch (Exception e) when (!(e is InvalidCastException))
        {
            throw new InvalidCastException("ES2: tag '" + tag + "' in " + path + " can't be read as " + typeof(T).Name + ": " + e.Message, e);
        }
    }

    public static List<T> LoadList<T>(string identifier)
    {
        return Load<List<T>>(identifier);
    }

    // Without a tag: whether the file exists; with a tag: whether the file holds that tag.
    public static bool Exists(string identifier)
    {
        string tag;
        string path = Parse(identifier, out tag);
        if (!File.Exists(path))
            return false;
        if (tag == null)
            return true;
        return ReadFile(path).ContainsKey(tag);
    }

    // Without a tag the file is deleted; with a tag only that tag is removed.
    public static void Delete(string identifier)
    {
        string tag;
        string path = Parse(identifier, out tag);
        if (!File.Exists(path))
            return;
        if (tag == null)
        {
            File.Delete(path);
            return;
        }
        JsonObject root = ReadFile(path);
        if (root.Remove(tag))
            WriteFile(path, root);
    }

    // Splits "file?tag=name&other=x" into the full file path and the tag (null if none).
    static string Parse(string identifier, out string tag)
    {
        if (string.IsNullOrEmpty(identifier))
            throw new ArgumentException("ES2: empty identifier.", nameof(identifier));
        tag = null;
        string file = identifier;
        int q = identifier.IndexOf('?');
        if (q >= 0)
        {
            file = identifier.Substring(0, q);
            foreach (string pair in identifier.Substring(q + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq).Trim() == "tag")
                    tag = pair.Substring(eq + 1);
            }
        }
        if (file.Length == 0)
            throw new ArgumentException("ES2: identifier '" + identifier + "' names no file.", nameof(identifier));
        return Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
    }

    static JsonNode ReadTag(string identifier, out string path, out string tag)
    {
        path = Parse(identifier, out tag);
        if (!File.Exists(path))
            throw new FileNotFoundException("ES2: no save file " + path + " (loading '" + identifier + "').", path);
        JsonObject root = ReadFile(path);
        string key = tag ?? UntaggedKey;
        JsonNode node;
        if (!root.TryGetPropertyValue(key, out node))
            throw new KeyNotFoundException("ES2: tag '" + key + "' not found in " + path + ".");
        if (tag == null)
            tag = UntaggedKey;
        return node;
    }

    static void Write(string identifier, JsonNode value)
    {
        string tag;
        string path = Parse(identifier, out tag);
        JsonObject root = tag != null && File.Exists(path) ? ReadFile(path) : new JsonObject();
        root[tag ?? UntaggedKey] = value;
        WriteFile(path, root);
    }

    static JsonObject ReadFile(string path)
    {
        string text = File.ReadAllText(path);
        JsonObject root;
        try
        {
            root = JsonNode.Parse(text) as JsonObject;
        }
        catch (JsonException e)
        {
            throw new InvalidDataException("ES2: " + path + " is not a save file: " + e.Message, e);
        }
        if (root == null)
            throw new InvalidDataException("ES2: " + path + " is not a save file.");
        return root;
    }

    // Written to a temporary file first, then moved over the old one.
    static void WriteFile(string path, JsonObject root)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        string temp = path + ".tmp";
        File.WriteAllText(temp, root.ToJsonString(writeOptions));
        File.Move(temp, path, true);
    }
}
