// Stand-in for the Unity engine's object model (UnityEngine): objects with Unity's null, game
// objects, components, transforms, behaviours with their messages, coroutines and Invoke.
// It does the plain work the game's scripts rely on; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		internal Object MemberwiseCopy() { return (Object)MemberwiseClone(); }

		/// <summary>Acts at the end of the frame, or after t seconds.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!IsNull(obj))
				EngineHost.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			var component = obj as Component;
			if (component != null)
			{
				// A Transform is left in place without a word, where Unity also refuses but logs
				// an error.
				if (component is Transform)
					return;
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
			else if (obj is GameObject)
				((GameObject)obj).DestroyTree();
			else
				obj.destroyed = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var go = (original as GameObject) ?? ((Component)original).gameObject;
			var copy = EngineHost.Copy(go);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? (Object)copy : copy.GetComponent(original.GetType());
		}

	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only Awake runs when the object becomes active. OnEnable and OnDisable, which Unity
		/// sends, are never sent here.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy)
				foreach (var b in GetComponentsInChildren<MonoBehaviour>())
					EngineHost.Awake(b);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
				EngineHost.Awake((MonoBehaviour)component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			foreach (var c in components)
				if (c is T && !c.destroyed)
					list.Add((T)c);
			foreach (var child in transform.children)
				list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		/// <summary>An active object of that name, or null.</summary>
		public static GameObject Find(string name)
		{
			// Matches the whole name only, where Unity also takes a path with slashes.
			foreach (var go in EngineHost.objects.ToArray())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			// Every primitive type gets a cube mesh and a BoxCollider here, unlike Unity, which
			// gives each primitive its own shape and collider.
			go.AddComponent<MeshFilter>().sharedMesh = Mesh.Cube();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		internal void DestroyTree()
		{
			foreach (var child in transform.children.ToArray())
				child.gameObject.DestroyTree();
			if (transform.parent != null)
				transform.parent.children.Remove(transform);
			foreach (var c in components)
				c.destroyed = true;
			destroyed = true;
			EngineHost.objects.Remove(this);
		}
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		/// <summary>A copy made by Instantiate drops what must stay its own.</summary>
		internal virtual void Reinstance() { }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// Rotation is kept as given and never combined with the parent's. The position and parent
		/// setters also leave rotation out, where Unity applies the parent's rotation to both.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		/// <summary>Setting it keeps the world position and scale, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position, worldScale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = worldPosition;
				localScale = value == null ? worldScale : Divide(worldScale, value.lossyScale);
			}
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends nothing, unlike Unity, where changing it sends OnEnable
		/// or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// A routine that yields this waits like a null yield and resumes in the next frame's coroutine
	/// pass, not at the end of the current frame as in Unity.
	/// </summary>
	public class WaitForEndOfFrame : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal bool done;

		internal bool Ready
		{
			get
			{
				if (waitingFor is Coroutine) return ((Coroutine)waitingFor).done;
				if (waitingFor is AsyncOperation) return ((AsyncOperation)waitingFor).isDone;
				if (waitingFor is WWW) return ((WWW)waitingFor).isDone;
				return Time.time >= resumeAt;
			}
		}

		/// <summary>Runs the routine up to its next yield; nested routines run inside it.</summary>
		internal void Step()
		{
			while (stack.Count > 0)
			{
				var top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				waitingFor = top.Current;
				if (waitingFor is IEnumerator)
				{
					stack.Push((IEnumerator)waitingFor);
					continue;
				}
				var wait = waitingFor as WaitForSeconds;
				resumeAt = wait != null ? Time.time + wait.seconds : Time.time + Time.deltaTime / 2;
				return;
			}
			done = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this };
			coroutine.stack.Push(routine);
			coroutine.Step();
			if (!coroutine.done)
				EngineHost.coroutines.Add(coroutine);
			return coroutine;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(this,
				new KeyValuePair<string, float>(methodName, Time.time + time)));
		}

		internal bool Receives { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		/// <summary>Calls the message of that name if this script has it, private and inherited ones too.</summary>
		internal object Send(string message, params object[] args)
		{
			for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != message || m.GetParameters().Length > args.Length)
						continue;
					object result;
					try { result = m.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
					catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
					var routine = result as IEnumerator;
					if (routine != null)
						StartCoroutine(routine);
					return result;
				}
			}
			return null;
		}
	}
}
