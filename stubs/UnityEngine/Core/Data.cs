// Stand-in for Unity's PlayerPrefs and JsonUtility (UnityEngine); no engine here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, float> floats = new Dictionary<string, float>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
        static Store store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Store S { get { if (store == null) Load(); return store; } }

        internal static void Load()
        {
            string f = FilePath;
            store = File.Exists(f) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(f)) ?? new Store() : new Store();
        }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(S, Formatting.Indented));

        static void Put<T>(Dictionary<string, T> d, string key, T value) { Remove(key); d[key] = value; Save(); }
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        public static void SetInt(string key, int value) => Put(S.ints, key, value);
        public static void SetFloat(string key, float value) => Put(S.floats, key, value);
        public static void SetString(string key, string value) => Put(S.strings, key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void DeleteKey(string key) { Remove(key); Save(); }
    }

    public static class JsonUtility
    {
        // Unity's rule: public or [SerializeField] instance fields (base class first), never properties.
        class FieldsOnly : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms)
            {
                var list = new List<JsonProperty>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        JsonProperty p = CreateProperty(f, ms);
                        p.Readable = p.Writable = true;
                        list.Add(p);
                    }
                return list;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }
}
