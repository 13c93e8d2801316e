/*
 * Frees unused assets and forces a garbage collection when the scene wakes.
 */
using UnityEngine;

public class LoadingBlankScene : MonoBehaviour {

	private void Awake()
	{
        Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
