// Stand-in for EasyTouch (HedgehogTeam.EasyTouch), the touch-gesture library: the game's files only
// name the class (an alias), so it has no members of its own.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class EasyTouch : MonoBehaviour
	{
	}
}
