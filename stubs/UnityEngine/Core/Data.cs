// Stand-ins for UnityEngine's data services: Resources (files shipped in the Resources folder
// beside the program, plus objects the example registers by path), TextAsset, PlayerPrefs kept in
// a file under persistentDataPath, and JsonUtility handed on to System.Text.Json with the
// engine's rules (public and [SerializeField] fields only, enums as numbers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Register(string path, Object obj) { registered[path] = obj; }
		internal static void Reset() { registered.Clear(); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		static Object Load(string path, Type type)
		{
			if (registered.TryGetValue(path, out Object obj) && type.IsInstanceOfType(obj)) return obj;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			Object loaded = null;
			if (type.IsAssignableFrom(typeof(TextAsset)) && (file.EndsWith(".json") || file.EndsWith(".txt")))
				loaded = new TextAsset(File.ReadAllText(file));
			else if (type == typeof(Texture2D) || type == typeof(Object))
			{
				var texture = new Texture2D(2, 2);
				texture.LoadImage(File.ReadAllBytes(file));
				loaded = texture;
			}
			else if (type == typeof(Sprite))
			{
				var texture = new Texture2D(2, 2);
				texture.LoadImage(File.ReadAllBytes(file));
				loaded = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
			if (loaded != null) loaded.name = Path.GetFileName(path);
			return loaded;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
				return values;
			}
		}
		internal static void Reload() { values = null; }

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			// Each SetInt writes the whole table to the file at once. Unity keeps changes in
			// memory and writes them to disk on quit or on PlayerPrefs.Save.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } },
		};
		static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

		static void SerializedFieldsOnly(JsonTypeInfo info)
		{
			// Dictionaries, and JSON whose top level is an array or list, get System.Text.Json's
			// default handling here. Unity's JsonUtility leaves dictionary fields out and rejects
			// JSON whose top level is not an object.
			if (info.Kind != JsonTypeInfoKind.Object) return;
			info.Properties.Clear();
			foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
				JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
				p.Get = f.GetValue;
				p.Set = f.SetValue;
				info.Properties.Add(p);
			}
		}

		public static string ToJson(object obj, bool prettyPrint) { return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options); }
		public static T FromJson<T>(string json) { return (T)JsonSerializer.Deserialize(json, typeof(T), options); }
	}
}
