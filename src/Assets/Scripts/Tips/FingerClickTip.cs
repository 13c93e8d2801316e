/*
 * Shows a blinking finger at clickPos + offset as a tip; Start keeps the object hidden until a tip
 * is played. MainAction, reached through the inherited PlayTip, fades the sprite in and out
 * tipCount times. After that it either waits restartDelay and starts over when repeatForver is
 * set, or hides the object.
 */
using DG.Tweening;
using UnityEngine;

public class FingerClickTip : TipActionBase {
    public Vector3 clickPos;    // 手指的位置
    public float FingerClickInterval = 0.4f;    // 按下与弹起的间隔
    public Vector3 offset = new Vector3(0.08f, 0, 0);

    public float FingerInterval;    // 前半部分的时间间隔

    UISprite _finger;

    void Awake() {
        _finger = GetComponent<UISprite>();
    }
    void Start() {
        _finger.alpha = 0;
        gameObject.SetActive(false);
    }

    protected override void MainAction() {
        s2 = DOTween.Sequence();
        s2.AppendCallback(() => {
            gameObject.transform.position = clickPos + offset;
            gameObject.SetActive(true);
            _finger.alpha = 0;
        });
        s2.Append(DOTween.To(() => _finger.alpha, x => _finger.alpha = x, 1, FingerClickInterval));

        s2.Append(DOTween.To(() => _finger.alpha, x => _finger.alpha = x, 0, FingerClickInterval));

        // Each loop is two FingerClickInterval fades, so 0.4 s with tipCount 3 gives a 2.4 s
        // round.
        s2.SetLoops(tipCount);
        s2.OnComplete(() => {
            if (repeatForver) {
                s3 = DOTween.Sequence();
                s3.AppendInterval(restartDelay);
                s3.OnComplete(() => { MainAction(); s3 = null; });
            } else {
                s2.Kill();
                s2 = null;
                gameObject.SetActive(false);
            }
        });

    }

    /// <summary>
    /// 播放点击的动画
    /// </summary>
    public void PlayClickTip() {
        PlayTip();
    }

    /// <summary>
    /// 停止点击动画
    /// </summary>
    public void StopClickTip() {
        StopTip();
        // Alpha is reset and the object hidden after StopTip, so the finger disappears at once.
        _finger.alpha = 0;
        gameObject.SetActive(false);
    }
}
