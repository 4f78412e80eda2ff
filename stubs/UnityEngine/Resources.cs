// Stand-in for the Unity engine's Resources: a prefab is a JSON file under Assets/Resources, art
// with no file is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

	/// <summary>
	/// Prefab file: {"name", "active", "tag", "layer", "components": [{"type": "Text", field: value…}],
	/// "children": [...]}. A string value "#a/b" refers to the object at that path under the root
	/// ("#" is the root), or to its component of the field's type. An asset file (no components or
	/// children) may name its class in "type", e.g. "UnityEngine.Material", for an untyped Load.
	/// An event field, e.g. a Button's "onClick", takes "#a/b Type.method": that component's method.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string root;
		public static string Root
		{
			get
			{
				if (root != null) return root;
				var env = Environment.GetEnvironmentVariable("RESOURCES_PATH");
				if (env != null) return root = env;
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return root = Path.Combine(d.FullName, "Assets", "Resources");
				return root = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
			}
		}
		internal static void Reset() => cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			if (cache.TryGetValue(key, out var o)) return o;
			string file = Path.Combine(Root, path + ".json");
			if (File.Exists(file))
			{
				var json = JObject.Parse(File.ReadAllText(file));
				if (json["components"] != null || json["children"] != null || type == typeof(GameObject)) o = BuildPrefab(json);
				else o = BuildAsset(json, type);
			}
			else if (type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				// A path with no file still gives a blank object named after the last path part;
				// Unity's Resources.Load gives null when nothing is found at the path.
				o = Placeholder(type, path);
			}
			if (o != null && typeof(Component).IsAssignableFrom(type)) o = ((GameObject)o).GetComponent(type);
			return cache[key] = o;
		}
		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		/// <summary>
		/// The asset is loaded before the request is returned, so it is ready at once; in Unity
		/// such a request finishes over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type) };
		/// <summary>
		/// Frees nothing, and the cache keeps every loaded asset until Reset; Unity unloads assets
		/// that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		static Object Placeholder(Type type, string path)
		{
			Object o;
			if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
			else o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
			o.name = path.Split('/').Last();
			return o;
		}
		static Object BuildAsset(JObject json, Type type)
		{
			if (json["type"] != null) type = FindType(json.Value<string>("type"));
			var o = Placeholder(type, json.Value<string>("name") ?? "");
			foreach (var p in json.Properties().Where(x => x.Name != "type")) SetMember(o, p.Name, p.Value, null);
			return o;
		}

		internal static GameObject BuildPrefab(JObject json)
		{
			var pending = new List<(Object target, string field, JToken value)>();
			var go = Build(json, null, pending);
			foreach (var (target, field, value) in pending) SetMember(target, field, value, go);
			return go;
		}
		static GameObject Build(JObject json, Transform parent, List<(Object, string, JToken)> pending)
		{
			var go = new GameObject(json.Value<string>("name") ?? "GameObject", true);
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			if (json["active"] != null) go.activeSelfFlag = json.Value<bool>("active");
			if (json["tag"] != null) go.tag = json.Value<string>("tag");
			if (json["layer"] != null) go.layer = json.Value<int>("layer");
			if (json["position"] is JArray p) go.transform.localPosition = new Vector3(p[0].Value<float>(), p[1].Value<float>(), p[2].Value<float>());
			foreach (JObject c in json["components"] ?? new JArray())
			{
				var type = FindType(c.Value<string>("type"));
				var comp = go.AddComponent(type);
				foreach (var prop in c.Properties().Where(x => x.Name != "type")) pending.Add((comp, prop.Name, prop.Value));
			}
			foreach (JObject child in json["children"] ?? new JArray()) Build(child, go.transform, pending);
			return go;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		public static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var t)) return t;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				try { t = asm.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name && typeof(Component).IsAssignableFrom(x)); }
				catch (ReflectionTypeLoadException) { }
				if (t != null) break;
			}
			return types[name] = t ?? throw new ArgumentException("No component type " + name);
		}

		static void SetMember(object target, string name, JToken value, GameObject root)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = null; PropertyInfo p = null;
			for (Type x = target.GetType(); x != null && f == null && p == null; x = x.BaseType)
			{
				f = x.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (f == null) p = x.GetProperty(name, flags | BindingFlags.DeclaredOnly);
			}
			Type type = f?.FieldType ?? p?.PropertyType ?? throw new ArgumentException(target.GetType().Name + " has no member " + name);
			object v = Convert(value, type, root);
			if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
		}
		static object Convert(JToken value, Type type, GameObject root)
		{
			if (value.Type == JTokenType.Null) return null;
			if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
			{
				var call = value.Value<string>().Split(' ');
				var e = (Events.UnityEventBase)Activator.CreateInstance(type);
				var go = (GameObject)Convert(call[0], typeof(GameObject), root);
				e.persistent.Add((go.GetComponent(call[1].Split('.')[0]), call[1].Split('.')[1]));
				return e;
			}
			if (value.Type == JTokenType.String && typeof(Object).IsAssignableFrom(type))
			{
				string s = value.Value<string>();
				if (s.StartsWith("#"))
				{
					var t = s.Length == 1 ? root.transform : root.transform.Find(s.Substring(1));
					if (t == null) throw new ArgumentException("No child " + s + " in prefab " + root.name);
					if (type == typeof(GameObject)) return t.gameObject;
					if (type == typeof(Transform) || type == typeof(RectTransform)) return t;
					return t.gameObject.GetComponent(type);
				}
				return Load(s, type);
			}
			if (type.IsArray && value is JArray arr)
			{
				var et = type.GetElementType();
				var a = Array.CreateInstance(et, arr.Count);
				for (int i = 0; i < arr.Count; i++) a.SetValue(Convert(arr[i], et, root), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is JArray list)
			{
				var l = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (var i in list) l.Add(Convert(i, type.GetGenericArguments()[0], root));
				return l;
			}
			if (type == typeof(Vector3) && value is JArray v3) return new Vector3(v3[0].Value<float>(), v3[1].Value<float>(), v3[2].Value<float>());
			if (type == typeof(Vector2) && value is JArray v2) return new Vector2(v2[0].Value<float>(), v2[1].Value<float>());
			if (type == typeof(Color) && value is JArray c) return new Color(c[0].Value<float>(), c[1].Value<float>(), c[2].Value<float>(), c.Count > 3 ? c[3].Value<float>() : 1);
			return value.ToObject(type);
		}
	}
}
