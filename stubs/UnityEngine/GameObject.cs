// Stand-in for Unity's UnityEngine.GameObject (Unity is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActive = true;
		internal bool mIsAsset;
		public int layer;
		public bool isStatic;
		string mTag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (register) Engine.sObjects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }
		/// <summary>
		/// Any string is accepted as a tag, and a null tag is stored as Untagged. Unity rejects
		/// tags that are not defined in the project.
		/// </summary>
		public string tag { get { return mTag; } set { mTag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return mTag == tag; }

		public bool active { get { return mActive; } set { if (mActive == value) return; mActive = value; Engine.Refresh(this, true); } }
		// Unity 3: an object's own active flag decides; a parent's does not reach its children (SetActiveRecursively does).
		public bool activeInHierarchy { get { return mActive; } }
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in mTransform.Subtree()) t.mGameObject.mActive = state;
			Engine.Refresh(this, true);
		}

		public Component AddComponent(System.Type componentType)
		{
			Component c = (Component)System.Activator.CreateInstance(componentType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			foreach (Transform t in mTransform.Subtree())
			{
				if (!includeInactive && !t.mGameObject.activeInHierarchy) continue;
				foreach (Component c in t.mGameObject.mComponents)
					if (!c.mDestroyed && c is T) list.Add((T)c);
			}
			return list.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.sObjects)
			{
				if (go.mDestroyed || go.mTransform.mParent != null || go.mTransform.name != path[0]) continue;
				Transform t = path.Length == 1 ? go.mTransform : go.mTransform.Find(string.Join("/", path, 1, path.Length - 1));
				if (t != null && t.mGameObject.activeInHierarchy) return t.mGameObject;
			}
			if (name.Contains("/")) return null;
			foreach (GameObject go in Engine.sObjects)
				if (!go.mDestroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.sObjects)
				if (!go.mDestroyed && go.mTag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			// Capsule and Cylinder get a MeshCollider in this stub, while Unity gives both a
			// CapsuleCollider.
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
			else go.AddComponent<MeshCollider>();
			return go;
		}
	}
}
