using UnityEngine;

/// <summary>
/// 文本数字跳跃效果
/// </summary>
[RequireComponent (typeof (UILabel))]
public class JumpyNumber : MonoBehaviour {
	/// <summary>
	/// 当前值
	/// </summary>
	protected int mValue;
	/// <summary>
	/// 刻度时间计时
	/// </summary>
	protected float mTickDelta;
	/// <summary>
	/// 值文本
	/// </summary>
	protected UILabel mValueLab;

	/// <summary>
	/// 刻度时间
	/// </summary>
	public float TickTime = 0.1f;
	/// <summary>
	/// 目标值
	/// </summary>
	public int ResultValue;
	/// <summary>
	/// 跳跃系数
	/// </summary>
	public float JumpyFactor = 0.2f;
	/// <summary>
	/// 前缀字符串
	/// </summary>
	public string PrefixStr = string.Empty;
	/// <summary>
	/// 后缀字符串
	/// </summary>
	public string SuffixStr = string.Empty;

	void Start () {
		mValueLab = GetComponent<UILabel> ();
		// When ResultValue already equals the start value, Update never writes the label, so it is
		// written here once.
		if (ResultValue == mValue)
			mValueLab.text = PrefixStr + mValue.ToString () + SuffixStr;

	}
	
	void Update () {
		// 改变文本
		mTickDelta += Time.deltaTime;
		if (mTickDelta > TickTime) {
			mTickDelta = 0.0f;
			if (ResultValue != mValue) {
				int deltaValue= ResultValue - mValue;
				// The step is JumpyFactor of the remaining gap, truncated, but at least 1 so the
				// count always arrives. With a gap of 50 and a factor of 0.2 the step is 10; with
				// a gap of 3, 0.6 truncates to 0 and is raised to 1.
				int delta = Mathf.Max (1, (int)(Mathf.Abs(deltaValue) * JumpyFactor));
				// deltaValue is nonzero here, so this division gives exactly +1 or -1 and restores
				// the sign.
				delta *= deltaValue/ Mathf.Abs (deltaValue);
				mValue += delta;
				mValueLab.text = PrefixStr + mValue.ToString () + SuffixStr;
				if (!Common.IsPlaySoundEffect ("Common:clock")) {
					Common.PlaySoundEffect ("Common:clock");
				}
			}
		}
	}

	/// <summary>
	/// 设置当前值,可用于初始赋值
	/// </summary>
	/// <param name="v">V.</param>
	public void SetCurValue(int v){
		mValue = v;
		if (mValueLab == null)
			mValueLab = GetComponent<UILabel> ();
		mValueLab.text = PrefixStr + mValue.ToString () + SuffixStr;
	}
}
