// Not Unity API: the host's frame loop and object registry that stand in for Unity's player loop.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		sealed class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

		const float Eps = 1e-5f;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<Behaviour> sBehaviours = new List<Behaviour>();
		static readonly List<Component> sPending = new List<Component>();
		static readonly List<Invocation> sInvokes = new List<Invocation>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<Object> sDestroyQueue = new List<Object>();
		static readonly Dictionary<(System.Type, string, int), MethodInfo> sMethods = new Dictionary<(System.Type, string, int), MethodInfo>();
		static readonly Dictionary<System.Type, FieldInfo[]> sFields = new Dictionary<System.Type, FieldInfo[]>();
		static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static bool sLoading;
		static float sFixedTime;

		public static bool ThrowOnError;
		public static int Frame { get; private set; }

		public static void Reset()
		{
			sObjects.Clear(); sBehaviours.Clear(); sPending.Clear(); sInvokes.Clear(); sCoroutines.Clear();
			sDestroyQueue.Clear(); sTouching.Clear();
			Physics.ResetForHost();
			sLoading = false;
			Frame = 0;
			sFixedTime = 0f;
			Time.ResetForHost();
			Input.ResetForHost();
		}

		public static void BeginLoad() { sLoading = true; }
		public static void EndLoad()
		{
			sLoading = false;
			List<Component> pending = new List<Component>(sPending);
			sPending.Clear();
			Activate(pending);
			List<Component> all = new List<Component>();
			foreach (GameObject go in sObjects.ToArray()) all.AddRange(go.mComponents);
			Activate(all);
		}

		public static void MakeAsset(GameObject root)
		{
			foreach (Transform t in root.mTransform.Subtree()) t.mGameObject.mIsAsset = true;
			sObjects.RemoveAll(g => g.mIsAsset);
			sBehaviours.RemoveAll(b => b.mGameObject.mIsAsset);
			sPending.RemoveAll(c => c.mGameObject.mIsAsset);
		}

		public static void Run(int frames, float dt = 1f / 30f) { for (int i = 0; i < frames; i++) Step(dt); }

		public static void Step(float dt)
		{
			Input.BeginFrameForHost();
			Time.AdvanceForHost(dt);
			Frame++;
			Behaviour[] bs = sBehaviours.ToArray();
			foreach (Behaviour b in bs)
				if (b.mLive && !b.mStarted && !b.mDestroyed) { b.mStarted = true; Callback(b, "Start"); }
			float frameDelta = Time.deltaTime; // FixedUpdate runs once per fixed step of game time, as in Unity
			for (sFixedTime += frameDelta; Time.fixedDeltaTime > 0f && sFixedTime >= Time.fixedDeltaTime - Eps; sFixedTime -= Time.fixedDeltaTime)
			{
				Time.SetDeltaForHost(Time.fixedDeltaTime);
				Phase(bs, "FixedUpdate");
				Integrate();
			}
			Time.SetDeltaForHost(frameDelta);
			Phase(bs, "Update");
			RunInvokes();
			RunCoroutines();
			Phase(bs, "LateUpdate");
			// Called once per frame here, while Unity calls OnGUI at least twice per frame, once
			// for each GUI event such as layout and repaint.
			Phase(bs, "OnGUI");
			FlushDestroys();
		}

		public static void Broadcast(string method, params object[] args)
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c.mDestroyed || !(c is Behaviour)) continue;
					MethodInfo m = FindMethod(c.GetType(), method, args.Length) ?? FindMethod(c.GetType(), method, 0);
					if (m != null) Run(m, c, m.GetParameters().Length == args.Length ? args : null); // a message handler may leave out its parameter
				}
			}
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static void Phase(Behaviour[] bs, string method)
		{
			foreach (Behaviour b in bs)
				if (b.mLive && b.mStarted && !b.mDestroyed) Callback(b, method);
		}

		// ---- lifecycle ----

		internal static void Added(Component c)
		{
			if (c.mGameObject.mIsAsset) return;
			if (c is Behaviour && HasFrameCallbacks(c.GetType())) sBehaviours.Add((Behaviour)c);
			if (sLoading) sPending.Add(c);
			else Activate(new List<Component> { c });
		}

		internal static void Refresh(GameObject go, bool recursive)
		{
			if (sLoading || go == null || go.mIsAsset || go.mDestroyed) return;
			List<Component> comps = new List<Component>();
			if (recursive) foreach (Transform t in go.mTransform.Subtree()) comps.AddRange(t.mGameObject.mComponents);
			else comps.AddRange(go.mComponents);
			Activate(comps);
		}

		static void Activate(List<Component> comps)
		{
			foreach (Component c in comps)
				if (!c.mAwake && !c.mDestroyed && !c.mGameObject.mIsAsset && c.mGameObject.activeInHierarchy) { c.mAwake = true; Callback(c, "Awake"); }
			// Unlike Unity, which runs each script's OnEnable right after that script's Awake,
			// every Awake in the batch runs here before any OnEnable.
			foreach (Component c in comps)
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				bool live = b.mAwake && !b.mDestroyed && b.mEnabled && !b.mGameObject.mIsAsset && b.mGameObject.activeInHierarchy;
				if (live == b.mLive) continue;
				b.mLive = live;
				Callback(b, live ? "OnEnable" : "OnDisable");
			}
		}

		// ---- destruction ----

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null) return;
			if (!sDestroyQueue.Contains(obj)) sDestroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			while (sDestroyQueue.Count > 0)
			{
				Object[] batch = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			sObjects.RemoveAll(g => g.mDestroyed);
			sBehaviours.RemoveAll(b => b.mDestroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.mDestroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
			if (go == null && comp == null) { obj.mDestroyed = true; return; }
			List<Component> comps = new List<Component>();
			if (go != null) foreach (Transform t in go.mTransform.Subtree()) comps.AddRange(t.mGameObject.mComponents);
			else comps.Add(comp);
			foreach (Component c in comps)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.mLive) { b.mLive = false; Callback(b, "OnDisable"); }
			}
			foreach (Component c in comps) if (c.mAwake && !c.mDestroyed) Callback(c, "OnDestroy");
			if (go != null)
			{
				Transform tr = go.mTransform;
				if (tr.mParent != null) { tr.mParent.mChildren.Remove(tr); tr.mParent = null; }
				foreach (Transform t in tr.Subtree()) t.mGameObject.mDestroyed = true;
			}
			else comp.mGameObject.mComponents.Remove(comp);
			foreach (Component c in comps) c.mDestroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if ((object)original == null || original.mDestroyed) throw new System.ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original is Component ? ((Component)original).mGameObject : original as GameObject;
			if (srcRoot == null) { Object copy = original.CopyObject(); copy.name = original.name + "(Clone)"; return copy; }
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> src = new List<Component>(), dst = new List<Component>();
			List<GameObject> made = new List<GameObject>();
			foreach (Transform st in srcRoot.mTransform.Subtree())
			{
				GameObject sg = st.mGameObject, dg = new GameObject(sg.name, false);
				dg.layer = sg.layer; dg.tag = sg.tag; dg.isStatic = sg.isStatic; dg.mActive = sg.mActive;
				Transform dt = dg.mTransform;
				dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
				if (made.Count > 0) { dt.mParent = (Transform)map[st.mParent]; dt.mParent.mChildren.Add(dt); }
				map[sg] = dg; map[st] = dt;
				made.Add(dg);
				foreach (Component sc in sg.mComponents)
				{
					if (sc is Transform || sc.mDestroyed) continue;
					Component dc = (Component)System.Activator.CreateInstance(sc.GetType(), true);
					dc.mGameObject = dg;
					if (sc is Behaviour) ((Behaviour)dc).mEnabled = ((Behaviour)sc).mEnabled;
					dg.mComponents.Add(dc);
					map[sc] = dc;
					src.Add(sc); dst.Add(dc);
				}
			}
			// As Unity's serializer: delegates and non-serializable objects the clone's own constructor made are not shared.
			for (int i = 0; i < src.Count; i++)
				foreach (FieldInfo f in Fields(src[i].GetType()))
				{
					object v = f.GetValue(src[i]);
					if (v is System.Delegate || (v != null && !map.ContainsKey(v) && KeepsOwnValue(v) && f.GetValue(dst[i]) != null)) continue;
					f.SetValue(dst[i], Remap(v, map, 0));
				}
			GameObject root = made[0];
			root.name = srcRoot.name + "(Clone)";
			root.mTransform.localPosition = position ?? srcRoot.mTransform.position;
			root.mTransform.localRotation = position.HasValue ? rotation : srcRoot.mTransform.rotation;
			sObjects.AddRange(made);
			List<Component> all = new List<Component>();
			foreach (GameObject g in made) all.AddRange(g.mComponents);
			foreach (Component c in all)
				if (c is Behaviour && HasFrameCallbacks(c.GetType())) sBehaviours.Add((Behaviour)c);
			if (sLoading) sPending.AddRange(all);
			else Activate(all);
			return original is Component ? (Object)map[original] : root;
		}

		static bool Serializable(System.Type t) { return t == typeof(AnimationCurve) || (t.IsClass && t.IsDefined(typeof(System.SerializableAttribute), false) && t.Namespace == null); }
		static bool KeepsOwnValue(object v)
		{
			System.Type t = v.GetType();
			return t.IsClass && !(v is Object) && !(v is string) && !(v is System.Array) && !IsList(t) && !Serializable(t);
		}
		static bool IsList(System.Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object Remap(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v is Object || v is System.Delegate || v.GetType().IsValueType)
			{
				object m;
				return v != null && map.TryGetValue(v, out m) ? m : v;
			}
			if (depth > 8) return v;
			if (v is System.Array)
			{
				System.Array a = (System.Array)((System.Array)v).Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (IsList(v.GetType()))
			{
				IList src = (IList)v, list = (IList)System.Activator.CreateInstance(v.GetType(), src.Count);
				foreach (object e in src) list.Add(Remap(e, map, depth + 1));
				return list;
			}
			if (Serializable(v.GetType()))
			{
				object copy = sMemberwiseClone.Invoke(v, null);
				foreach (FieldInfo f in Fields(v.GetType())) f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}

		static FieldInfo[] Fields(System.Type type)
		{
			FieldInfo[] fields;
			if (sFields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (System.Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsLiteral) list.Add(f);
			return sFields[type] = list.ToArray();
		}

		static bool IsEngineBase(System.Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		// ---- reflection calls ----

		static MethodInfo FindMethod(System.Type type, string name, int argc)
		{
			MethodInfo found;
			var key = (type, name, argc);
			if (sMethods.TryGetValue(key, out found)) return found;
			for (System.Type t = type; t != null && !IsEngineBase(t) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			return sMethods[key] = found;
		}

		static bool HasFrameCallbacks(System.Type t)
		{
			foreach (string n in new[] { "Start", "Update", "FixedUpdate", "LateUpdate", "OnGUI" })
				if (FindMethod(t, n, 0) != null) return true;
			return false;
		}

		static void Callback(Component c, string method)
		{
			MethodInfo m = FindMethod(c.GetType(), method, 0);
			if (m == null) return;
			IEnumerator routine = Run(m, c, null) as IEnumerator;
			if (routine != null) ((MonoBehaviour)c).StartCoroutine(routine); // IEnumerator Start() runs as a coroutine
		}

		static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (System.Exception e) { Report(e); return null; }
		}

		static void Report(System.Exception e)
		{
			if (ThrowOnError) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
			Debug.LogException(e);
		}

		// Calls method on c with arg when it takes one; returns false when c has no such method.
		internal static bool Call(Component c, string method, object arg, out object result)
		{
			System.Type t = c.GetType();
			MethodInfo m = arg != null ? FindMethod(t, method, 1) ?? FindMethod(t, method, 0) : FindMethod(t, method, 0) ?? FindMethod(t, method, 1);
			result = m == null ? null : Run(m, c, m.GetParameters().Length == 1 ? new[] { arg } : null);
			return m != null;
		}

		internal static bool Message(GameObject go, string method, object arg)
		{
			bool any = false;
			object ignored;
			foreach (Component c in go.mComponents.ToArray())
				if (!c.mDestroyed) any |= Call(c, method, arg, out ignored);
			return any;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			sInvokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			sInvokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in sInvokes.ToArray())
			{
				if (!sInvokes.Contains(inv)) continue;
				if (inv.owner.mDestroyed) { sInvokes.Remove(inv); continue; }
				if (inv.owner.mGameObject.mIsAsset || Time.time + Eps < inv.due) continue;
				if (inv.repeat < 0f) sInvokes.Remove(inv);
				else inv.due += inv.repeat > 0f ? inv.repeat : Time.deltaTime;
				object ignored;
				// Unlike Unity, whose Invoke calls only parameterless methods, a method taking one
				// parameter is also found here and called with null.
				if (!Call(inv.owner, inv.method, null, out ignored))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { mOwner = owner, mRoutine = routine, mMethod = method };
			sCoroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
				if (co.mOwner == (object)owner && (method == null || co.mMethod == method)) { co.mDone = true; sCoroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			bool more = false;
			System.Exception error = null;
			try { more = co.mRoutine.MoveNext(); }
			catch (System.Exception e) { error = e; }
			if (!more || co.mDone)
			{
				co.mDone = true;
				sCoroutines.Remove(co);
				foreach (Coroutine waiting in sCoroutines.ToArray())
					if (waiting.mWait == co && !waiting.mDone) Advance(waiting);
				if (error != null) Report(error);
				return;
			}
			object w = co.mRoutine.Current;
			if (w is IEnumerator) w = StartCoroutine(co.mOwner, (IEnumerator)w, null);
			co.mWait = w;
			co.mWaitFrame = Frame;
			if (w is WaitForSeconds) co.mWaitUntil = Time.time + ((WaitForSeconds)w).mSeconds;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.mWait;
			if (Frame <= co.mWaitFrame) return false;
			if (w is WaitForSeconds) return Time.time + Eps >= co.mWaitUntil;
			if (w is Coroutine) return ((Coroutine)w).mDone;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone) continue;
				if (co.mOwner.mDestroyed || !co.mOwner.mGameObject.activeInHierarchy) { co.mDone = true; sCoroutines.Remove(co); continue; }
				if (Ready(co)) Advance(co);
			}
		}
	}
}
