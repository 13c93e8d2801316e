/*
 * Base for timed hint animations: PlayTip waits startDelay in one sequence and then calls
 * MainAction. Subclasses override MainAction to build their own sequences and keep them in the
 * shared fields.
 */
using UnityEngine;
using DG.Tweening;

public class TipActionBase : MonoBehaviour
{
    public float startDelay = 0f;
    public float duration = 0.5f;
    public int tipCount = 3;
    public float restartDelay = 3;
    [Header("如果为true，则以上设置只生效一次且无效，适合只播一次")]
    public bool repeatForver = true;

    protected Sequence s;
    protected Sequence s2;
    protected Sequence s3;

    // Use this for initialization
    void Start()
    {

    }

    protected virtual void StartAction()
    {
        s = DOTween.Sequence();
        s.AppendInterval(startDelay);
        s.OnComplete(delegate ()
        {
            MainAction();
        });
    }

    protected virtual void MainAction()
    {
        //子类重写
    }

    public virtual void PlayTip()
    {
        StartAction();
    }

    /// <summary>
    /// Kills whichever of the three sequences exist, but the fields keep their references
    /// afterwards.
    /// </summary>
    public virtual void StopTip()
    {
        if (s != null)
            s.Kill();
        if (s2 != null)
            s2.Kill();
        if (s3 != null)
            s3.Kill();
    }

}
