/*
 * Extension methods that save, read, remove and test for a GameObject's transform values, or
 * arbitrary keyed values on any UnityEngine.Object, in the shared DataManager singleton. Each key
 * is the object's GetHashCode() followed by a fixed bracketed suffix, so the same object always
 * maps to the same slot. For a hash of 12345, the local position key is
 * "12345[SavedLocalPosition]". A value must be saved before the matching getter is called, because
 * each getter casts the stored object straight to Vector3 or Quaternion.
 */
using UnityEngine;


internal static class DataManagerShortcuts
{

	/// <summary>
	/// Stores localPosition, which is relative to the parent, so it stays valid only while the
	/// object keeps the same parent.
	/// </summary>
	public static void SaveCurrentLocalPosition(this GameObject target)
	{
		DataManager.GetInstance().SaveUserData(target.GetHashCode()+"[SavedLocalPosition]", target.transform.localPosition);
	}
	
	/// <summary>
	/// Unboxes the stored value, so whatever was saved under this key must be a Vector3.
	/// </summary>
	public static Vector3 GetSavedLocalPositon(this GameObject target)
	{
		return (Vector3)DataManager.GetInstance().GetUserData(target.GetHashCode()+"[SavedLocalPosition]");
	}
	
	public static void DeleteSavedLocalPositon(this GameObject target)
	{
		DataManager.GetInstance().RemoveUserData(target.GetHashCode()+"[SavedLocalPosition]");
	}
	/// <summary>
	/// Call this before GetSavedLocalPositon to see whether a value was ever saved or has since
	/// been deleted.
	/// </summary>
	public static bool ContainsSavedLocalPositon(this GameObject target)
	{
		return DataManager.GetInstance().ContainsUserData(target.GetHashCode()+"[SavedLocalPosition]");
	}

	/// <summary>
	/// target.gameObject on a GameObject is the object itself, so this key matches the one
	/// ContainsSavedPositon builds from target directly.
	/// </summary>
	public static void SaveCurrentPosition(this GameObject target)
	{
		DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode()+"[SavedPosition]", target.transform.position);
	}
	
	public static Vector3 GetSavedPositon(this GameObject target)
	{
		return (Vector3)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode()+"[SavedPosition]");
	}

	public static void DeleteSavedPositon(this GameObject target)
	{
		DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode()+"[SavedPosition]");
	}

	public static bool ContainsSavedPositon(this GameObject target)
	{
		return DataManager.GetInstance().ContainsUserData(target.GetHashCode()+"[SavedPosition]");
	}


	public static void SaveCurrentLocalScale(this GameObject target)
	{
		DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode()+"[SavedLocalScale]", target.transform.localScale);
	}
	
	public static Vector3 GetSavedLocalScale(this GameObject target)
	{
		return (Vector3)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode()+"[SavedLocalScale]");
	}

	public static void DeleteSavedLocalScale(this GameObject target)
	{
		DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode()+"[SavedLocalScale]");
	}
	
	public static bool ContainsSavedLocalScale(this GameObject target)
	{
		return DataManager.GetInstance().ContainsUserData(target.GetHashCode()+"[SavedLocalScale]");
	}


	/// <summary>
	/// lossyScale is the world scale. It is stored so it can be read back, but none of these
	/// methods apply it to the transform.
	/// </summary>
	public static void SaveCurrentLossyScale(this GameObject target)
	{
		DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode()+"[SavedLossyScale]", target.transform.lossyScale);
	}
	
	public static Vector3 GetSavedLossyScale(this GameObject target)
	{
		return (Vector3)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode()+"[SavedLossyScale]");
	}
	
	public static void DeleteSavedLossyScale(this GameObject target)
	{
		DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode()+"[SavedLossyScale]");
	}
	
	public static bool ContainsSavedLossyScale(this GameObject target)
	{
		return DataManager.GetInstance().ContainsUserData(target.GetHashCode()+"[SavedLossyScale]");
	}

	/// <summary>
	/// Rotations are stored as Quaternion, so the matching getter must cast to Quaternion and not
	/// to Vector3.
	/// </summary>
	public static void SaveCurrentLocalRotation(this GameObject target)
	{
		DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode()+"[SavedLocalRotation]", target.transform.localRotation);
	}
	
	public static Quaternion GetSavedLocalRotation(this GameObject target)
	{
		return (Quaternion)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode()+"[SavedLocalRotation]");
	}
	
	public static void DeleteSavedLocalRotation(this GameObject target)
	{
		DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode()+"[SavedLocalRotation]");
	}
	
	public static bool ContainsSavedLocalRotation(this GameObject target)
	{
		return DataManager.GetInstance().ContainsUserData(target.GetHashCode()+"[SavedLocalRotation]");
	}

	public static void SaveCurrentRotation(this GameObject target)
	{
		DataManager.GetInstance().SaveUserData(target.gameObject.GetHashCode()+"[SavedRotation]", target.transform.rotation);
	}
	
	public static Quaternion GetSavedRotation(this GameObject target)
	{
		return (Quaternion)DataManager.GetInstance().GetUserData(target.gameObject.GetHashCode()+"[SavedRotation]");
	}
	
	public static void DeleteSavedRotation(this GameObject target)
	{
		DataManager.GetInstance().RemoveUserData(target.gameObject.GetHashCode()+"[SavedRotation]");
	}
	
	public static bool ContainsSavedRotation(this GameObject target)
	{
		return DataManager.GetInstance().ContainsUserData(target.GetHashCode()+"[SavedRotation]");
	}

	// user data.
	public static void SaveUserData(this Object target, object key, object value)
	{
		DataManager.GetInstance().SaveUserData(target.GetHashCode()+"[SavedUserData]"+key, value);
	}
	
	/// <summary>
	/// Returns whatever DataManager holds for the built key, and the caller has to cast it. Values
	/// must be read through the same Object they were saved on.
	/// </summary>
	public static object GetUserData(this Object target, object key)
	{
		return DataManager.GetInstance().GetUserData(target.GetHashCode()+"[SavedUserData]"+key);
	}
	
	public static void RemoveUserData(this Object target, object key)
	{
		DataManager.GetInstance().RemoveUserData(target.GetHashCode()+"[SavedUserData]"+key);
	}
	public static bool ContainsUserData(this Object target, object key)
	{
		return DataManager.GetInstance().ContainsUserData(target.GetHashCode()+"[SavedUserData]"+key);
	}
}
