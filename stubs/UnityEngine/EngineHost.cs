// Stand-in for the Unity player loop (UnityEngine): the calls a host program makes in Unity's
// place — register the scenes, set the screen and the pointer, run one frame — and the frame
// itself: Start, FixedUpdate, physics, Update, Invoke, coroutines, OnGUI, destroys, scene switch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string pendingScene;
		internal static AsyncOperation pendingOperation;
		static List<MonoBehaviour> pendingAwake;

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		/// <summary>The pointer in Unity's pixels (origin bottom-left); a held mouse is also one touch.</summary>
		public static void SetPointer(float x, float y, bool held)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.held = held;
		}

		/// <summary>Loads the scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = name;
			SwitchScene();
		}

		/// <summary>Forgets every object, coroutine and scene, and reads PlayerPrefs again: a new start of the player.</summary>
		public static void Reset()
		{
			DestroyAll();
			scenes.Clear();
			pendingScene = null;
			Input.held = Input.wasHeld = false;
			PlayerPrefs.Reload();
		}

		/// <summary>Destroys every object, with what is still waiting to run on them.</summary>
		static void DestroyAll()
		{
			foreach (var go in objects.ToArray())
				go.DestroyTree();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (pendingAwake != null)
				pendingAwake.Add(b);
			else if (!b.awoken && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				b.Send("Awake");
			}
		}

		/// <summary>Runs build with Awake held back until every object it makes is there, as a scene load does.</summary>
		public static void Build(Action build)
		{
			var outer = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			var list = pendingAwake;
			try { build(); }
			finally { pendingAwake = outer; }
			foreach (var b in list)
				Awake(b);
		}

		public static void Frame()
		{
			float dt = Time.deltaTime;
			Time.time += dt;

			foreach (var b in Behaviours())
			{
				if (!b.started && b.Receives)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			Broadcast("FixedUpdate");
			Physics.Step(dt);
			Broadcast("Update");

			foreach (var invoke in invokes.ToArray())
			{
				if (invoke.Value.Value > Time.time + dt / 2)
					continue;
				invokes.Remove(invoke);
				if (invoke.Key)
					invoke.Key.Send(invoke.Value.Key);
			}

			foreach (var c in coroutines.ToArray())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else if (c.Ready)
					c.Step();
			}
			coroutines.RemoveAll(c => c.done);

			Broadcast("OnGUI");

			foreach (var d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time + dt / 2)
					continue;
				destroyQueue.Remove(d);
				Object.DestroyImmediate(d.Key);
			}

			if (pendingScene != null)
				SwitchScene();
			Input.wasHeld = Input.held;
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
		}

		internal static void Broadcast(string message, params object[] args)
		{
			foreach (var b in Behaviours())
				if (b.Receives && b.started)
					b.Send(message, args);
		}

		/// <summary>Every object is destroyed, the scene's builder runs, loadedLevelName is set.</summary>
		static void SwitchScene()
		{
			var scene = scenes.First(s => s.Key == pendingScene);
			pendingScene = null;
			DestroyAll();
			Application.loadedLevelName = scene.Key;
			Build(scene.Value);
			if (pendingOperation != null)
			{
				pendingOperation.progress = 1;
				pendingOperation.isDone = true;
				pendingOperation = null;
			}
		}

		/// <summary>
		/// Object.Instantiate: copies the object, its children and its components. Engine parts
		/// keep all their state, scripts their public fields; a field that points into the copied
		/// tree points at the copy.
		/// </summary>
		internal static GameObject Copy(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CopyTree(original, null, map);
				copy.name = original.name + "(Clone)";
				foreach (var pair in map.ToArray())
				{
					if (!(pair.Key is MonoBehaviour))
						continue;
					for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
						foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
							if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
								f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				}
			});
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map[original] = go;
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.rotation = original.transform.rotation;
			map[original.transform] = go.transform;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				Component copy;
				if (c is MonoBehaviour)
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
				else
				{
					copy = (Component)c.MemberwiseCopy();
					copy.Reinstance();
				}
				copy.gameObject = go;
				if (c is Behaviour)
					((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				go.components.Add(copy);
				map[c] = copy;
				if (copy is MonoBehaviour)
					Awake((MonoBehaviour)copy);
			}
			foreach (var child in original.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var obj = value as Object;
			if (!ReferenceEquals(obj, null) && map.ContainsKey(obj))
				return map[obj];
			var array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// What is on screen: each shown quad, nearest last, with its pixel frame (from the top-left),
		/// colour, texture and text.
		/// </summary>
		public static List<string> DescribeScreen()
		{
			var shown = new List<KeyValuePair<float, string>>();
			var camera = Camera.main;
			float pixelsPerUnit = camera != null && camera.orthographicSize > 0 ? Screen.height / (2 * camera.orthographicSize) : 1;
			Vector3 cameraPosition = camera != null ? camera.transform.position : Vector3.zero;
			foreach (var go in objects.ToArray())
			{
				var renderer = go.GetComponent<MeshRenderer>();
				var filter = go.GetComponent<MeshFilter>();
				if (renderer == null || filter == null || !renderer.enabled || !go.activeInHierarchy || filter.sharedMesh == null || filter.sharedMesh.vertexCount == 0)
					continue;
				var mesh = filter.sharedMesh;
				var text = go.GetComponent<TextMesh>();
				var colors = mesh.colors32;
				Color32 color = text != null ? (Color32)text.color : colors.Length > 0 ? colors[0] : new Color32(255, 255, 255, 255);
				var material = renderer.sharedMaterial;
				var texture = material != null ? material.mainTexture as Texture2D : null;
				string textureName = texture == null ? "" : texture.NameAt(mesh.uv.Length > 0 ? mesh.uv.Average(u => u.x) : 0.5f, mesh.uv.Length > 0 ? mesh.uv.Average(u => u.y) : 0.5f);
				if (color.a == 0 && texture == null && (text == null || text.text == ""))
					continue;
				Vector3 p = go.transform.position, s = go.transform.lossyScale;
				float left = p.x + s.x * mesh.vertices.Min(v => v.x), right = p.x + s.x * mesh.vertices.Max(v => v.x);
				float top = p.y + s.y * mesh.vertices.Max(v => v.y), bottom = p.y + s.y * mesh.vertices.Min(v => v.y);
				int x = (int)Math.Round((Math.Min(left, right) - cameraPosition.x) * pixelsPerUnit + Screen.width / 2f);
				int y = (int)Math.Round(Screen.height / 2f - (top - cameraPosition.y) * pixelsPerUnit);
				int w = (int)Math.Round(Math.Abs(right - left) * pixelsPerUnit), h = (int)Math.Round((top - bottom) * pixelsPerUnit);
				if (w == 0 || h == 0)
					continue;
				if (x >= Screen.width || y >= Screen.height || x + w <= 0 || y + h <= 0)
					continue;
				string line = string.Format(CultureInfo.InvariantCulture, "{0} [{1},{2} {3}x{4}] rgba({5},{6},{7},{8})", go.name, x, y, w, h, color.r, color.g, color.b, color.a);
				if (textureName != "")
					line += " texture=" + textureName;
				if (text != null && text.text != "")
					line += " text=\"" + text.text + "\"";
				shown.Add(new KeyValuePair<float, string>(p.z, line));
			}
			return shown.OrderByDescending(l => l.Key).Select(l => l.Value).ToList();
		}
	}
}
