using UnityEngine;

// A component the whole game shares: made on first use on its own object "(singleton) <T>", which
// scene loads keep.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("(singleton) " + typeof(T).Name);
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<T>();
			}
			return s_instance;
		}
	}
}
