// Stand-in for the Game Data Editor runtime: loads gde_data from Resources, gives items by key and
// by schema, and keeps per-field overrides in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        protected string _key;
        public string Key { get { return _key; } set { _key = value; } }

        /// <summary>Loads the item of that key from the data, with its saved overrides.</summary>
        protected IGDEData(string key)
        {
            _key = key;
            Dictionary<string, object> dict;
            GDEDataManager.Get(key, out dict);
            LoadFromDict(key, dict);
        }

        public abstract Dictionary<string, object> SaveToDict();
        public abstract void UpdateCustomItems(bool rebuildKeyList);
        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string dataKey);

        /// <summary>GDESkinData belongs to the schema Skin.</summary>
        public string SchemaName() => GDEDataManager.SchemaOf(GetType());
    }

    public static class GDEDataManager
    {
        private static readonly Dictionary<string, Dictionary<string, object>> items = new Dictionary<string, Dictionary<string, object>>();
        private static readonly Dictionary<string, List<string>> keysBySchema = new Dictionary<string, List<string>>();

        internal static string SchemaOf(Type type)
        {
            string n = type.Name;
            if (n.StartsWith("GDE")) n = n.Substring(3);
            if (n.EndsWith("Data")) n = n.Substring(0, n.Length - 4);
            return n;
        }

        /// <summary>Reads the data file (a TextAsset in Resources): an object of items, each with its "_gdeSchema".</summary>
        public static bool Init(string dataFilePath)
        {
            var asset = Resources.Load<TextAsset>(dataFilePath);
            if (asset == null)
            {
                Debug.LogError("GDE: data file not found: " + dataFilePath);
                return false;
            }
            items.Clear();
            keysBySchema.Clear();
            using (var doc = JsonDocument.Parse(asset.text))
            {
                foreach (var item in doc.RootElement.EnumerateObject())
                {
                    var dict = new Dictionary<string, object>();
                    foreach (var field in item.Value.EnumerateObject()) dict[field.Name] = ToValue(field.Value);
                    items[item.Name] = dict;
                    if (dict.TryGetValue("_gdeSchema", out var schema)) RegisterItem((string)schema, item.Name);
                }
            }
            return true;
        }

        private static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt32(out int i) ? (object)i : e.GetSingle();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                // Arrays and objects become null here, so list and custom fields, which Game Data
                // Editor does load, read as missing.
                default: return null;
            }
        }

        public static void RegisterItem(string schema, string key)
        {
            if (!keysBySchema.TryGetValue(schema, out var keys)) keysBySchema[schema] = keys = new List<string>();
            if (!keys.Contains(key)) keys.Add(key);
        }

        public static bool Get(string key, out Dictionary<string, object> data) => items.TryGetValue(key, out data);

        private static string PrefKey(string key, string field) => key + "_" + field;
        public static int GetInt(string key, string field, int defaultVal) => PlayerPrefs.GetInt(PrefKey(key, field), defaultVal);
        public static string GetString(string key, string field, string defaultVal) => PlayerPrefs.GetString(PrefKey(key, field), defaultVal);
        public static void SetInt(string key, string field, int value) => PlayerPrefs.SetInt(PrefKey(key, field), value);
        public static void SetString(string key, string field, string value) => PlayerPrefs.SetString(PrefKey(key, field), value);
        public static void ResetToDefault(string key, string field) => PlayerPrefs.DeleteKey(PrefKey(key, field));

        private static List<string> Keys<T>()
            => keysBySchema.TryGetValue(SchemaOf(typeof(T)), out var keys) ? keys : new List<string>();

        public static T GetRandom<T>() where T : IGDEData
        {
            var keys = Keys<T>();
            if (keys.Count == 0) return null;
            return (T)Activator.CreateInstance(typeof(T), keys[UnityEngine.Random.Range(0, keys.Count)]);
        }

        /// <summary>Every item of T's schema, in the data file's order.</summary>
        public static List<T> GetAllItems<T>() where T : IGDEData
            => Keys<T>().ConvertAll(k => (T)Activator.CreateInstance(typeof(T), k));
    }

    public static class GDEExtensions
    {
        public static Dictionary<string, object> ToGDEDict<T>(this T value, string key)
            => new Dictionary<string, object> { { key, value } };

        public static void Merge<TKey, TValue>(this Dictionary<TKey, TValue> dict, bool overwrite, params Dictionary<TKey, TValue>[] others)
        {
            foreach (var other in others)
                foreach (var pair in other)
                    if (overwrite || !dict.ContainsKey(pair.Key)) dict[pair.Key] = pair.Value;
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        {
            value = 0;
            if (dict == null || !dict.TryGetValue(key, out var v) || v == null) return false;
            value = Convert.ToInt32(v);
            return true;
        }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        {
            value = null;
            if (dict == null || !dict.TryGetValue(key, out var v) || v == null) return false;
            value = v.ToString();
            return true;
        }
    }
}
