/*
 * Fades the child widget named "Widget" between transparent and opaque over 0.6 seconds with
 * DOTween, then calls the optional callback when each tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class LoadingFade01 : LoadingFade
{
	protected UIWidget mWidget;

	public override void Init()
	{
		mWidget = WJUtils.FindComponent<UIWidget>(gameObject, "Widget");
		// Init must run before either fade, since both tween mWidget.
		mWidget.alpha = 0.0f;
	}

	public override void FadeIn(ED_Void callback)
	{
		DOTween.To(() => mWidget.alpha, 
		           (float a) => mWidget.alpha = a, 
		           1.0f, 
		           0.6f)
			.OnComplete(() => { if (callback != null) callback(); });
	}

	public override void FadeOut(ED_Void callback)
	{
		DOTween.To(() => mWidget.alpha, 
		           (float a) => mWidget.alpha = a, 
		           0.0f, 
		           0.6f)
			.OnComplete(() => { if (callback != null) callback(); });
	}
}
