// Stand-in for the Unity engine's GameObject: components, activation, the life-cycle calls it triggers, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_selfActive = true;
		internal bool m_keepOnLoad;
		internal bool m_asset;
		readonly Transform m_transform;

		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_transform = new Transform();
			Attach(m_transform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return m_selfActive; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_asset) return false;
				for (Transform t = m_transform; t != null; t = t.parent)
					if (!t.gameObject.m_selfActive) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_selfActive == value) return;
			m_selfActive = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.m_engineGameObject = this;
			m_components.Add(c);
		}

		internal void ActivateTree() { Engine.Refresh(this); }

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Refresh(this, c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && c) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c) && c).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.m_asset) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.m_children)
				Collect(child.gameObject, type, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToList())
				if (c is MonoBehaviour mb && mb.enabled) received |= Engine.Call(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// The options argument is ignored here, so a missing receiver is never reported; Unity
		/// logs an error for RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
				if (mb.enabled) Engine.Call(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Engine.AllObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			foreach (Transform child in transform.m_children.ToList()) child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToList()) if (!(c is Transform)) c.DestroyNow();
			m_destroyed = true;
			m_transform.m_destroyed = true;
			if (transform.parent != null) transform.parent.m_children.Remove(transform);
			Engine.Unregister(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
