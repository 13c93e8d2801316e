/*
 * Runs the dress-up page for the current model, from building the category scroll menu to the
 * end-of-page star sequence. Clicking an item or dropping one onto the model both lead to
 * changeDressup, which applies the item and rescores stars from m_changedCates. changeDressup
 * calls playParticle for the effects, sounds and model animation. initModel must run before the
 * other methods because nearly all of them use m_curModel, and displayCurrentModel assumes
 * initScrollMenu has already created m_scrollMenu. onClickNextButton ends the page: it sets
 * m_gameEnd, saves the model, plays a final animation, shows the earned stars and then loads P000.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class DressLayer : PBase
{
    /// <summary>
    /// Picks the menu set-up in initScrollMenu; its int value also forms the demo category id in
    /// displayCurrentModel, so eDressLibby (0) gives "dress_0".
    /// </summary>
    public enum eDressMode
    {
        eDressLibby,
        eDressPrincess,
        eDressPince,
        eDressBella,
        eDressPets,
    }

    protected eDressMode m_dressMode;
    /// <summary>
    /// Replaced on every initScrollMenu call; the previous menu's GameObject is destroyed first.
    /// </summary>
    protected ScrollDoubleLayer m_scrollMenu;
    /// <summary>
    /// Assigned by initModel and used by almost every handler, so it must be set before any menu
    /// event arrives.
    /// </summary>
    protected Model m_curModel;
    /// <summary>
    /// Counts changes that got past playParticle's early return; it is reset to 0 whenever it
    /// reaches 3.
    /// </summary>
    protected int m_changedDressCount;
    /// <summary>
    /// Set in onClickNextButton; once true, noOperationCallback plays no voice.
    /// </summary>
    protected bool m_gameEnd;
    /// <summary>
    /// Maps each category that has triggered playParticle to 1; the number of positive entries sets
    /// the star level in changeDressup.
    /// </summary>
    protected Dictionary<string, int> m_changedCates = new Dictionary<string, int>();
    protected Dictionary<string, Model> m_models = new Dictionary<string, Model>();
	/// <summary>
	/// True until the first delayed display, so the category demo plays only once.
	/// </summary>
	protected bool m_showUI = true;

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P001;
    }

    /// <summary>
    /// Empty by default; derived pages may override it.
    /// </summary>
    protected virtual void showModelChangeUI()
    {

    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
    }

    /// <summary>
    /// 初始化换装滚动栏
    /// </summary>
    /// <param name="mode"></param>
    protected void initScrollMenu(eDressMode mode)
    {
        // 隐藏当前正播放的粒子
        stopAllParticles();

		// The mode is stored before the menu is built, and displayCurrentModel later reads it back
		// for the demo id.
		m_dressMode = mode;
		// Destroys the old menu so repeated calls do not leave several menus stacked under mRight.
		if (m_scrollMenu != null) {
			GameObject.Destroy (m_scrollMenu.gameObject);
		}
		if (m_dressMode == eDressMode.eDressLibby) {
            m_scrollMenu = ScrollDoubleLayer.create(eDirection.eDirectionRight, this.mRight.transform);
			// The five Libby category keys are registered here, and changeDressup later compares
			// item categories against kLibbyHair from this same set.
			m_scrollMenu.initCategoryIcons(5, 20, 0, new string[]{ 
                ModelBase.kLibbyHair, 
                ModelBase.kLibbyHat,
                ModelBase.kLibbyMask,
                ModelBase.kLibbyDress,
                ModelBase.kLibbyShoes
            });
        }

        // Both handlers end in changeDressup: a click calls it directly, and a successful drop
        // calls it after the move tween.
        m_scrollMenu.setOnClick(new EventNormal(dressItemClicked));
        m_scrollMenu.setOnTouchEnded(new EventNormal(dressItemDragEnd));
        m_scrollMenu.updataCloseBtn();
    }

    /// <summary>
    /// 滚动栏项点击事件，可以选择装备
    /// </summary>
    /// <param name="item"></param>
    /// <param name="sender"></param>
    /// <returns></returns>
    protected bool dressItemClicked(ZJScrollItem item, DragObject sender)
    {
        string category = item.getUserString();
        // When the item reports selected, its tag is applied; otherwise 0 is sent, so a selected
        // item tagged 4 gives changeDressup(cat, 4) and an unselected one gives changeDressup(cat,
        // 0).
        bool isUnSelected = item.isSelected();
        int usertag = (isUnSelected == true ? item.getUserTag() : 0);

        changeDressup(category, usertag);
        return true;
    }

    protected void changeDressup(string category, int usertag)
    {
        // The change is skipped only when both the index and the current category already match,
        // so re-picking the worn hair while hair is the active category does nothing.
        int currentIndex = this.m_curModel.getCategorySelectedIndex(category);
        if (usertag != currentIndex || m_curModel.getCurCategory() != category)
        {
            this.m_curModel.changeDressUp(category, usertag, false);

            // Only positive tags trigger effects and show the Next button; a tag of 0 still
            // changes the model and rescores the stars.
            if (usertag > 0)
            {
                // Hair passes libbyHair true, which lets playParticle bypass its CanClick early
                // return.
                if (category == ModelBase.kLibbyHair)
                {
                    playParticle(category, true);
                }
                else
                {
                    playParticle(category);
                }
                this.m_commonUI.showNextBtn();
            }

            // The count equals the number of distinct categories recorded by playParticle, because
            // it stores only the value 1.
            var dressUpChangeedCount = 0;
            foreach (KeyValuePair<string, int> p in this.m_changedCates)
            {
                string sValue = p.Value.ToString();
                if (sValue == String.Empty)
                {
                    sValue = "0";
                }
                int iValue = int.Parse(sValue);

                if (iValue > 0)
                    dressUpChangeedCount++;
            }

            // Zero to two categories give 1 star, three or four give 2, and five or more give 3;
            // for example, hair, hat and dress make a count of 3 and give 2 stars.
            int starBase = 1;
            if (dressUpChangeedCount >= 3)
                starBase = 2;
            if (dressUpChangeedCount >= 5)
                starBase = 3;

            // Runs on every effective change, including tag-0 changes, so the star display always
            // follows the current count.
            m_commonUI.lightToStar(starBase, true, true);
        }
    }

    /// <summary>
    /// Stops the three change particles and two head particles found by name under mUIRoot; all
    /// five objects must exist there, or GetComponent is called on a missing object.
    /// </summary>
    protected void stopAllParticles()
    {
        ParticleSystem change01 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "change01").GetComponent<ParticleSystem>();
        ParticleSystem change02 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "change02").GetComponent<ParticleSystem>();
        ParticleSystem change03 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "change03").GetComponent<ParticleSystem>();
        change01.Stop();
        change02.Stop();
        change03.Stop();

        ParticleSystem head01 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "head01").GetComponent<ParticleSystem>();
        ParticleSystem head02 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "head02").GetComponent<ParticleSystem>();
        head01.Stop();
        head02.Stop();
    }

    /// <summary>
    /// 播放换装粒子特效以及音乐
    /// </summary>
    protected void playParticle(string category, bool libbyHair = false)
    {
        // When CanClick returns false, the method returns before recording the category, playing
        // effects or animating, unless libbyHair is true.
        if (WJUtils.CanClick(category, 1) == false && libbyHair == false)
        {
            return;
        }

        // Remove then Add overwrites the entry; a bare Add on an existing key would throw.
        this.m_changedCates.Remove(category);
        this.m_changedCates.Add(category, 1);
        // Every third counted change triggers a model voice line: changes one and two only count,
        // and the third resets the counter to 0 and calls noOperationCallback.
        this.m_changedDressCount++;

        //音效特效的播放
        if (this.m_changedDressCount >= 3)
        {
            m_changedDressCount = 0;
            this.noOperationCallback(); 
        }

        // Particles and change sounds are limited to the Libby model; other models skip straight
        // to their animation.
        if (this.m_curModel.getModelName() == ModelBase.kModelLibby)
        {
            // Categories ending in "dress" use the three full-body change particles.
            if (category.EndsWith("dress") == true)
            {
                ParticleSystem change01 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "change01").GetComponent<ParticleSystem>();
                ParticleSystem change02 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "change02").GetComponent<ParticleSystem>();
                ParticleSystem change03 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "change03").GetComponent<ParticleSystem>();

                change01.Play();
                change02.Play();
                change03.Play();

                // 播放换装过程中的语音
                if (!Common.IsPlaySoundEffect("Common:016"))
					Common.PlaySoundEffect("Common:045");
            }
            else
            {
                // The head particles are moved to the shoe or mask anchor for those categories;
                // other categories, such as hair or hat, play them wherever they were last placed.
                ParticleSystem head01 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "head01").GetComponent<ParticleSystem>();
                ParticleSystem head02 = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "head02").GetComponent<ParticleSystem>();

                if (category.EndsWith("shoes") == true)
                {
                    GameObject libbyShoespos = WJUtils.FindGameObjectByName(this.m_curModel.gameObject, "libby_shoes_pos");
                    head01.transform.position = libbyShoespos.transform.position;
                    head02.transform.position = libbyShoespos.transform.position;
                }
                if (category.EndsWith("mask") == true)
                {
                    GameObject libbyMaskpos = WJUtils.FindGameObjectByName(this.m_curModel.gameObject, "libby_mask_pos");
                    head01.transform.position = libbyMaskpos.transform.position;
                    head02.transform.position = libbyMaskpos.transform.position;
                }

                head01.Play();
                head02.Play();

                // 播放换装过程中的语音
                if (!Common.IsPlaySoundEffect("Common:016"))
					Common.PlaySoundEffect("Common:022");
            }
        }

        //播放模特的动作
        if (m_curModel.getModelName() == ModelBase.kModelLibby)
        {
            playLibbyDressupAnimation(category);
        }
        else
        {
            playGuestDressupAnimation(category);
        }
    }

    protected void playLibbyDressupAnimation(string category)
    {
        // Categories are grouped by name suffix, and RandomInt must return an index below the
        // array length, since it indexes the array directly.
        if (category.EndsWith("dress") || category.EndsWith("apron"))
        {
            string[] animationComponets = new string[] { "aniSmile", "aniWow", "aniSalute", "aniNod" };
            int aniIndex = WJUtils.RandomInt(animationComponets.Length);
            m_curModel.playSpecialAnimation(animationComponets[aniIndex], false);
        }
        else if (category.EndsWith("hair") || category.EndsWith("crown"))
        {
            string[] animationComponets = new string[] { "aniHair", "aniSmile", "aniLookup"};
            int aniIndex = WJUtils.RandomInt(animationComponets.Length);
            m_curModel.playSpecialAnimation(animationComponets[aniIndex], true);
        }
        else
        {
            string[] animationComponets = new string[] { "aniWow", "aniLookdown" };
            int aniIndex = WJUtils.RandomInt(animationComponets.Length);
            m_curModel.playSpecialAnimation(animationComponets[aniIndex], false);
        }
    }

    /// <summary>
    /// The choice here ignores category and picks one of five animations at random.
    /// </summary>
    protected void playGuestDressupAnimation(string category)
    {
        string[] animationComponets = new string[] { "aniClick", "aniNod", "aniSalute", "aniSmile", "aniShock" };
        int aniIndex = WJUtils.RandomInt(animationComponets.Length);
        m_curModel.playSpecialAnimation(animationComponets[aniIndex], false);
    }

    /// <summary>
    /// 触发模特的语音播放
    /// </summary>
    protected void noOperationCallback()
    {
        // After the game ends, no voice line plays; model names outside the four branches also get
        // no voice.
        if (m_gameEnd == true) { return; }

        if (this.m_curModel.getModelName() == ModelBase.kModelLibby)
        {
            GameUtils.playVoice("P001:001", 0, 0);
        }
        else if (this.m_curModel.getModelName() == ModelBase.kModelNina)
        {
            GameUtils.playVoice("P002:013", 0, 0);
        }
        else if (this.m_curModel.getModelName() == ModelBase.kModelBella)
        {
            GameUtils.playVoice("P002:012", 0, 0);
        }
        else if (this.m_curModel.getModelName() == ModelBase.kModelMguest1 || this.m_curModel.getModelName() == ModelBase.kModelMguest2)
        {
            GameUtils.playVoice("P002:011", 0, 0);
        }
    }
	
	protected bool dressItemDragEnd(ZJScrollItem item, DragObject sender)
    {
		// The dragged clone comes from the item's user data; with no clone there is nothing to
		// drop, so the method returns false.
		GameObject cloneObject = item.getUserData();
		int usertag = item.getUserTag();
		string category = item.getUserString();
		
		if (cloneObject == null)
		{
		    return false;
		}

		// Dropping an item that is already selected only discards the clone and leaves the model
		// unchanged.
		if (item.isSelected() == true)
		{
		    UnityEngine.Object.Destroy(cloneObject);
            return true;
		}
		GameObject gameObject = this.m_curModel.getSkeletonGameObject();

		Vector3 dropVector = new Vector3(0, 0, 0);
		// The target anchor is named after the category plus "_pos"; if no such anchor exists,
		// dropVector stays at the origin of the clone's parent space.
		GameObject dressPos = WJUtils.FindGameObjectByName(gameObject, category + "_pos");
		if (dressPos != null)
		{
		    dropVector = GameTool.World2Location(cloneObject.transform.parent, dressPos.transform.position);
		}

		// On a hit, the clone tweens to the anchor for 0.1 s, and the callback then marks the item
		// selected, destroys the clone and applies the change; on a miss, the clone is destroyed
		// and nothing changes.
		if (GameTool.RayCastHit2D(gameObject, cloneObject, null))
		{
		    Sequence seq = DOTween.Sequence();
		    seq.Append(cloneObject.transform.DOLocalMove(dropVector, 0.1f));
		    seq.AppendCallback(delegate
		    {
                this.m_scrollMenu.setItemIsSelected(item.getUserString(), item.getUserTag(), true, string.Empty);

                UnityEngine.Object.Destroy(cloneObject);

                this.changeDressup(category, usertag);
                return;
		    });
		}
		else
		{
		    UnityEngine.Object.Destroy(cloneObject);
		}
        // Returns true for both a hit and a miss; only a missing clone returns false.
        return true;
    }

    protected Model initModel(string modelName)
    {
        // The placeholder must exist in the scene; the new skeleton takes its parent, sort order,
        // local position and scale before the placeholder is destroyed.
        GameObject holder = GameObject.Find("Spine GameObject (libby)"); // 用作放置spin游戏对象的占位符，用完需要删除
        // The prefab path always uses kModelLibby, and modelName only decides the sound set-up
        // below.
        GameObject skeleton = WJUtils.InstantiatePrefab("prefab/npc/" + ModelBase.kModelLibby + "_spine", holder.transform.parent.gameObject);
        GameTool.setAnimationSortOrder(skeleton.GetComponent<SkeletonAnimation>(), holder.GetComponent<SkeletonAnimation>());
        skeleton.transform.localPosition = holder.transform.localPosition;
        skeleton.transform.localScale = holder.transform.localScale;
        // Besides being returned, the model is also stored in m_curModel for every other method.
        m_curModel = skeleton.GetComponent<Model>();
        m_curModel.setClickAnimationEnable(true, 0);
        m_curModel.setAutoAnimationFromConfig();
        m_curModel.setClickAnimationFromConfig();
        m_curModel.setClickHeartParticles(true);
        UnityEngine.Object.Destroy(holder);

        // Other model names get no click or auto sound settings here.
        if (modelName == ModelBase.kModelLibby)
        {
            m_curModel.setClickSound("P001:001");
            m_curModel.setAutoSound("P001:001");
            m_curModel.setAutoSoundEnable(true);
            m_curModel.setClickSoundEnable(true);
        }

        return m_curModel;
    }

	protected void displayCurrentModel(float delay)
	{
		// Returns early when initModel has not run yet.
		if (m_curModel == null) { return; }

        P000Main.setModelDressIsChanged(ModelBase.kModelLibby, true);

        Skeleton s = this.m_curModel.getSkeletonAnimation().skeleton;
        // Fades the skeleton alpha to 1 over 0.3 s, starting from whatever alpha it has now.
        DOTween.To(delegate() { return s.a; }, delegate(float a) { s.a = a; }, 1f, 0.3f).SetEase(Ease.Linear);

        ParticleSystem homeInEffect = WJUtils.FindComponent<ParticleSystem>(m_curModel.getSkeletonGameObject(), "character");
        if (homeInEffect != null)
        {
            homeInEffect.Play();
        }

        // The menu appears only after the delay, and it must already exist from initScrollMenu
        // because the callback uses it.
        Sequence delaySeq = DOTween.Sequence();
        delaySeq.AppendInterval(delay);
        delaySeq.AppendCallback(delegate
        {
            var delayTime = m_scrollMenu.show(true, 0, true);
            if (m_showUI == true)
            {
                m_showUI = false;

                string dressCategoryIdenf = "dress_" + ((int)m_dressMode).ToString();
                m_scrollMenu.playCategoryScrollBarDemoAction(1.0f, dressCategoryIdenf);
            }

            // 重新开启自动动画
            m_curModel.setAutoAnimationEnable(true, 4f, 13);
            m_curModel.setClickAnimationEnable(true);

            refreshScrollSelectState();
        });
    }

    protected void refreshScrollSelectState()
    {
		Dictionary<string, object> data = m_curModel.getData();
    }

    /// <summary>
    /// 显示星星动画的回调方法
    /// </summary>
    protected override void onClickNextButton()
    {
        base.onClickNextButton();

        // Touch is turned off first so no further dress changes can run during the ending.
        SetSceneTouchEnable(false);

		// Setting this flag blocks any voice line that a late change would trigger.
		this.m_gameEnd = true;
		// The model's data is saved before the menu hides and the scene changes.
		this.m_curModel.saveDataToFile();
		this.m_scrollMenu.hide(true, true, 0, false);
		m_curModel.setAutoAnimationEnable(false);
		// Only Libby and Bella are flagged as changed for the main page.
		if (m_curModel.getModelName() == ModelBase.kModelLibby ||
			m_curModel.getModelName() == ModelBase.kModelBella)
		{
			P000Main.setModelDressIsChanged(m_curModel.getModelName(), true);
		}
        if (this.m_curModel.getModelName() == ModelBase.kModelLibby)
        {
            Common.PlaySoundEffect("P001:002", 0.5f);
            string[] dressupaniamtion = new string[] { "aniLookup", "aniFunnyface005", "aniWow" };
            // RandomInt(3) matches the three-entry array.
            m_curModel.playAnimation(dressupaniamtion[WJUtils.RandomInt(3)], true, 0);
        }
        else
        {
            Common.PlaySoundEffect("P008:002", 0.5f);
            m_curModel.playAnimation("aniHappy", true, 0);
        }
        // The steps run in order: the effect finishes, then showStar shows the stars lit by
        // lightToStar, and only then does the scene change.
        this.showEffect(m_curModel.gameObject, delegate
        {
            showStar(m_commonUI.getLightStarCnt(), delegate
            {
                // 星星全部获得了之后，在回调中加载下一个页
                // 由于P001的game和cut添加不开，所以，从P001页直接回P000
                gotoScene(PageNumber.P000);
            });
        });
    }

};
