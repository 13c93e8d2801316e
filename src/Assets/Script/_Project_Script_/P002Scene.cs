/*
 * Registers page P002 on the shared page base with no behaviour of its own: each lifecycle
 * override only forwards to the base class, and the page number it reports is P002.
 */
using UnityEngine;

public class P002Scene : PBase
{
    public P002Scene()
    {

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperStart()
    {
        base.SuperStart();

    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();

    }

    //场景清理
    protected override void SuperDestroy()
    {
        base.SuperDestroy();

    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P002;
    }
}
