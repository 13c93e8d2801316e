// Stand-in for Spine's runtime (spine-csharp, namespace Spine): the skeleton keeps the skin and colour
// it is given, and the attachment set in each slot. No skeleton data is loaded: any animation name gives an animation of the placeholder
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
		internal readonly System.Collections.Generic.SortedDictionary<string, string> attachments = new System.Collections.Generic.SortedDictionary<string, string>();

		internal Skeleton(SkeletonData data) { this.data = data; }

		public void SetSkin(string skinName) { this.skinName = skinName; }

		/// <summary>Shows the attachment in the slot (none when null).</summary>
		public void SetAttachment(string slotName, string attachmentName)
		{
			if (attachmentName == null) attachments.Remove(slotName);
			else attachments[slotName] = attachmentName;
		}

		public Bone FindBone(string boneName) { return new Bone(); }
	}

	public class Bone
	{
	}
}
