// Stand-in for UnityEngine.ScriptableObject (Unity's engine is not here): a data asset of the game.
// The asset files are not here: Resources.Load of a ScriptableObject class gives a new one holding
// its fields' initial values.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
