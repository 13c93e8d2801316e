/*
 * Keeps key-value data in three scopes: one global Hashtable, plus one Hashtable per scene name
 * for scene data and another for module ("user") data. The singleton subscribes to SceneManager
 * events in its constructor. A non-additive load or an active-scene change creates the new scene's
 * tables if they are absent, and an unload clears and drops that scene's tables. Every scene and
 * module accessor looks up its table by the active scene's name at call time, so the same key
 * reaches different data once the active scene changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// 数据管理器
/// 游戏的全部数据访问操作都应通过本对象访问。
/// 几个概念：
/// 全局数据，场景数据，模块数据
/// 全局数据：任何地方都可以存取的数据。
/// 场景数据：场景加载后，场景对象所能存取的数据。
/// 模块数据：只有当前界面模块才能存取的数据。
/// （模块一般是指由多个控件合成的功能，比如登录对话框功能，菜单选择功能，计时器小组件功能。）
/// 三者之间的关系：模块与场景有可能互相依赖，而场景和场景必须互相独立。
/// </summary>
public class DataManager
{
	public static DataManager GetInstance()
	{
		return s_Instance;
	}

	public static DataManager instance
	{
		get
		{
			return s_Instance;
		}
	}

	/// <summary>
	/// Runs once, from the static field initializer. The tables for the scene that is already
	/// active are seeded here, because sceneLoaded is not raised for a scene loaded before the
	/// handlers were subscribed.
	/// </summary>
	private DataManager()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.sceneUnloaded += OnSceneUnloaded;
		SceneManager.activeSceneChanged += OnActiveSceneChanged;
		m_GlobleData = new Hashtable();
		m_SceneDataDictionary = new Dictionary<object, Hashtable>();
		m_UserDataDictionary = new Dictionary<object, Hashtable>();
		m_SceneDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
		m_UserDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// Additively loaded scenes get no tables here. They receive them through
		// OnActiveSceneChanged once they become active, or lazily on the first Save call.
		if (mode != LoadSceneMode.Additive)
		{
			if (!m_SceneDataDictionary.ContainsKey(scene.name))
			{
				m_SceneDataDictionary[scene.name] = new Hashtable();
			}

			if (!m_UserDataDictionary.ContainsKey(scene.name))
			{
				m_UserDataDictionary[scene.name] = new Hashtable();
			}
		}
	}

	private void OnActiveSceneChanged(Scene previous, Scene next)
	{
		OnSceneLoaded(next, LoadSceneMode.Single);
	}

	private void OnSceneUnloaded(Scene scene)
	{
		// Tables are keyed by scene name, so two loaded scenes with the same name share one table,
		// and unloading either of them drops it.
		if (m_SceneDataDictionary.ContainsKey(scene.name))
		{
			m_SceneDataDictionary[scene.name].Clear();
			m_SceneDataDictionary.Remove(scene.name);
		}
		
		if (m_UserDataDictionary.ContainsKey(scene.name))
		{
			m_UserDataDictionary[scene.name].Clear();
			m_UserDataDictionary.Remove(scene.name);
		}
	}

	public void SaveGlobleData(object key, object value)
	{
		m_GlobleData[key] = value;
	}

	public object GetGlobleData(object key)
	{
		// Hashtable returns null for a missing key, so null means either absent or a stored null;
		// ContainsGlobleData tells the two apart.
		return m_GlobleData[key];
	}

	public void RemoveGlobleData(object key)
	{
		m_GlobleData.Remove(key);
	}

	public void ClearGlobleData()
	{
		m_GlobleData.Clear();
	}

	public bool ContainsGlobleData(object key)
	{
		return m_GlobleData.ContainsKey(key);
	}

	public void SaveSceneData(object key, object value)
	{
		if (!m_SceneDataDictionary.ContainsKey(SceneManager.GetActiveScene().name))
		{
			m_SceneDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
		}
		
		m_SceneDataDictionary[SceneManager.GetActiveScene().name][key] = value;
	}

	public object GetSceneData(object key)
	{
		// Unlike SaveSceneData, this does not create the table. If none exists for the active
		// scene's name, the Dictionary indexer throws KeyNotFoundException, and the same holds for
		// the other scene and user readers.
		return m_SceneDataDictionary[SceneManager.GetActiveScene().name][key];
	}

	public void RemoveSceneData(object key)
	{
		m_SceneDataDictionary[SceneManager.GetActiveScene().name].Remove(key);
	}

	public void ClearSceneData()
	{
		m_SceneDataDictionary[SceneManager.GetActiveScene().name].Clear();
	}

	public bool ContainsSceneData(object key)
	{
		return m_SceneDataDictionary[SceneManager.GetActiveScene().name].ContainsKey(key);
	}

	public void SaveUserData(object key, object value)
	{
		if (!m_UserDataDictionary.ContainsKey(SceneManager.GetActiveScene().name))
		{
			m_UserDataDictionary[SceneManager.GetActiveScene().name] = new Hashtable();
		}
		
		m_UserDataDictionary[SceneManager.GetActiveScene().name][key] = value;
	}

	public object GetUserData(object key)
	{
		return m_UserDataDictionary[SceneManager.GetActiveScene().name][key];
	}

	public void RemoveUserData(object key)
	{
		m_UserDataDictionary[SceneManager.GetActiveScene().name].Remove(key);
	}

	public bool ContainsUserData(object key)
	{
		return m_UserDataDictionary[SceneManager.GetActiveScene().name].ContainsKey(key);
	}

	private Hashtable m_GlobleData; // 全局数据
	private Dictionary<object, Hashtable> m_SceneDataDictionary; // 场景数据字典
	private Dictionary<object, Hashtable> m_UserDataDictionary; // 模块数据字典
	private static readonly DataManager s_Instance = new DataManager();
}
