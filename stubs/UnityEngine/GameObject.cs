// Stand-in for UnityEngine.GameObject (Unity's engine is not here): components, activation with
// Unity's lifecycle, Find, SendMessage, and blank placeholders for the objects that the
// missing scene and prefab files would hold (see EngineLoop).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsPlaceholder;
		internal SceneData m_Scene;
		internal Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, SceneManager.ActiveSceneData) { }

		internal GameObject(string name, SceneData scene)
		{
			m_Name = name ?? "";
			m_Scene = scene;
			m_Transform = new Transform();
			AttachComponent(m_Transform);
			if (scene != null) scene.roots.Add(this);
		}

		/// <summary>A blank placeholder for an object that a missing scene or prefab file would hold.</summary>
		internal static GameObject NewPlaceholder(string name, Transform parent, SceneData scene)
		{
			GameObject go = new GameObject(name, parent != null ? null : scene);
			go.m_IsPlaceholder = true;
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public Transform transform
		{
			get
			{
				if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
				return m_Transform;
			}
		}
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Scene scene { get { return new Scene(transform.root.gameObject.m_Scene); } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
				{
					if (!t.gameObject.m_ActiveSelf) return false;
					if (t.parent == null) return t.gameObject.m_Scene != null && t.gameObject.m_Scene.isLoaded;
				}
				return false;
			}
		}

		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) EngineLoop.ActivationChanged(this, now);
		}

		internal void MoveToScene(SceneData scene)
		{
			if (m_Scene != null) m_Scene.roots.Remove(this);
			m_Scene = scene;
			if (scene != null && !scene.roots.Contains(this)) scene.roots.Add(this);
		}

		internal void AttachComponent(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)a;
				foreach (Type need in new Type[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && FindComponent(need) == null && !need.IsAbstract) AddComponent(need);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			// A placeholder object gives a new component of any concrete type asked for, unlike
			// Unity, where GetComponent returns null for a type the object lacks.
			if (c == null && m_IsPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				c = AddComponent(type);
				// the missing scene file carried it: it woke with the scene, though the game may have hidden its object since
				EngineLoop.WakeCarried(c);
			}
			return c;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			if (all.Length > 0) return all[0];
			// When no component is found below, a placeholder adds one through GetComponent,
			// unlike Unity, which returns null.
			if (m_IsPlaceholder) return GetComponent<T>();
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.ActiveChain) return;
			foreach (Component c in go.m_Components)
				if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
			foreach (Transform child in go.transform.m_Children)
				if (!child.m_Destroyed) CollectInChildren(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			// Every object up the chain is searched, active or not, unlike Unity, whose
			// GetComponentInParent<T>() without includeInactive skips components on inactive
			// objects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = (T)(object)t.gameObject.FindComponent(typeof(T));
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>Finds an active object by name or path in the loaded scenes; a missing one is made as a blank placeholder (the scene file that would hold it is not here).</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			string first = path;
			string rest = null;
			int slash = path.IndexOf('/');
			if (slash >= 0) { first = path.Substring(0, slash); rest = path.Substring(slash + 1); }
			foreach (SceneData s in SceneManager.SearchOrder())
			{
				GameObject found = FindActive(s, first, slash >= 0);
				if (found == null) continue;
				if (rest == null) return found;
				Transform t = found.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			SceneData active = SceneManager.ActiveSceneData;
			if (active == null) return null;
			Transform under = null;
			foreach (GameObject root in active.roots)
				if (root.m_IsPlaceholder && !root.m_Destroyed && root.activeInHierarchy) { under = root.transform; break; }
			GameObject made = NewPlaceholder(first, under, active);
			EngineLoop.RunPendingLifecycle(made);
			return rest == null ? made : made.transform.Find(rest).gameObject;
		}

		static GameObject FindActive(SceneData s, string name, bool rootOnly)
		{
			foreach (GameObject root in s.roots.ToArray())
			{
				if (root.m_Destroyed || !root.activeInHierarchy) continue;
				if (root.name == name) return root;
				if (rootOnly) continue;
				GameObject found = FindActiveBelow(root.transform, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject FindActiveBelow(Transform t, string name)
		{
			foreach (Transform c in t.m_Children)
			{
				if (c.m_Destroyed || !c.gameObject.m_ActiveSelf) continue;
				if (c.name == name) return c.gameObject;
				GameObject found = FindActiveBelow(c, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>An active object with the tag; missing, the object of the scene file carrying it is a blank placeholder (as Find makes one), named after the tag.</summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			if (all.Length > 0) return all[0];
			GameObject made = Find(tag);
			if (made == null || !made.m_IsPlaceholder) return null;
			made.tag = tag;
			return made;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (SceneData s in SceneManager.SearchOrder())
				foreach (GameObject root in s.roots.ToArray())
					foreach (Transform t in root.GetComponentsInChildren<Transform>())
						if (t.gameObject.tag == tag) list.Add(t.gameObject);
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineLoop.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
