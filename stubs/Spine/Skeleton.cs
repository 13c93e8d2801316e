// Stand-in for Spine's runtime (spine-csharp, namespace Spine): the skeleton keeps the skin and colour
// it is given. No skeleton data is loaded: any animation name gives an animation of the placeholder
// length, and every bone sits at the skeleton's origin.
namespace Spine
{
	public class SkeletonData
	{
		internal const float PlaceholderLength = 1f;

		public Animation FindAnimation(string animationName)
		{
			return new Animation(animationName, PlaceholderLength);
		}
	}

	public class Skeleton
	{
		public SkeletonData data;
		public float a = 1f;
		internal string skinName;

		internal Skeleton(SkeletonData data) { this.data = data; }

		public void SetSkin(string skinName) { this.skinName = skinName; }

		public Bone FindBone(string boneName) { return new Bone(); }
	}

	public class Bone
	{
	}
}
