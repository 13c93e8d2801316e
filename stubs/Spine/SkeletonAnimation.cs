// Stand-in for spine-unity's SkeletonAnimation (namespace Spine.Unity), the component that renders and
// animates a Spine skeleton: nothing is drawn; each frame its Update moves its AnimationState on by the
// simulated clock's deltaTime times timeScale. No skeleton data asset is loaded (see Skeleton.cs).
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour, IStateText
	{
		[NonSerialized] public Skeleton skeleton;
		[NonSerialized] public AnimationState state;
		public float timeScale = 1f;

		public SkeletonAnimation() { Initialize(true); }

		/// <summary>Builds a new skeleton and animation state (dropping tracks, listeners and skin) if overwrite or none is built.</summary>
		public void Initialize(bool overwrite)
		{
			if (state != null && !overwrite) return;
			SkeletonData data = new SkeletonData();
			skeleton = new Skeleton(data);
			state = new AnimationState(data);
		}

		public void ClearState() { state.ClearTracks(); }

		void Update() { state.Update(Time.deltaTime * timeScale); }

		string IStateText.StateText
		{
			get
			{
				string text = state.Describe();
				if (skeleton.skinName != null) text += (text.Length > 0 ? ", " : "") + "skin " + skeleton.skinName;
				return text;
			}
		}
	}

	public static class SkeletonExtensions
	{
		public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
		{
			return spineGameObjectTransform.TransformPoint(Vector3.zero);
		}
	}
}
