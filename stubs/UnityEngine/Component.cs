// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity's engine is not here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { Alive(); return m_GameObject; } }
		public Transform transform { get { Alive(); return m_GameObject == null ? null : m_GameObject.m_Transform; } }

		void Alive()
		{
			if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public override string name
		{
			get { return m_GameObject == null ? m_Name : m_GameObject.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value; }
		}

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		/// <summary>
		/// A tag that is not defined just compares unequal in this stub, whereas Unity logs an
		/// error that the tag is not defined.
		/// </summary>
		public bool CompareTag(string t) { return gameObject.tag == t; }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}
}
