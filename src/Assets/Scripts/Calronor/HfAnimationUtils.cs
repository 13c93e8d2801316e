/*
 * Plays looping attention hints with DOTween: a double scale pulse on a GameObject, a
 * fade-and-slide of a UISprite between two points, and an Animator state followed by a timed
 * callback. Each Show method first calls its matching Stop or Hide method. It then builds an outer
 * sequence that waits startDelay and only then creates the inner sequence, which may loop without
 * end. The outer and inner sequences share one id, the target's hash code plus a suffix, so a
 * single DOTween.Kill with that id stops whichever one is alive. The scale hint keeps the target's
 * resting scale in per-object user data under "[OriginalScale]" so that stopping can put it back.
 */
using UnityEngine;
using DG.Tweening;

public class HfAnimationUtils
{
    /// <summary>
    /// 显示按钮缩放提示动画
    /// </summary>
    /// <param name="target"></param>
    /// <param name="scaleRatio">缩放比例</param>
    /// <param name="restartDelay">一次动画结束与下一次动画开始的间隔</param>
    public static void ShowScaleHint(GameObject target, float scaleRatio = 0.05f, float startDelay = 5f, bool isLoops = true, float restartDelay = 5f)
    {
        if (target == null)
        {
            return;
        }

        // Stopping first restores any scale left mid-pulse by an earlier hint, so the value saved
        // next is the resting scale rather than a scaled one.
        StopScaleHint(target);

        // The scale is only saved when absent, so a stored resting scale survives repeated calls.
        if (!target.ContainsUserData("[OriginalScale]"))
        {
            target.SaveUserData("[OriginalScale]", target.transform.localScale);
        }
        Vector3 savedScale = (Vector3)target.GetUserData("[OriginalScale]");

        Sequence sequence = DOTween.Sequence();
        sequence
            .AppendInterval(startDelay)
            .AppendCallback(() =>
            {
                // Each pulse is 0.1 s up, 0.2 s down and 0.1 s back, 0.4 s in all, and two pulses
                // run before restartDelay. With scaleRatio 0.05 and a scale of 1, the target goes
                // 1.05, 0.95, 1.0 twice.
                Sequence s = DOTween.Sequence();
                // When not looping, the saved scale is dropped at the end of the pulses, so a
                // later StopScaleHint does not reset the scale.
                s
                    .Append(target.transform.DOScale(savedScale * (1 + scaleRatio), 0.1f))
                    .Append(target.transform.DOScale(savedScale * (1 - scaleRatio), 0.2f))
                    .Append(target.transform.DOScale(savedScale * 1, 0.1f))
                    .Append(target.transform.DOScale(savedScale * (1 + scaleRatio), 0.1f))
                    .Append(target.transform.DOScale(savedScale * (1 - scaleRatio), 0.2f))
                    .Append(target.transform.DOScale(savedScale * 1, 0.1f))
                    .AppendCallback(() => { if (!isLoops) { target.RemoveUserData("[OriginalScale]"); } })
                    .AppendInterval(restartDelay)
                    .SetId(target.GetHashCode() + "ScaleHint");
                // SetLoops(-1) repeats the whole inner sequence, restartDelay included, until it
                // is killed by id.
                if (isLoops)
                {
                    s.SetLoops(-1);
                }
            })
            .SetId(target.GetHashCode() + "ScaleHint");
    }

    /// <summary>
    /// 停止按钮缩放提示动画
    /// </summary>
    /// <param name="target"></param>
    public static void StopScaleHint(GameObject target)
    {
        if (target == null)
        {
            return;
        }

        // This kills both the pending outer sequence and any running inner one, since they carry
        // the same id. The scale is then written back and the saved value cleared, so the next
        // Show saves afresh.
        DOTween.Kill(target.GetHashCode() + "ScaleHint");
        if (target.ContainsUserData("[OriginalScale]"))
        {
            target.transform.localScale = (Vector3)target.GetUserData("[OriginalScale]");
            target.RemoveUserData("[OriginalScale]");
        }
    }


    public static void ShowMoveHint(UISprite target, Vector3 startPosition, Vector3 endPosition, float startDelay = 5f, bool isLoops = true, float restartDelay = 5f)
    {
        if (target == null)
        {
            return;
        }

        // Hiding first kills an earlier hint with the same id. The sprite is then shown at
        // startPosition fully transparent, so nothing is visible during startDelay.
        HideMoveHint(target);
        target.gameObject.SetActive(true);
        target.color = new Color(target.color.r, target.color.g, target.color.b, 0);
        target.transform.position = startPosition;

        Sequence sequence = DOTween.Sequence();
        sequence
            .AppendInterval(startDelay)
            .AppendCallback(() =>
            {
                // Three rounds run, each a 0.2 s fade-in, a 1 s move to endPosition, a 0.2 s
                // fade-out and a jump back to startPosition, 4.2 s in all before restartDelay. The
                // target colours keep the red, green and blue read when this callback runs and
                // change only alpha.
                Sequence s = DOTween.Sequence();
                s
                    .Append(DOTween.To(() => target.color, x => target.color = x, new Color(target.color.r, target.color.g, target.color.b, 1), 0.2f))
                    .Append(target.transform.DOMove(endPosition, 1, false))
                    .Append(DOTween.To(() => target.color, x => target.color = x, new Color(target.color.r, target.color.g, target.color.b, 0), 0.2f))
                    .AppendCallback(() => { target.transform.position = startPosition; })

                    .Append(DOTween.To(() => target.color, x => target.color = x, new Color(target.color.r, target.color.g, target.color.b, 1), 0.2f))
                    .Append(target.transform.DOMove(endPosition, 1, false))
                    .Append(DOTween.To(() => target.color, x => target.color = x, new Color(target.color.r, target.color.g, target.color.b, 0), 0.2f))
                    .AppendCallback(() => { target.transform.position = startPosition; })

                    .Append(DOTween.To(() => target.color, x => target.color = x, new Color(target.color.r, target.color.g, target.color.b, 1), 0.2f))
                    .Append(target.transform.DOMove(endPosition, 1, false))
                    .Append(DOTween.To(() => target.color, x => target.color = x, new Color(target.color.r, target.color.g, target.color.b, 0), 0.2f))
                    .AppendCallback(() => { target.transform.position = startPosition; })
                    .AppendInterval(restartDelay)
                    .SetId(target.GetHashCode() + "MoveHint");
                if (isLoops)
                {
                    s.SetLoops(-1);
                }
            })
            .SetId(target.GetHashCode() + "MoveHint");
    }

    /// <summary>
    /// 停止移动提示动画
    /// </summary>
    /// <param name="target"></param>
    public static void HideMoveHint(UISprite target)
    {
        if (target == null)
        {
            return;
        }

        // Kills the outer and inner sequences through their shared id; position and alpha are left
        // as they are, but the sprite is deactivated.
        DOTween.Kill(target.GetHashCode() + "MoveHint");
        target.gameObject.SetActive(false);
    }

    /// <summary>
    /// 播放Animator动画
    /// </summary>
    /// <param name="target">动画对象</param>
    /// <param name="stateName">动画名称</param>
    /// <param name="completeCallback">动画完成回调</param>
    /// <param name="layer">动画所在层级</param>
    /// <param name="normalizedTime">动画开始时机</param>
    /// <param name="preDelTime">提前完成时间</param>
    public static void PlayAnimatorAnimation(Animator target, string stateName, TweenCallback completeCallback = null, int layer = 0, float normalizedTime = 0f, float preDelTime = 0f)
    {
        target.Play(stateName, layer, normalizedTime);
        // Update(0) applies the requested state at once without advancing time.
        target.Update(0);
        // The completion time comes from the controller's clip whose name equals stateName. If no
        // clip has that name, no sequence is created and completeCallback is never called.
        AnimationClip[] animationClips = target.runtimeAnimatorController.animationClips;
        foreach (AnimationClip ac in animationClips)
        {
            if (ac.name == stateName)
            {
                // Waits the clip length less preDelTime, so a 2 s clip with preDelTime 0.3 calls
                // back after 1.7 s; only the first matching clip is used.
                DOTween.Sequence()
                    .AppendInterval(ac.length - preDelTime)
                    .AppendCallback(() =>
                    {
                        target.Update(0);
                        if (completeCallback != null) { completeCallback(); }
                    });
                break;
            }
        }
    }
}
