/*
 * Each time the object is enabled, plays a squash-and-stretch: scale to 90%×85%, then 98.5%×100%,
 * then 110%×120%, then back to the scale it had on enable, taking 0.26 s in total.
 */
using UnityEngine;
using DG.Tweening;

public class ShowBounceWhenEnable : MonoBehaviour {
    void OnEnable() {
        var initScale = gameObject.transform.localScale;
        var sequence = DOTween.Sequence();
        sequence.Append(gameObject.transform.DOScale(new Vector3(initScale.x * 0.9f, initScale.y * 0.85f, 1), 0.1f));
        sequence.Append(gameObject.transform.DOScale(new Vector3(initScale.x * 0.985f, initScale.y * 1.0f, 1), 0.04f ));
        sequence.Append(gameObject.transform.DOScale(new Vector3(initScale.x * 1.1f, initScale.y * 1.2f, 1), 0.06f));
        sequence.Append(gameObject.transform.DOScale(initScale, 0.06f) );
    }
}
