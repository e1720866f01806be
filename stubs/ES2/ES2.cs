// Stand-in for Easy Save 2 (ES2), not the real plug-in: a small file store in
// Application.persistentDataPath. "file.txt?tag=name" keeps many tags in one file, the file being
// one JSON object keyed by tag. Values are written with System.Text.Json field by field (every
// instance field, public or not, except readonly and [NonSerialized] ones and those holding
// interfaces, delegates or engine objects, which a plain save file cannot hold), so the game's
// data classes read back equal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public static class ES2
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsAsUnity } },
    };

    // ---- saving ----

    public static void Save<T>(T data, string identifier) => Write(identifier, data, typeof(T));
    public static void Save<T>(List<T> data, string identifier) => Write(identifier, data, typeof(List<T>));
    public static void Save<T>(T[] data, string identifier) => Write(identifier, data, typeof(T[]));
    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> data, string identifier) => Write(identifier, data, typeof(Dictionary<TKey, TValue>));

    // ---- loading: a missing file or tag throws ----

    public static T Load<T>(string identifier) => (T)Read(identifier, typeof(T));
    public static List<T> LoadList<T>(string identifier) => (List<T>)Read(identifier, typeof(List<T>));
    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) => (Dictionary<TKey, TValue>)Read(identifier, typeof(Dictionary<TKey, TValue>));

    /// <summary>With a tag: whether the file holds it. Without: whether the file exists.</summary>
    public static bool Exists(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        if (!File.Exists(path)) return false;
        return tag == null || ReadFile(path).ContainsKey(tag);
    }

    /// <summary>With a tag: removes it from its file. Without: deletes the file.</summary>
    public static void Delete(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        if (!File.Exists(path)) return;
        if (tag == null)
        {
            File.Delete(path);
            return;
        }
        JsonObject root = ReadFile(path);
        if (root.Remove(tag)) WriteFile(path, root);
    }

    // ---- the store ----

    private static void Write(string identifier, object data, Type type)
    {
        Parse(identifier, out string path, out string tag);
        JsonObject root = File.Exists(path) ? ReadFile(path) : new JsonObject();
        root[tag ?? ""] = JsonSerializer.SerializeToNode(data, type, options);
        WriteFile(path, root);
    }

    private static object Read(string identifier, Type type)
    {
        Parse(identifier, out string path, out string tag);
        if (!File.Exists(path))
            throw new FileNotFoundException("ES2: no file for " + identifier, path);
        JsonObject root = ReadFile(path);
        if (!root.TryGetPropertyValue(tag ?? "", out JsonNode node))
            throw new ArgumentException("ES2: tag '" + (tag ?? "") + "' not found in " + path, nameof(identifier));
        return node == null ? null : node.Deserialize(type, options);
    }

    /// <summary>"file.txt?tag=name" to the file's full path (relative to persistentDataPath) and the tag (null if none).</summary>
    private static void Parse(string identifier, out string path, out string tag)
    {
        if (string.IsNullOrEmpty(identifier)) throw new ArgumentException("ES2: empty identifier", nameof(identifier));
        string file = identifier;
        tag = null;
        int query = identifier.IndexOf('?');
        if (query >= 0)
        {
            file = identifier.Substring(0, query);
            foreach (string part in identifier.Substring(query + 1).Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq) == "tag")
                    tag = Uri.UnescapeDataString(part.Substring(eq + 1));
            }
        }
        path = Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
    }

    private static JsonObject ReadFile(string path)
    {
        string text = File.ReadAllText(path);
        if (string.IsNullOrWhiteSpace(text)) return new JsonObject();
        return JsonNode.Parse(text) as JsonObject
            ?? throw new InvalidDataException("ES2: " + path + " is not an ES2 file");
    }

    private static void WriteFile(string path, JsonObject root)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        string temp = path + ".tmp";
        File.WriteAllText(temp, root.ToJsonString(options));
        File.Move(temp, path, true);
    }

    /// <summary>Makes an object's JSON members its fields rather than its properties.</summary>
    private static void FieldsAsUnity(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object) return;
        Type type = info.Type;
        if (type.IsPrimitive || typeof(UnityEngine.Object).IsAssignableFrom(type)) return;
        info.Properties.Clear();
        var names = new HashSet<string>();
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = field.FieldType;
                if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || ft.IsInterface || ft.IsPointer
                    || typeof(Delegate).IsAssignableFrom(ft) || typeof(UnityEngine.Object).IsAssignableFrom(ft)
                    || !names.Add(field.Name))
                    continue;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(ft, field.Name);
                FieldInfo f = field;
                property.Get = obj => f.GetValue(obj);
                property.Set = (obj, value) => f.SetValue(obj, value);
                info.Properties.Add(property);
            }
        }
        if (info.CreateObject == null && !type.IsValueType && !type.IsAbstract)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            info.CreateObject = ctor != null ? () => ctor.Invoke(null) : () => RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
