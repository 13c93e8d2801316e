// Stand-in for UnityEngine.Object (Unity's engine is not here): names, Instantiate (clones a hierarchy
// with its components), Destroy taking effect at the end of the frame, and destroyed objects that
// compare equal to null and convert to false, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		internal bool m_Destroyed;
		internal string m_Name = "";

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value ?? ""; }
		}

		/// <summary>
		/// The ID is the runtime's identity hash code, which two live objects can share, whereas
		/// Unity guarantees every object a unique instance ID.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return GetInstanceID(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// allowDestroyingAssets is ignored and the object is destroyed whatever it is, whereas
		/// Unity refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go == null) return;
			go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyScene);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in EngineLoop.AllLiveObjects(typeof(T))) return (T)o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.AllLiveObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static Object Instantiate(Object original) { return CloneObject(original, null, false, null); }

		public static Object Instantiate(Object original, Transform parent) { return CloneObject(original, parent, false, null); }

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return CloneObject(original, parent, instantiateInWorldSpace, null); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

		/// <summary>Copies the fields of an asset-like object (textures, materials...); components and game objects are cloned with their hierarchy.</summary>
		protected virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_Name = m_Name + "(Clone)";
			return copy;
		}

		static Object CloneObject(Object original, Transform parent, bool worldSpace, Dictionary<Object, Object> map)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null) return original.CloneAsset();

			map = new Dictionary<Object, Object>();
			EngineLoop.DeferLifecycle++;
			GameObject copy;
			try
			{
				copy = CloneTree(srcGo, map);
				copy.name = srcGo.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, worldSpace);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				}
				if (srcGo.m_IsPlaceholder && EngineLoop.Wiring != null) EngineLoop.Wiring(srcGo.name, copy);
			}
			finally { EngineLoop.DeferLifecycle--; }
			EngineLoop.RunPendingLifecycle(copy);
			Object result;
			map.TryGetValue(original, out result);
			return result ?? copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_IsPlaceholder = src.m_IsPlaceholder;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || IsNull(c)) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				go.AttachComponent(n);
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		// Unity copies the serialized fields of a component: its public fields.
		// The stand-ins' own components (NGUI widgets, Spine...) copy all their state.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			bool standIn = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					// The game's own components copy only public fields here, so a private field
					// marked [SerializeField] keeps its default in the clone, unlike Unity, which
					// copies it too.
					bool copy = standIn || f.IsPublic;
					if (!copy) continue;
					// Apart from Object references and the arrays and List<> values rebuilt by
					// Remap, reference values are shared with the source, whereas Unity gives the
					// clone its own copy of a serializable class instance.
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
			if (dst is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in (IList)value) l.Add(Remap(e, map));
				return l;
			}
			return value;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
