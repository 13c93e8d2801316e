/*
 * Sets up a dress-up page: on awake it loads a model, makes its skeleton fully transparent and
 * builds the clothing scroll menu for one dress mode under a game number key. Once loading
 * finishes, the model is revealed over half a second and a star is shown. The scroll menu is
 * hidden while a snapshot is being taken and shown again when the snapshot closes.
 */
using UnityEngine;
using DG.Tweening;

public class P001Scene : DressLayer
{
    public P001Scene()
    {

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        //载入模型
        m_curModel = initModel(ModelBase.kModelLibby);
        if (m_curModel != null)
        {
            //先隐藏,等场景完成显示渐出
            m_curModel.getSkeletonAnimation().skeleton.a = 0;
        }

        //设置服装为libby服装
        initScrollMenu(eDressMode.eDressLibby);
        //设置游戏number所对应的key;
        m_scrollMenu.setGameNumberKey("p001_libbydress");
    }

    protected override void SuperStart()
    {
        base.SuperStart();
        GameUtils.SetBoxcolliderEnable(m_curModel.gameObject, true);
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
        displayCurrentModel(0.5f); //libby换装完成再次显示
        m_commonUI.showStar(true, 1.0f, false);
    }

    //场景清理
    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P001;
    }

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();

        //隐藏服装板
        if (m_scrollMenu != null)
        {
            // Deactivating the menu's GameObject keeps it hidden until OnNotifySnapshotClose turns
            // it back on.
            m_scrollMenu.gameObject.SetActive(false);
        }
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();

        //显示服装板
        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(true);
        }
    }
}
