/*
 * Runs an ingredient-mixing step. Sugar, flour and egg panels slide in from the right, and the
 * player drags each one onto the bowl. A drop that hits the bowl plays that ingredient's pour
 * animation, reveals its sprite in the bowl and adds one entry to jsIndex. After the third
 * ingredient, a tool panel drops in from above; releasing a touch on it plays the mixing effects
 * and then loads the next page. The touch handlers share state: haveCollision is set while
 * dragging and read on release, and a used panel is renamed "null" so the finger hint skips it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class P009Make : PBase
{
	#region Global Variables

	private GameObject _huhu_spine;
	private GameObject _bowl_panel;
	private GameObject _egg_panel;
	private GameObject _sugar_panel;
	private GameObject _flour_panel;
	GameObject Screen_Left, Screen_Right;
	private GameObject _sugar_spine, _egg_spine, Screen_Top, eggdish_f_panel;
	private GameObject _tool_panel;
	private GameObject fingerMoveTipGo;
	private GameObject clickTip;
	private GameObject bowl001;

	/// <summary>
	/// Ingredient panels by key: 0 sugar, 1 flour, 2 egg. The same GameObjects are also the drag
	/// targets, except the egg, whose child egg_spine is dragged instead.
	/// </summary>
	Dictionary<int, GameObject> _dic;
	/// <summary>
	/// Starts at 8000 and is raised when sugar or egg is picked up. It becomes the egg mesh's
	/// render queue when the egg is cracked.
	/// </summary>
	int indexLayer;
	/// <summary>
	/// Set in OnMaterialsMoving when the dragged object hits the bowl. OnMaterialsTouchEnd reads it
	/// to choose between pouring and returning, then clears it.
	/// </summary>
	bool haveCollision;
	GameObject pos1, pos2;
	/// <summary>
	/// Bowl sprites by key: 0 flour, 1 sugar, 2 egg. This order differs from _dic, so the same
	/// number refers to different ingredients in the two maps.
	/// </summary>
	Dictionary<int, GameObject> _materials;
	SkeletonAnimation m_flour_spine;
	SkeletonAnimation sugarAnimation, eggAnimation;
    protected GameObject flour_spine;
	/// <summary>
	/// Base UISprite depth for the bowl sprites, starting at 5. Each reveal increments it first, so
	/// the first ingredient gets 6 and the next 7, drawing each new sprite over the earlier ones.
	/// </summary>
	int foodIndexLayer;
	/// <summary>
	/// Only its Count is read. Each finished ingredient adds one entry, and DetermineComplete opens
	/// the mixing stage once Count exceeds 2.
	/// </summary>
	List<int> jsIndex;
	private GameObject _finish, _cover;
	private ParticleSystem magic002;
	/// <summary>
	/// Holds the panel being sent back, because SetControlLayer is started by name and takes no
	/// argument.
	/// </summary>
	private GameObject jsGameBoj, Top_Ui;
	private GameObject mixing_p009;
	private GameObject tool_pos;
	private GameObject sugar_s;
	#endregion

	#region Override Methods & Framework
	protected override void SuperAwake () 
	{
		base.SuperAwake();
		initGameStart();
	}
	
	private void initGameStart()
	{
        indexLayer = 8000;
        haveCollision = false;
        foodIndexLayer = 5;
        myUtils.rating = 0;
        sugar_s = GameObject.Find("sugar_s");
        tool_pos = GameObject.Find("tool_pos");
        mixing_p009 = GameObject.Find("mixing_p009");
        // The particle systems are stopped at load so they only play when a pour or mix step calls
        // Play.
        mixing_p009.GetComponent<ParticleSystem>().Stop();
        Top_Ui = GameObject.Find ("Top_Ui");
        _materials = new Dictionary<int, GameObject>();
        _dic = new Dictionary<int, GameObject>();
        jsIndex = new List<int>();
        _sugar_panel = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "sugar_panel");
        _dic.Add(0, _sugar_panel);
        _flour_panel = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "flour_panel");
        _dic.Add(1, _flour_panel);
        _egg_panel = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "egg_panel");
        _dic.Add(2, _egg_panel);
        _huhu_spine = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "huhu_spine");
        _huhu_spine.SetActive(false);
        Screen_Top = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Top");
        _tool_panel = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "tool_panel");
        // The tool panel's in-scene position is saved before it is moved one unit above
        // Screen_Top. DetermineComplete later tweens it back to that saved position.
        _tool_panel.SaveCurrentPosition();
        _tool_panel.transform.position = new Vector3(_tool_panel.transform.position.x, Screen_Top.transform.position.y + 1f, _tool_panel.transform.position.z);


        // The egg spine's saved position is the return target when an egg drag misses the bowl,
        // since the spine itself is the dragged object.
        _sugar_spine = _dic[0].transform.Find("sugar_spine").gameObject;
        _sugar_spine.SaveCurrentPosition();
        _egg_spine = _dic[2].transform.Find("egg_spine").gameObject;
        _egg_spine.SaveCurrentPosition();

        Screen_Left = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Left");
        Screen_Right = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Right");
        // Each panel's position must be saved before it is moved one unit right of Screen_Right,
        // because IntScreen slides them back to the saved positions.
        foreach(var item in _dic.Values)
        {
            item.SaveCurrentPosition();
            item.transform.position = new Vector3(Screen_Right.transform.position.x + 1, item.transform.position.y, item.transform.position.z);
        }
        pos1 = GameObject.Find("pos1");
        pos2 = GameObject.Find("pos2");
        flour_spine = GameObject.Find("flour_spine").gameObject;
        m_flour_spine = flour_spine.GetComponent<SkeletonAnimation>();
        flour_spine.SetActive(false);
        sugarAnimation = _dic[0].transform.Find("sugar_spine").GetComponent<SkeletonAnimation>();
        eggAnimation = _dic[2].transform.Find("egg_spine").GetComponent<SkeletonAnimation>();
        _bowl_panel = GameObject.Find("bowl_panel");
        _materials.Add(0, _bowl_panel.transform.Find("flour002").gameObject);
        _materials.Add(1, _bowl_panel.transform.Find("sugar01").gameObject);
        _materials.Add(2, _bowl_panel.transform.Find("egg002").gameObject);
        // Bowl sprites are hidden with their scale saved, so the reveal tweens can grow them from
        // zero back to full size.
        foreach(var item in _materials.Values)
        {
            item.SaveCurrentPosition();
            item.SaveCurrentLocalScale();
            item.SetActive(false);
        }
        _finish = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "finish04");
        _finish.GetComponent<ParticleSystem>().Stop();
        _cover = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "cover");
        _cover.GetComponent<ParticleSystem>().Stop();
        // Touch stays off until OnClickTouch, after the panels have slid in.
        SetSceneTouchEnable(false);
        magic002 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "magic002").GetComponent<ParticleSystem>();
        magic002.Stop();
        eggdish_f_panel = GameObject.Find("eggdish_f_panel");
        bowl001 = GameObject.Find("bowl001");
        bowl001.SetActive(false);
    }

	/// <summary>
	/// The framework calls this to start play: the panels are brought in, and the common UI star
	/// display is shown.
	/// </summary>
	public override void startGame()
	{
		base.startGame();
		StartGame();
        m_commonUI.showStar(true, 1f, false);
	}
	protected override void SuperStart () 
	{
		base.SuperStart();
    }
	public void StartGame()
	{
		StartCoroutine (IntScreen ());
	}
	/// <summary>
	/// With three panels, the moves start at 1.0s, 1.3s and 1.6s. Touch is enabled and the finger
	/// hint starts at 2.2s.
	/// </summary>
	IEnumerator IntScreen()
	{
		yield return new WaitForSeconds(1f);
        foreach (var item in _dic.Values)
        {
            myUtils.MoveIn(item, item.GetSavedPositon(), false);
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(0.3f);
        OnClickTouch();
        LoopMoveTip();
	}


    /// <summary>
    /// The egg panel's listener goes on egg_spine, so the name "egg_spine" is what MoveControlLevel
    /// and SetControlLevel later match.
    /// </summary>
    void OnClickTouch()
    {
        GameObject ob = null;
        foreach (var item in _dic.Values)
        {
            ob = item;
            if(item.name == "egg_panel")
            {
                ob = _egg_spine;
            }
            NGUIEventDelegate _listener = ob.AddComponent<NGUIEventDelegate>();
            _listener.OnTouchBegin += OnMaterialsTouchBegin;
            _listener.OnMoving += OnMaterialsMoving;
            _listener.OnTouchEnd += OnMaterialsTouchEnd;
        }
        SetSceneTouchEnable(true);
    }

    void OnMaterialsTouchBegin(NGUIEventDelegate sender)
    {
        StopFingerMoveTip();
        myUtils.OnclickBool = false;
        Common.PlaySoundEffect("Common:010");
        SetControlLevel(sender.gameObject, sender.gameObject.name, 1);
        // Raises the object's draw order, then tweens it to the finger over 0.1s.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
    }

    void OnMaterialsMoving(NGUIEventDelegate sender)
    {
        // Kills the touch-begin tween so it cannot overwrite the position set directly from the
        // finger below.
        sender.transform.DOKill(false);
        myUtils.m_OnclickObj = sender.gameObject;
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // A hit on the bowl sets the flag and calls myUtils.EndCurrentTouch. OnMaterialsTouchEnd
        // then acts on that flag.
        if (GameTool.RayCastHit2D(_bowl_panel, sender.gameObject, null))
        {
            haveCollision = true;
            myUtils.EndCurrentTouch();
        }
    }

    void OnMaterialsTouchEnd(NGUIEventDelegate sender)
    {
        // On a hit, the collider is disabled so the same ingredient cannot be dragged again. The
        // pour runs by name.
        if (haveCollision)
        {
            haveCollision = false;
            sender.gameObject.GetComponent<BoxCollider>().enabled = false;
            MoveControlLevel(sender.gameObject, sender.gameObject.name);
        }
        else
        {
            // On a miss, the object tweens back to its saved position over 0.3s. SetControlLayer
            // waits the same 0.3s before restoring it.
            Sequence s = DOTween.Sequence();
            s.Append(sender.gameObject.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.3f));
            s.InsertCallback(0.3f, ()=> {
                
            });
            s.OnComplete(() => {
               
            });
            jsGameBoj = sender.gameObject;
            StartCoroutine("SetControlLayer");
        }
    }

    /// <summary>
    /// Re-enables the collider, restarts the finger hint and resets the draw order with index 2
    /// once the return tween has had time to finish.
    /// </summary>
    IEnumerator SetControlLayer()
    {
        yield return new WaitForSeconds(0.3f);
        jsGameBoj.gameObject.GetComponent<BoxCollider>().enabled = true;
        LoopMoveTip();
        SetControlLevel(jsGameBoj.gameObject, jsGameBoj.gameObject.name, 2);
    }

	#endregion

	#region Event Handlers
	
	/// <summary>
	/// Runs the pour for one ingredient, chosen by object name. Each branch renames its panel
	/// "null" so LoopMoveTip skips it. Each branch ends by re-enabling touch, adding one jsIndex
	/// entry and calling DetermineComplete.
	/// </summary>
	private void MoveControlLevel(GameObject obj, string objName)
    {
        NGUITools.MarkParentAsChanged(obj);
        switch (objName)
        {
            // Flour timeline: move to pos1 from 0 to 0.5s, tilt to 50 degrees until 1s, hold until
            // 3s, tilt back until 3.3s. Sound P009:006 starts at 1s and PlayFlourPanelSound stops
            // it at 2.8s.
            case "flour_panel":
                obj.name = "null";
                Sequence s = DOTween.Sequence();
                s.Append(obj.transform.DOMove(pos1.transform.position, 0.5f));
                s.Append(obj.transform.DORotate(new Vector3(0, 0, 50), 0.5f, RotateMode.Fast));
                obj.GetComponent<BoxCollider>().enabled = false;
                // showGameFlour starts alongside the tween and shows the flour spine and bowl
                // sprite 1s later, when the tilt finishes.
                StartCoroutine(showGameFlour());
                s.AppendInterval(2);
                s.Append(obj.transform.DORotate(new Vector3(0, 0, 0), 0.3f, RotateMode.Fast));
                s.InsertCallback(1,
                    delegate ()
                    {
                        Common.PlaySoundEffect("P009:006");
                    });
                Invoke("PlayFlourPanelSound", 2.8f);
                s.OnComplete(() => {
                    Sequence s2 = DOTween.Sequence();
                    s2.InsertCallback(0.5f,
                        delegate ()
                        {
                            SetSceneTouchEnable(true);
                            var index = jsIndex.Count;
                            jsIndex.Add(index++);
                            DetermineComplete();
                        });
                    // After the tilt back, the panel slides out to the right. Half a second later
                    // it is counted.
                    myUtils.MoveOut(obj, new Vector3(Screen_Right.transform.position.x + 0.5f, obj.transform.position.y, obj.transform.position.z));
                });
                break;
            // Sugar: the panel moves to pos1 in 0.5s, then the pour animation starts. Its duration
            // sets the length of the wait.
            case "sugar_panel":
                obj.name = "null";
                obj.GetComponent<BoxCollider>().enabled = false;
                Sequence m = DOTween.Sequence();
                m.Append(obj.transform.DOMove(pos1.transform.position, 0.5f));
                m.InsertCallback(0.5f,
                   delegate ()
                   {
                       var track = sugarAnimation.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniPour", false);
                       Common.PlaySoundEffect("Common:081");
                       float time = track.animation.duration;
                       Sequence q = DOTween.Sequence();
                       q.PrependInterval(time);
                       Invoke("PlaySugarPanelSound", 0.5f);
                       // The sound starts 0.5s after the pour begins and stops 0.5s before its
                       // end. For a 2s pour, it plays from 1.0s to 2.0s after the move began.
                       Invoke("PlayFlourPanelSound", time - 0.5f);
                       q.OnComplete(() => {
                           Common.PlaySoundEffect("Common:082");
                           Common.StopSoundEffect("P009:006");
                           myUtils.MoveOut(obj, new Vector3(Screen_Right.transform.position.x + 0.5f, obj.transform.position.y, obj.transform.position.z));
                           Sequence s1 = DOTween.Sequence();
                           s1.InsertCallback(0.5f,
                               delegate ()
                               {
                                   SetSceneTouchEnable(true);
                                   var index = jsIndex.Count;
                                   jsIndex.Add(index++);
                                   DetermineComplete();
                               });
                       });
                   }
                   );

                // At 1s, the sugar sprite appears at scale zero on a new depth and grows back to
                // its saved scale over 1s.
                m.InsertCallback(1f,
                  delegate ()
                  {
                      _materials[1].transform.localScale = new Vector3(0, 0, 0);
                      _materials[1].SetActive(true);
                      foodIndexLayer++;
                      _materials[1].GetComponent<UISprite>().depth = foodIndexLayer;
                      _materials[1].transform.DOScale(_materials[1].GetSavedLocalScale(), 1);
                  }
                  );
                break;
            // The dragged object here is egg_spine, so the parent panel _dic[2] is the one renamed
            // "null" for LoopMoveTip.
            case "egg_spine":
                _dic[2].name = "null";
                obj.GetComponent<BoxCollider>().enabled = false;
                Sequence eggS2 = DOTween.Sequence();
                GameObject eggPos = GameObject.Find("eggPos");
                eggS2.Append(obj.transform.DOMove(pos2.transform.position, 0.5f));
                // Reparenting to pos2 detaches the spine from the egg panel, so it stays behind
                // when the panel slides out during the crack animation.
                obj.transform.parent = pos2.transform;
                eggS2.AppendCallback(
                 delegate ()
                   {
                       Sequence q = DOTween.Sequence();
                       eggAnimation.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().material.renderQueue = indexLayer;
                       var track = eggAnimation.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniEgg2", false);


                       Common.PlaySoundEffect("P009:004");

                       float time = track.animation.duration;
                       myUtils.MoveOut(_dic[2], new Vector3(Screen_Right.transform.position.x + 1, _dic[2].transform.position.y, _dic[2].transform.position.z));
                       q.AppendInterval(time);
                       // After the crack animation, the spine moves to eggPos in 0.5s. The second
                       // animation then plays next to bowl001, placed at bowl_f.
                       q.Append(obj.transform.DOMove(eggPos.transform.position, 0.5f));
                       q.AppendCallback(
                         delegate ()
                           {
                               bowl001.transform.position = GameObject.Find("bowl_f").transform.position;
                               bowl001.SetActive(true);
                               Sequence s2 = DOTween.Sequence();
                               Common.PlaySoundEffect("P009:005");
                               _egg_spine.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 6;
                               var tracks = eggAnimation.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniEggduan", false);
                               float egg2Time = track.animation.duration;
                               s2.AppendInterval(egg2Time);
                               s2.AppendCallback(
                                delegate ()
                                   {
                                       // When the second wait ends, the egg spine and bowl001 are
                                       // hidden and the egg sprite is shown on a new, higher
                                       // depth.
                                       obj.SetActive(false);
                                       bowl001.SetActive(false);
                                       foodIndexLayer++;
                                       _materials[2].GetComponent<UISprite>().depth = foodIndexLayer;
                                       _materials[2].SetActive(true);
                                       obj.SetActive(false);
                                       SetSceneTouchEnable(true);
                                       var index = jsIndex.Count;
                                       jsIndex.Add(index++);
                                       DetermineComplete();
                                   });
                           }

                        );
                   });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Invoked by name. It starts sound P009:006 for the sugar pour.
    /// </summary>
    void PlaySugarPanelSound()
    {
        Common.PlaySoundEffect("P009:006");
    }
    /// <summary>
    /// Invoked by name from both the flour and sugar branches. It only stops sound P009:006.
    /// </summary>
    void PlayFlourPanelSound()
    {
        Common.StopSoundEffect("P009:006");
    }
	/// <summary>
	/// Started with the flour tilt. After 1s it plays the flour pour spine and grows bowl sprite 0
	/// from zero to its saved scale.
	/// </summary>
	protected IEnumerator showGameFlour()
    {
        yield return new WaitForSeconds(1f);
        Debug.Log("---------++++++++++22222222");
        flour_spine.SetActive(true);
        flour_spine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniPour", false);
        foodIndexLayer++;
        _materials[0].SetActive(true);
        _materials[0].transform.localScale = new Vector3(0, 0, 0);
        _materials[0].GetComponent<UISprite>().depth = foodIndexLayer;
        _materials[0].transform.DOScale(_materials[0].GetSavedLocalScale(), 1);
    }

    /// <summary>
    /// Called once per finished ingredient. The magic effect, sound and next finger hint run every
    /// time.
    /// </summary>
    void DetermineComplete()
    {
        magic002.Play();
        LoopMoveTip();
        Common.PlaySoundEffect("Common:045");
        // On the third call Count is 3. The finger hint stops and the tool panel returns to its
        // saved position, then switches to its looping spine.
        if (jsIndex.Count > 2)
        {
            StopFingerMoveTip();
            _tool_panel.SetActive(true);
            Sequence eggS1 = DOTween.Sequence();
            eggS1.Append(_tool_panel.transform.DOMove(_tool_panel.GetSavedPositon(), 0.5f));
            eggS1.InsertCallback(0.5f,delegate () {
                _tool_panel.transform.Find("tool_spine").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniStop", true);
                _tool_panel.transform.Find("tool").gameObject.SetActive(false);
            });
            // From 2s on, the click hint is repositioned and blinked every second until
            // StopLoopMoveTip cancels it.
            NGUIEventDelegate _listener = _tool_panel.AddComponent<NGUIEventDelegate>();
            _listener.OnTouchBegin += OnToolTouchBegin;
            _listener.OnMoving += OnToolMoving;
            _listener.OnTouchEnd += OnToolTouchEnd;
            InvokeRepeating("PlayLoopMoveTip", 2f, 1f);
        }
    }
    private void PlayLoopMoveTip()
    {
        LoopMoveTipT(tool_pos.transform.position);
    }
    /// <summary>
    /// Cancels both the repeating invoke and a blink in progress, then hides the click hint if it
    /// exists.
    /// </summary>
    private void StopLoopMoveTip()
    {
        StopCoroutine("LoopTipT");
        CancelInvoke("PlayLoopMoveTip");
        if(clickTip != null)
        {
            clickTip.SetActive(false);

        }
    }
    /// <summary>
    /// The click hint prefab is created once under Top_Ui and reused. It is always placed at
    /// tool_pos.
    /// </summary>
    void LoopMoveTipT(Vector3 position)
    {
        if (clickTip == null)
        {
            clickTip =  Common.InstantiateDump("prefab/Tip/clickTip", Top_Ui, true);
        }
        clickTip.transform.position = tool_pos.transform.position ;
        StartCoroutine("LoopTipT");
    }

    /// <summary>
    /// Toggles visibility twice, 0.5s apart, so each one-second call ends in the state it started
    /// with.
    /// </summary>
    IEnumerator LoopTipT()
    {
        yield return new WaitForSeconds(0.5f);
        clickTip.SetActive(!clickTip.activeSelf);
        yield return new WaitForSeconds(0.5f);
        clickTip.SetActive(!clickTip.activeSelf);

    }

    /// <summary>
    /// Touching the tool stops the click hint.
    /// </summary>
    void OnToolTouchBegin(NGUIEventDelegate sender)
    {
        StopLoopMoveTip();
    }


    void OnToolMoving(NGUIEventDelegate sender)
    {
    }

    /// <summary>
    /// Disabling the collider means the mixing sequence starts only once. The bowl panel is hidden
    /// while the tool and character mixing animations play.
    /// </summary>
    void OnToolTouchEnd(NGUIEventDelegate sender)
    {
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        mixing_p009.GetComponent<ParticleSystem>().Play();
        _bowl_panel.SetActive(false);
        _cover.GetComponent<ParticleSystem>().Play();
        Common.PlaySoundEffect("P012:009");
        _tool_panel.transform.Find("tool_spine").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniWork", false);
        _tool_panel.transform.Find("tool").gameObject.SetActive(false);
        _huhu_spine.SetActive(true);
        _huhu_spine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniMix", false);
        StartCoroutine("NetxGame");
    }

    /// <summary>
    /// Timeline after release: mixing runs for 4s, then the tool resets. At 4.5s it slides above
    /// the screen, and at 6.5s the next page loads.
    /// </summary>
    IEnumerator NetxGame()
    {
        yield return new WaitForSeconds(4f);
        Common.StopSoundEffect("P012:009");
        mixing_p009.GetComponent<ParticleSystem>().Stop();
        _huhu_spine.GetComponent<SkeletonAnimation>().StopAllCoroutines();
        _huhu_spine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniIdle", false);
        _tool_panel.transform.Find("tool_spine").gameObject.SetActive(false);
        _tool_panel.transform.Find("tool").gameObject.SetActive(true);
        _cover.GetComponent<ParticleSystem>().Play();
        Common.PlaySoundEffect("P009:007");
        yield return new WaitForSeconds(0.5f);
        _tool_panel.transform.DOMove(new Vector3(_tool_panel.transform.position.x, Screen_Top.transform.position.y + 1f, _tool_panel.transform.position.z), 0.5f);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        this.gotoScene(PageNumber.P009_2);
    }


	/// <summary>
	/// Index 1, used on touch begin, lifts the panel to sorting order 100, hides its flour_s or
	/// sugar_s object and moves the spine mesh to sorting order 10. Any other index, 2 on a missed
	/// drop, restores order 0, shows the object again and moves the spine to 6.
	/// </summary>
	private void SetControlLevel(GameObject obj, string objName, int index)
    {
        switch (objName)
        {
            case "flour_panel":
                if (index == 1)
                {
                    obj.GetComponent<UIPanel>().sortingOrder = 100;
                    obj.GetComponent<UIPanel>().useSortingOrder = true;
                    obj.transform.Find("flourbox").transform.Find("flour_s").gameObject.SetActive(false);
                }
                else
                {
                    obj.GetComponent<UIPanel>().sortingOrder = 0;
                    obj.GetComponent<UIPanel>().useSortingOrder = false;
                    obj.transform.Find("flourbox").transform.Find("flour_s").gameObject.SetActive(true);
                }
                break;
            case "sugar_panel":
                if (index == 1)
                {
                    obj.GetComponent<UIPanel>().sortingOrder = 100;
                    obj.GetComponent<UIPanel>().useSortingOrder = true;
                    sugar_s.gameObject.SetActive(false);
                    indexLayer++;
                    _sugar_spine.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 10;
                }
                else
                {
                    obj.GetComponent<UIPanel>().sortingOrder = 0;
                    obj.GetComponent<UIPanel>().useSortingOrder = false;
                    sugar_s.gameObject.SetActive(true);
                    _sugar_spine.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 6;
                }
                break;
            // The sender here is egg_spine, so the panel-level sorting is applied to its parent
            // panel _dic[2].
            case "egg_spine":
                if (index == 1)
                {
                    _dic[2].GetComponent<UIPanel>().sortingOrder = 100;
                    _dic[2].GetComponent<UIPanel>().useSortingOrder = true;
                    indexLayer++;
                    _egg_spine.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 10;
                }
                else
                {
                    _dic[2].GetComponent<UIPanel>().sortingOrder = 0;
                    _dic[2].GetComponent<UIPanel>().useSortingOrder = false;
                    _egg_spine.GetComponent<SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 6;
                }
                break;
            default:
                break;

        }
    }
    protected override void OnFinishLoading()
	{
		base.OnFinishLoading();
	}

	protected override void SuperDestroy()
	{
		base.SuperDestroy();
	}

    /// <summary>
    /// Shows the drag hint from the saved position of the first panel the dictionary yields that
    /// has not been used, to the bowl. When all three are named "null", no hint starts.
    /// </summary>
    private void LoopMoveTip()
    {
        foreach(var item in _dic.Values)
        {
            if(item.name != "null")
            {
                PlayFingerMoveTip(item.GetSavedPositon(), _bowl_panel.transform.position);
                break;
            }
        }
    }

    /// <summary>
    /// Stops any running hint first and reuses one FingerMoveTip instance under Top_Ui. It starts
    /// after 5s, then repeats forever.
    /// </summary>
    private void PlayFingerMoveTip( Vector3 startPos, Vector3 endPos)
    {
        StopFingerMoveTip();
        if(fingerMoveTipGo == null)
        {
            fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", Top_Ui, true);
            
        }
        FingerMoveTip fm = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        fm.startDelay = 5;
        fm.tipCount = 2;
        fm.restartDelay = 5;
        fm.repeatForver = true;
        fm.startPos = startPos;
        fm.endPos = endPos;
        fm.duration = myUtils.tipTime;
        fm.PlayFingerTip();
    }

    private void StopFingerMoveTip()
    {
        if(fingerMoveTipGo != null)
        {
            FingerMoveTip fm = fingerMoveTipGo.GetComponent<FingerMoveTip>();
            fm.StopFingerTip();
        }
    }

    protected override void onClickNextButton()
	{
		base.onClickNextButton();
	}
	
	
	/// <summary>
	/// Top_Ui is hidden while a snapshot is taken and shown again when the snapshot closes.
	/// </summary>
	protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
		Top_Ui.SetActive(false);
    }
    
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        Top_Ui.SetActive(true);
    }
    
	#endregion

	#region Other Methods


	/// <summary>
	/// Both the start page and the current page report P009.
	/// </summary>
	protected override PageNumber getStartGameNumber()
	{
		return PageNumber.P009;
	}
	
	protected override PageNumber GetPageNum()
	{
		return PageNumber.P009;
	}
	#endregion	

}
