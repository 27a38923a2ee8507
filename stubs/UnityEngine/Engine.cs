// Stand-in for the Unity engine (UnityEngine): the player loop (Frame hooks), messages, coroutines, Instantiate, Destroy and scene loading (SceneTable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Frame
	{
		public static readonly List<string> Errors = new List<string>();
		public static void Step(float deltaTime) => Engine.Step(deltaTime);
		public static IEnumerable<GameObject> Roots => Engine.s_Objects.Where(g => g.transform.parent == null && g.activeInHierarchy);
		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); if (paused) PlayerPrefs.Save(); }
		public static void Quit() { Engine.Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }
	}

	public static class SceneTable
	{
		internal static readonly Dictionary<string, Action<GameObject>> s_Builders = new Dictionary<string, Action<GameObject>>();
		public static void Register(string name, Action<GameObject> build) => s_Builders[name] = build;
		// Called for each component that a placeholder object (a prefab stand-in or its copy) gains.
		public static Action<Component> onPlaceholderComponent;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Method;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal bool m_Done;
	}

	internal static class Engine
	{
		internal class Pending { public MonoBehaviour target; public string method; public float at; }

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Pending> s_Invokes = new List<Pending>();
		static readonly List<Object> s_Destroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static int s_Frame;
		const int MaxFillDepth = 3;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		#region Loop
		internal static void Step(float dt)
		{
			s_Frame++;
			Time.Advance(dt);
			// Unity also calls FixedUpdate on behaviours at fixed steps; this loop never sends
			// FixedUpdate and only resumes coroutines waiting on WaitForFixedUpdate, once per
			// frame.
			RunCoroutines(c => c.m_Wait is WaitForFixedUpdate);
			for (List<MonoBehaviour> list; (list = s_Behaviours.Where(b => b.m_Awoken && !b.m_Started && b.isActiveAndEnabled).ToList()).Count > 0;)
				foreach (var b in list) if (!b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; Send(b, "Start"); }
			Each("Update");
			foreach (var p in s_Invokes.Where(p => p.at <= Time.time).ToList())
			{
				s_Invokes.Remove(p);
				if (p.target) Send(p.target, p.method);
			}
			RunCoroutines(c => c.m_Wait is WaitForSeconds ? Time.time >= c.m_Until : c.m_Wait is Coroutine o ? o.m_Done
				: c.m_Wait is WWW w ? w.isDone && c.m_Frame < s_Frame : !(c.m_Wait is YieldInstruction) && c.m_Frame < s_Frame);
			Each("LateUpdate");
			GUI.s_Drawn.Clear();
			// OnGUI is sent once per frame, while Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			Each("OnGUI");
			RunCoroutines(c => c.m_Wait is WaitForEndOfFrame);
			while (s_Destroy.Count > 0)
			{
				var o = s_Destroy[0];
				s_Destroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void Each(string message)
		{
			foreach (var b in s_Behaviours.ToArray())
				if (b.m_Started && b.isActiveAndEnabled) Send(b, message);
		}

		internal static void Broadcast(string message, object arg)
		{
			foreach (var b in s_Behaviours.ToArray())
				if (b.m_Awoken && !b.m_Destroyed && b.gameObject.activeInHierarchy) Send(b, message, arg);
		}
		#endregion

		#region Messages
		internal static MethodInfo Method(Type t, string name, object arg)
		{
			if (!s_Methods.TryGetValue((t, name), out var all))
			{
				var found = new List<MethodInfo>();
				for (var c = t; found.Count == 0 && c != null && c != typeof(MonoBehaviour); c = c.BaseType)
					found.AddRange(c.GetMethods(Declared).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
				s_Methods[(t, name)] = all = found.OrderByDescending(m => m.GetParameters().Length).ToArray();
			}
			return all.FirstOrDefault(m => m.GetParameters().Length == 0 || arg == null && !m.GetParameters()[0].ParameterType.IsValueType || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
		}

		internal static bool Send(MonoBehaviour b, string message, object arg = null)
		{
			var m = Method(b.GetType(), message, arg);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && b.gameObject.activeInHierarchy) StartCoroutine(b, e, null);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException, b, message); }
			return true;
		}

		internal static void LogException(Exception ex, Object context, string where) => Debug.LogError($"{ex.GetType().Name} in {context?.GetType().Name}.{where}: {ex.Message}\n{ex.StackTrace}");

		internal static void SendMessage(GameObject go, string message, object arg, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (var b in go.m_Components.OfType<MonoBehaviour>().ToArray())
					received |= Send(b, message, arg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {message} has no receiver! ({go.name})");
		}

		internal static void Activate(GameObject go, bool on)
		{
			foreach (var c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.m_Destroyed || go.activeInHierarchy != on) continue;
				if (on && !b.m_Awoken) { b.m_Awoken = true; Send(b, "Awake"); }
				if (b.m_Awoken && b.m_Enabled && go.activeInHierarchy == on) Send(b, on ? "OnEnable" : "OnDisable");
				if (!on) StopCoroutines(b, null);
			}
			foreach (var t in go.transform.m_Children.ToArray())
				if (t.gameObject.m_Active) Activate(t.gameObject, on);
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Method = method };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0) { Finish(c); return; }
				var e = c.m_Stack.Peek();
				try
				{
					if (!e.MoveNext()) { c.m_Stack.Pop(); continue; }
				}
				catch (Exception ex) { LogException(ex, c.m_Owner, "coroutine"); Finish(c); return; }
				object y = e.Current;
				if (y is IEnumerator n) { c.m_Stack.Push(n); continue; }
				if (y is Coroutine o && o.m_Done) continue;
				c.m_Wait = y;
				c.m_Frame = s_Frame;
				if (y is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
				if (y is WWW www) www.Run();
				return;
			}
		}

		static void Finish(Coroutine c) { c.m_Done = true; s_Coroutines.Remove(c); }

		static void RunCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (!c.m_Owner) { Finish(c); continue; }
				if (ready(c)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (var c in s_Coroutines.Where(c => c.m_Owner == (object)owner && (method == null || c.m_Method == method)).ToList()) Finish(c);
		}
		#endregion

		#region Objects
		internal static Component AddComponent(GameObject go, Type t, int fillDepth)
		{
			if (t == typeof(Transform)) return go.transform;
			if (t == typeof(Collider)) t = typeof(BoxCollider);
			if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) return null;
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (!go.m_Components.Any(x => r.m_Type0.IsInstanceOfType(x))) AddComponent(go, r.m_Type0, fillDepth);
			var c = (Component)Activator.CreateInstance(t, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour b) s_Behaviours.Add(b);
			if (fillDepth >= 0) Fill(c, go, fillDepth);
			if (go.m_Placeholder) SceneTable.onPlaceholderComponent?.Invoke(c);
			if (c is MonoBehaviour mb && go.activeInHierarchy)
			{
				mb.m_Awoken = true;
				Send(mb, "Awake");
				if (mb.m_Enabled && go.activeInHierarchy && !mb.m_Destroyed) Send(mb, "OnEnable");
			}
			return c;
		}

		internal static IEnumerable<T> InChildren<T>(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) yield break;
			foreach (var c in go.m_Components.OfType<T>()) yield return c;
			foreach (var t in go.transform.m_Children.ToArray())
				foreach (var c in InChildren<T>(t.gameObject, includeInactive)) yield return c;
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/', 2);
				return s_Objects.Where(g => g.transform.m_Parent == null && g.name == parts[0] && g.activeInHierarchy)
					.Select(g => g.transform.FindChild(parts[1])?.gameObject).FirstOrDefault(g => g != null && g.activeInHierarchy);
			}
			return s_Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (var go in s_Objects)
				if (go.activeInHierarchy)
					foreach (var c in go.m_Components)
						if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) return c;
			return null;
		}

		internal static void Destroy(Object o)
		{
			if (o && !s_Destroy.Contains(o)) s_Destroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) { go.m_Active = false; Activate(go, false); }
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				DestroyTree(go);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.m_Awoken)
				{
					if (b.isActiveAndEnabled) Send(b, "OnDisable");
					Send(b, "OnDestroy");
				}
				c.gameObject.m_Components.Remove(c);
				Gone(c);
			}
			else o.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
			foreach (var t in go.transform.m_Children.ToArray()) DestroyTree(t.gameObject);
			s_Objects.Remove(go);
			foreach (var c in go.m_Components) Gone(c);
			go.m_Destroyed = true;
		}

		static void Gone(Component c)
		{
			if (c is MonoBehaviour b)
			{
				s_Behaviours.Remove(b);
				StopCoroutines(b, null);
				s_Invokes.RemoveAll(p => p.target == (object)b);
			}
			c.m_Destroyed = true;
		}
		#endregion

		#region Instantiate
		internal static Object Instantiate(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) return original.Clone();
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			var clone = CloneTree(src, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, pair.Value, map, 0);
			clone.name = src.name + "(Clone)";
			clone.m_Active = src.m_Active;
			if (clone.m_Active) Activate(clone, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, Object> map)
		{
			var go = new GameObject(src.name, false) { m_Placeholder = src.m_Placeholder, m_FillDepth = src.m_FillDepth };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.m_Components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				if (copy is MonoBehaviour b) s_Behaviours.Add(b);
				map[c] = copy;
			}
			foreach (var t in src.transform.m_Children)
			{
				var child = CloneTree(t.gameObject, map);
				child.m_Active = t.gameObject.m_Active;
				child.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(child.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, Object> map, int depth)
		{
			for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && Copyable(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static bool Copyable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsDefined(typeof(SerializableAttribute), false);

		static object CopyValue(object v, Dictionary<object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return arr;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) list.Add(CopyValue(x, map, depth));
					return list;
			}
			// Below five levels of nested Serializable objects a new copy is made; deeper values,
			// and objects of classes that are not Serializable, are shared with the original
			// rather than copied.
			if (v.GetType().IsPrimitive || v.GetType().IsEnum || depth > 5 || !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
			var copy = ShallowCopy(v);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object ShallowCopy(object v) => s_MemberwiseClone.Invoke(v, null);
		#endregion

		#region Scenes and placeholders
		/// <summary>
		/// Unlike Unity's LoadScene, the scene is built within this call and objects from earlier
		/// scenes are not destroyed; the new root and everything under it are activated together by
		/// SetActive(true).
		/// </summary>
		internal static void LoadScene(string name)
		{
			if (!SceneTable.s_Builders.TryGetValue(name, out var build))
			{
				Debug.LogError($"Level '{name}' couldn't be loaded because it is not in the scene table.");
				return;
			}
			var root = new GameObject(name, false);
			build(root);
			foreach (var c in InChildren<Component>(root, true).ToList())
				Fill(c, c.gameObject, 0);
			root.SetActive(true);
		}

		static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

		static void Fill(object target, GameObject owner, int depth)
		{
			var required = target.GetType().GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>().Select(r => r.m_Type0).ToList();
			for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					// Unity leaves an unassigned Object reference null; here each null serialized
					// Object field gets a placeholder object, or the owner's component when
					// RequireComponent names that type. An array or List of Objects gets three
					// placeholders, and a value-type array gets three default entries.
					if (!Serialized(f) || f.GetValue(target) != null) continue;
					Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (typeof(Object).IsAssignableFrom(ft))
						f.SetValue(target, required.Contains(ft) ? owner.GetComponent(ft) : Placeholder(ft, owner, f.Name, depth));
					else if (et != null)
					{
						var list = (IList)(ft.IsArray ? Array.CreateInstance(et, et.IsValueType || typeof(Object).IsAssignableFrom(et) ? 3 : 0) : Activator.CreateInstance(ft));
						if (typeof(Object).IsAssignableFrom(et))
							for (int i = 0; i < 3; i++)
							{
								var p = Placeholder(et, owner, f.Name + " " + i, depth);
								if (ft.IsArray) list[i] = p; else list.Add(p);
							}
						f.SetValue(target, list);
					}
					else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null && depth < MaxFillDepth)
					{
						var v = Activator.CreateInstance(ft);
						Fill(v, owner, depth + 1);
						f.SetValue(target, v);
					}
				}
		}

		static Object Placeholder(Type t, GameObject owner, string name, int depth)
		{
			if (t == typeof(GameObject))
			{
				var go = new GameObject(name, true) { m_Placeholder = true };
				var root = owner.transform;
				while (root.m_Parent != null) root = root.m_Parent;
				go.transform.parent = root;
				return go;
			}
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (depth >= MaxFillDepth) return null;
				var go = new GameObject(name, true) { m_Placeholder = true, m_FillDepth = depth + 1 };
				go.transform.parent = owner.transform;
				return go.GetComponent(t);
			}
			if (t == typeof(Texture)) t = typeof(Texture2D);
			if (t.IsAbstract || t == typeof(Object)) return null;
			var o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}
		#endregion
	}
}
