/*
 * Holds the string names shared by the character code: the model names that NPCManager's index
 * table and ModelConfig use, and the dress-up categories.
 */
using UnityEngine;

/*
 * 模型的名字(ModelConfig的key)和换装类别
 */
public class ModelBase : MonoBehaviour
{
	public const string kModelLibby = "libby";
	public const string kModelBella = "bella";
	public const string kModelNina = "nina";
	public const string kModelFguest1 = "fguest001";
	public const string kModelFguest2 = "fguest002";
	public const string kModelFguest3 = "fguest003";
	public const string kModelMguest1 = "mguest001";
	public const string kModelMguest2 = "mguest002";

	/// <summary>
	/// Each category is both a key of Model's saved dress-up data and the Spine slot whose
	/// attachment it swaps.
	/// </summary>
	public const string kLibbyHair = "libby_hair";
	public const string kLibbyHat = "libby_hat";
	public const string kLibbyMask = "libby_mask";
	public const string kLibbyDress = "libby_dress";
	public const string kLibbyShoes = "libby_shoes";
}
