/*
 * Runs looping DOTween tweens that swing, shake or float a GameObject. Each effect tags its
 * Sequence with a fixed string id, kills any tween with that id before building a new one, and is
 * stopped by killing that id, so at most one tween per effect runs at a time across all objects.
 * The rotation effects use a rotation saved through DataManagerShortcuts when one can be read, and
 * the current rotation otherwise. The floating effect saves the current position first. Each
 * OnKill handler puts the object back on that base.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace WelneVan
{
public static class AnimationHelper
{

    public const string ClockSwingAnimName = "ClockSwingAction";
    //Clock - Small clock swing and Big clock shake
    public static void PlayClockSwingAction(GameObject go, float duration = 0.8f, int repeatTimes = -1)
    {

        // Killing by id first stops any running swing, on this or another object, and its OnKill
        // restores that object's rotation before the base rotation below is read.
        DOTween.Kill(ClockSwingAnimName);

        Sequence swingAction = DOTween.Sequence();
        Vector3 vec = go.transform.localRotation.eulerAngles;
        try
        {
          vec = DataManagerShortcuts.GetSavedLocalRotation(go).eulerAngles;
        }
        catch (Exception e)
        {
        }
        // The three steps split duration 1:2:1. With the default 0.8, the clock tilts to +10
        // degrees on z in 0.2 s, swings to -10 in 0.4 s, and returns to the base in 0.2 s.
        swingAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z + 10), duration / 4.0f));
        swingAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z - 10), duration / 2.0f));
        swingAction.Append(go.transform.DOLocalRotate(vec, duration / 4.0f));
        swingAction.SetId(ClockSwingAnimName);
        // A repeatTimes of -1 loops without end in DOTween, so the swing runs until its id is
        // killed.
        swingAction.SetLoops(repeatTimes);
        swingAction.OnKill(() =>
        {
            go.transform.localRotation = Quaternion.Euler(vec);
        });
            
    }



    public const string ShakeAnimName = "ShakeAnim";

    public static void PlayShakeAnim(GameObject go, float firstDelay = 0.0f, float duration = 0.6f, float interval = 6.0f, int repeatTimes = -1)
    {

        DOTween.Kill(ShakeAnimName);

        Sequence shakeAction = DOTween.Sequence();
        Vector3 vec = go.transform.localRotation.eulerAngles;
        try
        {
            vec = DataManagerShortcuts.GetSavedLocalRotation(go).eulerAngles;
        }
        catch (Exception e)
        {
        }
        shakeAction.SetDelay(firstDelay);
        // Nine steps of duration/9 each, with z offsets of 8, 4, 2 and 1 that fade out before the
        // return to the base. At the default 0.6, each step takes about 0.067 s.
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z + 8), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z - 8), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z + 4), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z - 4), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z + 2), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z - 2), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z + 1), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(new Vector3(vec.x, vec.y, vec.z - 1), duration / 9.0f));
        shakeAction.Append(go.transform.DOLocalRotate(vec, duration / 9.0f));
        // This pause sets the loop period: with the defaults, 0.6 s of shaking followed by 6 s of
        // rest.
        shakeAction.AppendInterval(interval);
        shakeAction.SetId(ShakeAnimName);
        shakeAction.SetLoops(repeatTimes);
        shakeAction.OnKill(() =>
        {
            go.transform.localRotation = Quaternion.Euler(vec);
        });

    }
    public static void StopShakeAnim()
    {
        DOTween.Kill(ShakeAnimName);
    }

    public const string SuspenAnimName = "ZSuspenAction";
    public static void PlaySuspenAnim(GameObject go)
    {
        DOTween.Kill(SuspenAnimName);

        Sequence suspenAction = DOTween.Sequence();
        // The position is saved before the sequence is built, so the second move and the OnKill
        // handler both return to this start point.
        DataManagerShortcuts.SaveCurrentLocalPosition(go);

        Vector3 currentPos = go.transform.localPosition;
        // Rises 15 local units over 1 s, then sinks back over 1 s, repeating without end.
        suspenAction.Append(go.transform.DOLocalMove(new Vector3(currentPos.x, currentPos.y + 15, currentPos.z), 1.0f));
        suspenAction.Append(go.transform.DOLocalMove(DataManagerShortcuts.GetSavedLocalPositon(go), 1.0f));
        suspenAction.SetLoops(-1).Play();
        suspenAction.OnKill(() =>
        {
            try
            {
                go.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(go);
            }
            catch (Exception e)
            {

            }
        });
        suspenAction.SetId(SuspenAnimName);
    }

    public static void StopSuspenAnim()
    {
        DOTween.Kill(SuspenAnimName);
    }
}
}
