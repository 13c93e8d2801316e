/*
 * Animates a finger sprite that slides from startPos to endPos: it fades in, moves, fades out, and
 * the whole pass repeats tipCount times. Playback goes through the base class, whose start delay
 * then calls MainAction. StopFingerTip kills the sequences and any tweens on the transform or
 * sprite, then hides the sprite and puts it back at the start.
 */
using UnityEngine;
using DG.Tweening;

public class FingerMoveTip : TipActionBase
{
    public Vector3 startPos;
    public Vector3 endPos;

    private UISprite sp;

    public bool useFixedTime = false;
    [Tooltip("useFixedTime必须为false才能生效")]
    public float moveSpeed = 0.9f;

    public float alphaTime = 0.2f;

    // Use this for initialization
    void Awake()
    {
        sp = gameObject.GetComponent<UISprite>();
        sp.alpha = 0;
        gameObject.transform.position = startPos;
    }

    protected override void MainAction()
    {
        s2 = DOTween.Sequence();
        s2.AppendCallback(delegate
        {
            //重置放到循环回头
            gameObject.transform.position = startPos;
            sp.alpha = 0;
        });
        s2.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 1, 0.2f));
        if (useFixedTime)
        {
            s2.Append(gameObject.transform.DOMove(endPos, duration));
        }
        else
        {
            // In speed mode the time is the x/y distance divided by moveSpeed, so a 0.9 unit move
            // at the default speed of 0.9 takes 1 second; z is ignored.
            float tempDuration = Vector2.Distance(new Vector2(startPos.x, startPos.y), new Vector2(endPos.x, endPos.y)) / moveSpeed;
            s2.Append(gameObject.transform.DOMove(endPos, tempDuration));
        }
        s2.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 0, alphaTime));
        s2.OnComplete(delegate
        {
            if (repeatForver)
            {
                s3 = DOTween.Sequence();
                s3.AppendInterval(restartDelay);
                s3.OnComplete(delegate
                {
                    MainAction();
                    s3 = null;
                });
            }
            else
            {
                s2.Kill();
                s2 = null;
            }

        });
        // All tipCount passes finish before OnComplete runs, so the restart delay falls only
        // between rounds, not between passes.
        s2.SetLoops(tipCount);
    }


    public void PlayFingerTip()
    {
        PlayTip();
    }
    public void StopFingerTip()
    {
        StopTip();
        gameObject.transform.DOKill();
        sp.DOKill();
        sp.alpha = 0;
        gameObject.transform.position = startPos;
    }
}
