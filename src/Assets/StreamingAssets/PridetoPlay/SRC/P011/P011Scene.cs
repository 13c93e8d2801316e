/*
 * Runs a baking step in which the player drags butter, egg, milk and flour from side panels into a
 * bowl, then taps a blender to mix them. SuperAwake finds the objects, hides the panels, prepares
 * the bowl and attaches drag handlers with colliders off. SuperStart slides the panels in after
 * one second, and startGame turns the colliders on. Each drop that lands on the bowl plays that
 * ingredient's own tween-and-Spine sequence, reveals its sprite in the bowl and slides its object
 * out. Two lists are shared: _draggingMaterial holds items still in flight and blocks the finger
 * tip, and _tipName holds ingredients not yet dropped. Once _tipName is empty and nothing is in
 * flight, the bowl moves to center, the blender arrives, and its animation ends with a move to
 * P011_2.
 */
using UnityEngine;
using DG.Tweening;
using WelneVan;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using Extensions;
public class P011Scene : PBase
{
    private GameObject _flourPnl;
    private GameObject _flour;
    private GameObject _eggPnl;
    private GameObject _egg;
    private GameObject _milkPnl;
    private GameObject _milk;
    private GameObject _butterPnl;
    private GameObject _butter;
    private GameObject _bowlPnl;
    private GameObject _toolPnl;
    private GameObject _tool;
    private GameObject _huhuSpine;
    private GameObject _bowl;    
    private Transform _particleTrans;    
    
    /// <summary>
    /// Ingredient names in one fixed order; it seeds _tipName and lists the bowl children that
    /// InitBowl hides.
    /// </summary>
    private string[] _materialNames = { "butter", "egg", "milk", "flour" };
    /// <summary>
    /// Keyed by field-name strings, but only the values are ever read, to hide and slide the four
    /// panels.
    /// </summary>
    private Dictionary<string,GameObject> _materialPnls = new Dictionary<string, GameObject>();
    private List<GameObject> _materials = new List<GameObject>();
    /// <summary>
    /// Names of ingredients picked up but not yet finished; while it is not empty,
    /// PlayFingerMoveTip shows no hint.
    /// </summary>
    private List<string> _draggingMaterial = new List<string>();
    /// <summary>
    /// Divisor turning travel distance into tween seconds; at 1, a distance of 0.8 world units
    /// takes 0.8 s.
    /// </summary>
    private float MaterialMoveSpeed = 1f;
    /// <summary>
    /// Running sprite depth for bowl contents; each reveal adds 3, so later ingredients draw above
    /// earlier ones (11 becomes 14, then 17, and so on).
    /// </summary>
    public int MaterialDeepth = 11;
    /// <summary>
    /// Ingredients not yet dropped on the bowl; filled in HidePnls and shrunk in PlayPourAnim.
    /// </summary>
    private List<string> _tipName;
    private string _mixingParticleName = "mixing_p011";
    /// <summary>
    /// Set once so the bowl-to-center and blender entry run only the first time every ingredient is
    /// done.
    /// </summary>
    private bool _blenderMovedIn;
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P011;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P011;
    }
    /// <summary>
    /// Setup order matters: RegisterEvent needs the objects that FindGameObjects stored, and
    /// InitBowl hides the bowl contents before any reveal.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        FindGameObjects();
        HidePnls();
        InitBowl();
        RegisterEvent();
        // Sorting order 20 on the bowl's own panel keeps it drawn above the default layers.
        WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "Panel").GetComponent<UIPanel>().sortingOrder = 20;
    }
    public override void startGame()
    {
        // Colliders were disabled in RegisterEvent, so no ingredient can be dragged until this
        // point.
        base.startGame();
        EnableMaterials();
        Debug.Log("p011 startGame");
    }
    protected override void SuperStart()
    {
        base.SuperStart();
        _milk.GetComponent<SkeletonAnimation>().Initialize(true);
        m_commonUI.showStar(true, 1, false);
        // The panels stay hidden until this one-second delay fires MoveInMaterial.
        WelneVan.Interaction.DelayExec(1, MoveInMaterial);


    }
    protected override void OnNotifySnapshotBefore()
    {
        // Hides the finger hint during a snapshot; OnNotifySnapshotClose shows it again.
        base.OnNotifySnapshotBefore();
        WelneVan.Interaction.HideFingerTipPanel();
    }
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        WelneVan.Interaction.ShowFingerTipPanel();
    }
    /// <summary>
    /// Every lookup searches under the "UI Root" object by name, so renaming a node in the scene
    /// breaks these references.
    /// </summary>
    private void FindGameObjects()
    {
        _flourPnl = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "flour_panel");
        _flour = WJUtils.FindGameObjectByNameInAllChildren(_flourPnl, "flour");
        _eggPnl = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "egg_panel");
        _egg = WJUtils.FindGameObjectByNameInAllChildren(_eggPnl, "egg");
        _milkPnl = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "milk_panel");
        _milk = WJUtils.FindGameObjectByNameInAllChildren(_milkPnl, "milk");
        _butterPnl = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "butter_panel");
        _butter = WJUtils.FindGameObjectByNameInAllChildren(_butterPnl, "butter");
        _bowlPnl = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bowl_panel");
        _toolPnl = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "tool_panel");
        _tool = WJUtils.FindGameObjectByNameInAllChildren(_toolPnl, "tool");
        _huhuSpine = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "huhu_spine");
        _bowl = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "bowl");
        _particleTrans = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "particle_pos").transform;
        _materialPnls.Add("_flourPnl", _flourPnl);
        _materialPnls.Add("_eggPnl", _eggPnl);
        _materialPnls.Add("_milkPnl", _milkPnl);
        _materialPnls.Add("_butterPnl", _butterPnl);
        _materials.Add(_flour);
        _materials.Add(_egg);
        _materials.Add(_milk);
        _materials.Add(_butter);
        // The tool panel's start position is stored here so that later slides can refer back to
        // it.
        DataManagerShortcuts.SaveCurrentPosition(_toolPnl);
    }
    private void HidePnls()
    {
        foreach (KeyValuePair<string, GameObject> pair in _materialPnls)
        {
            pair.Value.SetActive(false);
        }
        // The butter panel is already deactivated by the loop above; this call repeats it.
        _butterPnl.SetActive(false);
        _toolPnl.SetActive(false);
        _huhuSpine.SetActive(false);
        // A fresh copy, so removing a name as it is used leaves _materialNames intact.
        _tipName = new List<string>(_materialNames);
    }
    private void InitBowl()
    {
        // Each bowl child named after an ingredient starts hidden and is shown later by
        // ShowThingInBowl or OnButterClick.
        foreach (string materialName in _materialNames)
        {
            WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, materialName).SetActive(false);
        }
        _bowlPnl.SetActive(true);
        WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "bowl").SetActive(true);
    }
    /// <summary>
    /// Each ingredient gets begin, move and end drag handlers with its collider switched off until
    /// startGame; the tool gets only a single-click handler.
    /// </summary>
    private void RegisterEvent()
    {
        foreach (GameObject material in _materials)
        {
            NGUIEventDelegate ng = material.AddComponent<NGUIEventDelegate>();
            ng.OnTouchBegin += OnMaterialTouchBegin;
            ng.OnMoving += OnMaterialTouchMove;
            ng.OnTouchEnd += OnMaterialTouchEnd;
            ng.GetComponent<BoxCollider>().enabled = false;
            material.AddComponent<ColliderEventTrigger>();
        }
        NGUIEventDelegate ng2 = _tool.AddComponent<NGUIEventDelegate>();
        ng2.OnSingleClick += OnBlenderClick; 
    }

    /// <summary>
    /// Saves the position and parent so a missed drop can restore both, then lifts the item to the
    /// drag panel at level 900 so it draws above everything while it follows the finger.
    /// </summary>
    private void OnMaterialTouchBegin(NGUIEventDelegate sender)
    {     
        DataManagerShortcuts.SaveCurrentPosition(sender.gameObject);
        DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);
        DealShadow(sender.gameObject, false);
        TipUtil.StopFingerMoveTip();
        // Adding the name here suppresses finger hints until MoveMaterialOut or a failed drop
        // removes it.
        _draggingMaterial.Add(sender.gameObject.name);       
        SoundUtil.PlayFingerAttatch();
        WelneVan.Interaction.SetGameObjectToHighLevel(sender.gameObject, "default", 900);
        sender.gameObject.ActiveBoxCollider(false);        
        sender.transform.parent = WelneVan.Interaction.GetOrCreateObjectDragPnl().transform;
        // NGUI widgets must be told of the reparent to recalculate which panel draws them.
        NGUITools.MarkParentAsChanged(sender.gameObject);        
        sender.DOKill();
        // A 0.1 s tween pulls the item under the finger; the move handler kills it once the finger
        // moves.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
    }
    private void OnMaterialTouchMove(NGUIEventDelegate sender)
    {
        // Kills any running tween so it cannot pull the item away from the finger position set
        // next.
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }
    private void OnMaterialTouchEnd(NGUIEventDelegate sender)
    {
        // A hit only counts when the touch point lies inside the bowl's bounds; where the item's
        // own center is does not matter.
        bool success = WelneVan.Utility.CheckTouchPointInBound(_bowl);
        if (success)
        {
            // The collider stays off so the item cannot be grabbed again while its pour sequence
            // runs.
            sender.gameObject.ActiveBoxCollider(false);
            PlayPourAnim(sender.gameObject);
        }
        else
        {            
            // On a miss the item returns in 0.2 s, and only then are its layer, parent, shadow and
            // collider restored, its name removed from _draggingMaterial and a hint shown again.
            sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f).OnComplete(() =>
            {
                _draggingMaterial.Remove(sender.gameObject.name);
                WelneVan.Interaction.RestoreGameObjectToDefaultLevel(sender.gameObject);
                sender.transform.parent = (Transform)DataManagerShortcuts.GetUserData(sender, "parent");
                sender.gameObject.ActiveBoxCollider(true);
                NGUITools.MarkParentAsChanged(sender.gameObject);
                PlayFingerMoveTip();
                DealShadow(sender.gameObject, true);
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
            });
        }
    }

    /// <summary>
    /// Dispatches on the GameObject name, so the four material objects must be named exactly flour,
    /// milk, butter and egg.
    /// </summary>
    private void PlayPourAnim(GameObject go)
    {
        switch (go.name)
        {
            case "flour":
                PlayFlourPourAnim(go);
                break;
            case "milk":
                PlayMilkPourAnim(go);
                break;
            case "butter":
                PlayButterPourAnim(go);
                break;
            case "egg":
                PlayEggPourAnim(go);
                break;         
        }
        // Removed as soon as the drop succeeds, before the pour finishes, so hints never point at
        // an item that is already being used.
        _tipName.Remove(go.name);
    }
    /// <summary>
    /// Two phases driven by the Spine Complete event: after moving to egg_pos, aniEgg2 plays; when
    /// it ends, the egg rises to egg_pos2 and plays aniEggduan while the bowl egg fades in; when
    /// aniEggduan ends, the egg panel leaves and the egg is destroyed.
    /// </summary>
    private void PlayEggPourAnim(GameObject go)
    {
        float EggMoveToTopTime = 0.5f;
        GameObject destPos = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "egg_pos");
        GameObject destPos2 = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "egg_pos2");
        // The raw distance becomes seconds after division by MaterialMoveSpeed.
        float time = Vector3.Distance(go.transform.position, destPos.transform.position);
        var sequence = DOTween.Sequence();
        sequence.Append(go.transform.DOMove(destPos.transform.position, time / MaterialMoveSpeed));
        sequence.AppendCallback(() => {
            SkeletonAnimation anim = go.GetComponent<SkeletonAnimation>();
            anim.Play("aniEgg2");
            SoundUtil.DelayPlaySound("P011:002", 0.4f);
            // One handler serves both animations and branches on the finished animation's name.
            anim.state.Complete += delegate (TrackEntry entry)
            {
                if (entry.animation.name == "aniEgg2")
                {                    
                    go.transform.DOMove(destPos2.transform.position, EggMoveToTopTime).OnComplete(()=> {
                        // Level 11 puts the egg back among the bowl layers as it breaks into the
                        // bowl.
                        WelneVan.Interaction.ChangeShowLevel(go, string.Empty, 11);
                        SoundUtil.DelayPlaySound("P011:003", 0.1f);
                        var trackENtry =  anim.Play("aniEggduan");
                        ShowThingInBowl("egg", trackENtry.animation.duration);
                    });
                }
                else if (entry.animation.name == "aniEggduan")
                {
                    // The egg panel, not the egg itself, is sent out; MoveMaterialOut forces its
                    // delay to 0 and clears "egg" from _draggingMaterial through the panel name.
                    MoveMaterialOut(_eggPnl,0.1f);
                    PlayMaterialEndParticle();
                    go.SetActive(false);
                    Object.Destroy(go);
                }
            };
        });
    }
    /// <summary>
    /// The butter moves to butter_pos and then switches to the bowl's own butter animation in
    /// OnButterClick.
    /// </summary>
    private void PlayButterPourAnim(GameObject go)
    {
        Vector3 destPos = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "butter_pos").transform.position;
        float time = Vector3.Distance(destPos, go.transform.position);
        var sequence = DOTween.Sequence();
        sequence.Append(go.transform.DOMove(destPos, time / MaterialMoveSpeed));
        sequence.AppendCallback(()=> {
            OnButterClick(go);
        });        
        // These sounds run on a fixed 0.7 s timer, so they land at 0.8, 0.9 and 1.0 s whatever the
        // travel time is.
        WelneVan.Interaction.DelayExec(0.7f,()=> {
            SoundUtil.DelayPlaySound("P011:001", 0.1f);
            SoundUtil.DelayPlaySound("P011:001", 0.2f);
            SoundUtil.DelayPlaySound("P011:001", 0.3f);
        });
    }
    /// <summary>
    /// Swaps drag handling for plain click handling by removing the drag delegate component and
    /// re-enabling the collider.
    /// </summary>
    private void RegisterClickEvent(GameObject go)
    {
        NGUIEventDelegate ng = go.GetComponent<NGUIEventDelegate>();
        if (ng)
        {
            Destroy(ng);
        }
        go.GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Hides the tool and the bowl panel and shows huhu_spine looping aniMix while the tool's Spine
    /// plays aniWork with its sound and mixing particle.
    /// </summary>
    private void OnBlenderClick(NGUIEventDelegate sender)
    {
        GameObject animationObj = WJUtils.FindGameObjectByNameInAllChildren(_toolPnl,"tool_spine");
        StopFingerClickTip();
        animationObj.SetActive(true);
        _tool.GetComponentInChildren<BoxCollider>().enabled = false;
        _tool.SetActive(false);
        _bowlPnl.SetActive(false);
        _huhuSpine.SetActive(true);
        _huhuSpine.GetComponent<SkeletonAnimation>().Play("aniMix",true);
        SkeletonAnimation anim = animationObj.GetComponent<SkeletonAnimation>();
        anim.Play("aniWork");
        Common.PlaySoundEffect("P011:006");
        ParticleSystem particle = WelneVan.Interaction.PlayParticle(_mixingParticleName);
        // bowl_s is reparented under huhu_spine, so it stays visible after _bowlPnl is hidden.
        GameObject bowl = Utility.WJFind("bowl_s");
        bowl.Parent(_huhuSpine);
        NGUITools.MarkParentAsChanged(bowl);
        // aniWork ends with aniStop and the idle pose; aniStop ends the step by stopping the
        // particle, lighting the star and starting MoveOutBlender.
        anim.state.Complete += delegate (TrackEntry entry)
        {
            if (entry.animation.name == "aniWork")
            {               
                anim.Play("aniStop");
                Common.StopSoundEffect("P011:006");
                SoundUtil.DelayPlaySound("P011:007", 0.2f);
                WelneVan.Interaction.PlayParticle("bigDecoC");
                _huhuSpine.GetComponent<SkeletonAnimation>().Play("aniIdle");
            }
            else if (entry.animation.name == "aniStop")
            {
                _tool.SetActive(true);
                particle.Stop();
                Object.Destroy(particle);
                MoveOutBlender();
                m_commonUI.lightToStar(1, true, true);
                animationObj.SetActive(false);
            }
        };
    }
    /// <summary>
    /// Puts back the full "tool" sprite, plays the completion sound and a cover particle after 0.4
    /// s, then slides the tool panel right over 0.8 s and loads P011_2 when the slide ends.
    /// </summary>
    private void MoveOutBlender()
    {
        GameObject animationObj = WJUtils.FindGameObjectByNameInAllChildren(_toolPnl, "tool_spine");
        _tool.GetComponent<UISprite>().spriteName = "tool";
        _tool.SetActive(true);
        animationObj.SetActive(false);
        SoundUtil.PlayBigStepComplete();
        WelneVan.Interaction.DelayExec(0.4f, () =>
         {
             Vector3 vec = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cover_pos").transform.position;
             WelneVan.Interaction.PlayParticle("cover", _toolPnl, vec);
         });
        WelneVan.Interaction.MovePanelOut(_toolPnl, WelneVan.Direction.Right, () => { gotoScene(PageNumber.P011_2); }, 0.8f, true, false);
    }
    /// <summary>
    /// Hides the dragged butter and triggers the Animator on the bowl's own butter. The bowl butter
    /// sits under "Panel" for one second while the animation plays, then goes back to its saved
    /// parent.
    /// </summary>
    private void OnButterClick(GameObject go)
    {
        go.SetActive(false);
        GameObject butterContiner = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "butter");
        butterContiner.SetActive(true);
        butterContiner.GetComponent<Animator>().SetTrigger("play");        
        DataManagerShortcuts.SaveUserData(butterContiner, "parent", butterContiner.transform.parent);
        butterContiner.transform.parent = Utility.WJFind("Panel").transform;
        NGUITools.MarkParentAsChanged(butterContiner);
        WelneVan.Interaction.DelayExec(1, () =>
        {
            // Unlike the other ingredients, butter leaves _draggingMaterial here, on a timer; its
            // panel goes out only through MoveButterOut.
            _draggingMaterial.Remove(go.name);
            butterContiner.transform.parent = (Transform)DataManagerShortcuts.GetUserData(butterContiner, "parent");
            NGUITools.MarkParentAsChanged(butterContiner);
            // Children get decreasing depths from the new value; with MaterialDeepth at 14, three
            // children get 14, 13 and 12.
            MaterialDeepth += 3;
            int i = 0;
            foreach (Transform child in butterContiner.transform)
            {
                child.gameObject.GetComponent<UISprite>().depth = MaterialDeepth - i;
                ++i;
            }
        });
    }

    private void EnableMaterialsEvent()
    {
        foreach (GameObject material in _materials)
        {
            // Destroyed materials test false through Unity's overloaded bool, so they are skipped.
            if (material)
            {
                material.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
    private void StopFingerClickTip()
    {
        TipUtil.StopFingerClickTip();
    }
    private void DisableMaterialEvent()
    {
        foreach (GameObject material in _materials)
        {
            if (material)
            {
                material.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// After the move, aniPour plays and the bowl milk is revealed over its duration. Then aniIdle
    /// plays, and when that finishes the milk object is sent out.
    /// </summary>
    private void PlayMilkPourAnim(GameObject go)
    {
        Vector3 destPos = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "milk_pos").transform.position;
        float time = Vector3.Distance(destPos, go.transform.position);
        var sequence = DOTween.Sequence();
        sequence.Append(go.transform.DOMove(destPos, time / MaterialMoveSpeed));
        sequence.AppendCallback(() => 
        {
            SkeletonAnimation anim = go.GetComponentInChildren<SkeletonAnimation>();
            TrackEntry trac = anim.Play("aniPour");
            ShowThingInBowl("milk", trac.animation.duration);            
            // For a 2 s pour, the sound starts at 0.6 s and is stopped at 1.8 s.
            SoundUtil.DelayPlaySound("P011:004", trac.animation.duration * 0.3f);
            WelneVan.Interaction.DelayExec(trac.animation.duration*0.9f, () => {
                SoundUtil.StopSoundPlay("P011:004");
            });  
            anim.state.Complete += delegate (TrackEntry entry)
            {
                if (entry.animation.name == "aniPour")
                {
                    anim.Play("aniIdle");
                }
                else if (entry.animation.name == "aniIdle")
                {
                    PlayMaterialEndParticle();
                    // anim.gameObject is whichever object carries the SkeletonAnimation that
                    // GetComponentInChildren found, which may be the milk itself or a child of it.
                    MoveMaterialOut(anim.gameObject,0.1f);
                }
            };
        });
    }
    
    /// <summary>
    /// The flour moves to flour_pos and tilts 60 degrees over 0.4 s. A child also named "flour"
    /// then becomes active and plays aniPour; when the pour ends the flour tilts back and leaves.
    /// </summary>
    private void PlayFlourPourAnim(GameObject go)
    {
        Vector3 destPos = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl,"flour_pos").transform.position;      
        float time = Vector3.Distance(go.transform.position, destPos);
        var sequence = DOTween.Sequence();
        sequence.Append(go.transform.DOMove(destPos, time / MaterialMoveSpeed));
        // A Sequence runs appended tweens one after another, so the tilt starts only after the
        // move ends.
        sequence.Append(go.transform.DORotate(new Vector3(0, 0, 60), 0.4f));
        sequence.AppendCallback(()=> {
            GameObject flour = WJUtils.FindGameObjectByNameInAllChildren(go, "flour");
            SkeletonAnimation anim = flour.GetComponent<SkeletonAnimation>();
            anim.gameObject.SetActive(true);
            TrackEntry trac = anim.Play("aniPour");
            SoundUtil.DelayPlaySound("P011:005", 0.1f);
            ShowThingInBowl("flour", trac.animation.duration);
            anim.state.Complete += delegate (TrackEntry entry)
            {
                if (entry.animation.name == "aniPour")
                {
                    SoundUtil.StopSoundPlay("P011:005");
                    PlayMaterialEndParticle();
                    go.transform.DORotate(new Vector3(0, 0, 0), 0.4f).OnComplete(()=> {
                        MoveMaterialOut(go,0.1f);
                    });
                }
            };
        });
    }
    private void PlayMaterialEndParticle()
    {
        // The same particle and sound mark the end of every ingredient step.
        WelneVan.Interaction.PlayParticle("finish03", null, _particleTrans.position);
        SoundUtil.PlaySmallStepComplete();
    }
    /// <summary>
    /// Saves each panel's place and parks it off screen right, hides the shadow objects, then
    /// brings the panels in one by one: butter after 1.5 s, egg after 1.7 s, milk after 1.9 s and
    /// flour after 2.1 s.
    /// </summary>
    private void MoveInMaterial()
    {
        float delay = 1.5f;
        foreach(var pair in _materialPnls)
        {
            DataManagerShortcuts.SaveCurrentPosition(pair.Value);
            WelneVan.Interaction.SetPnlOutScreen(pair.Value, Direction.Right);
        }
        string[] goNames = { "flour_s", "eggdish_s", "dish_s", "milk_s", "egg_s", "butter_s" };
        foreach(string goName in goNames)
        {
            WelneVan.Interaction.SetActive(goName, false);
        }
        // Each panel's shadows come back only when its own slide finishes.
        WelneVan.Interaction.MoveIn(_butterPnl, null, delay, Ease.OutBack, true, true).OnComplete(()=> {
            WelneVan.Interaction.SetActive("dish_s");
            WelneVan.Interaction.SetActive("butter_s");
        });
        WelneVan.Interaction.MoveIn(_eggPnl, null, delay + 0.2f, Ease.OutBack, true, false).OnComplete(()=> {
            WelneVan.Interaction.SetActive("eggdish_s");
            WelneVan.Interaction.SetActive("egg_s");
        });
        WelneVan.Interaction.MoveIn(_milkPnl, null, delay + 0.4f, Ease.OutBack, true, false).OnComplete(()=> {
            WelneVan.Interaction.SetActive("milk_s");
        });
        // The flour callback fires last, so the first finger hint and the lock check wait until
        // every panel is in place.
        WelneVan.Interaction.MoveIn(_flourPnl,()=> {
            WelneVan.Interaction.SetActive("flour_s");
            PlayFingerMoveTip();
            if (isGameLocked())
            {
                showGameLock();
            }
            Debug.Log("p011 movein");
        },delay + 0.6f, Ease.OutBack, true, false);
        
    }
    private void EnableMaterials(bool enable = true)
    {
        foreach (GameObject material in _materials)
        {
            if (material)
            {
                material.GetComponent<BoxCollider>().enabled = enable;
            }
        }
    }
    /// <summary>
    /// While any ingredient is in flight it returns at once. When all are used it starts the bowl
    /// and blender sequence the first time only. Otherwise it points from a random unused
    /// ingredient to the bowl.
    /// </summary>
    private void PlayFingerMoveTip()
    {
        if(_draggingMaterial.Count > 0)
        {
            return;
        }
        if(_tipName.Count == 0 && !_blenderMovedIn)
        {
            _blenderMovedIn = true;
            MoveBowlToCenter();
            return;
        }
        int randomIndex = Random.Range(0, _tipName.Count);
        GameObject tipGo = null;
        foreach(GameObject go in _materials)
        {
            // Destroyed entries are skipped, and the first live material whose name contains the
            // chosen name is taken.
            if(go && go.name.Contains(_tipName[randomIndex])) 
            {
                tipGo = go;
                break;
            }
        }
        if (tipGo.name == "milk")
        {
            // Milk hints start from its TipPos child rather than the milk object itself.
            tipGo = WJUtils.FindGameObjectByNameInAllChildren(tipGo, "TipPos");
        }
        TipUtil.PlayFingerMoveTip(tipGo, _bowl);
    }
    private void MoveBowlToCenter()
    {
        Vector3 moveVec = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"),"bowlMovePos").transform.position;
        // After a 1.5 s delay the bowl slides to bowlMovePos, and the blender comes in when the
        // slide finishes.
        _bowlPnl.DOSimpleMove(moveVec).SetDelay(1.5f).OnComplete(MoveInBlender);
    }
    private void MoveInBlender()
    {
        // huhu_spine and the mixing particle move up one level in the hierarchy, out of their
        // current parents.
        _huhuSpine.transform.parent = _huhuSpine.transform.parent.parent ;
        GameObject mixingParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), _mixingParticleName);
        mixingParticle.Parent(mixingParticle.transform.parent.parent.gameObject);       
        WelneVan.Interaction.SetPnlOutScreen(_toolPnl, Direction.Right);
        WelneVan.Interaction.Hide("tool_spine");
        // The collider stays off until ShowToolClickTip, so the tool cannot be tapped while it is
        // still sliding in.
        _tool.GetComponent<BoxCollider>().enabled = false;
        WelneVan.Interaction.DelayExec(1.9f, () => 
        {
            Vector3 vec = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cover_pos").transform.position;
            WelneVan.Interaction.PlayParticle("cover",_toolPnl,vec);
        });
        // The tool slides in after 1.5 s; on arrival it switches to the "tool_half" sprite and
        // shows the tap hint.
        WelneVan.Interaction.MoveIn(_toolPnl, () => {
            SoundUtil.PossiblePlay("Common:057", 0.5f);
            SoundUtil.PlaySmallStepComplete();
            _tool.GetComponent<UISprite>().spriteName = "tool_half";
            ShowToolClickTip();
        },1.5f, Ease.OutBack, true, true);
    }
    private void ShowToolClickTip()
    {
        TipUtil.PlayFingerClickTip(WJUtils.FindGameObjectByNameInAllChildren(_tool,"toolTip_pos").transform.position);
        _tool.GetComponent<BoxCollider>().enabled = true;
    }
    private void DealShadow(GameObject go,bool enable)
    {
        Interaction.DealShadow(go, enable);
    }
    /// <summary>
    /// Picks the bowl child and a delay as a fraction of the pour time, then shows the child and
    /// scales it up from 0.2 and fades it in from 0.2 alpha over the remaining time. For milk with
    /// a 2 s pour, it appears at 0.4 s and grows over 1.6 s.
    /// </summary>
    private void ShowThingInBowl(string name,float time)
    {
        GameObject obj = null;
        float delay = 0;
        // A name outside the five listed branches leaves obj null.
        if (name == "milk")
        {
            obj = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "milk");
            delay = time * 0.2f;
        }
        else if (name == "egg")
        {
            obj = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "egg");
            delay = time * 0.8f;
        }
        else if (name == "sugar")
        {
            obj = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "sugar01");
            delay = time * 0.3f;
        }
        else if (name == "flour")
        {
            obj = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "flour");
            delay = time * 0.4f;
        }
        else if (name == "baking")
        {
            obj = WJUtils.FindGameObjectByNameInAllChildren(_bowlPnl, "baking01");
            delay = time * 0.1f;
        }
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(delay);
        sequence.OnComplete (() => {
            obj.SetActive(true);
            obj.transform.DOScale(new Vector3(0.2f, 0.2f, 1), time - delay).From();
            UISprite sprite = obj.GetComponent<UISprite>();
            // Each reveal takes a fresh depth three above the last, so the newest layer draws on
            // top.
            MaterialDeepth += 3;
            sprite.depth = MaterialDeepth ;
            DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0.2f, time - delay).From();
            sequence.Kill();
        });
    }
    /// <summary>
    /// 父节点退出，自身和兄弟节点都退出
    /// </summary>
    private void MoveMaterialOut(GameObject go,float delay = 0.1f)
    {
        // Runs once the slide-out ends. It clears the first matching ingredient from
        // _draggingMaterial; matching is by substring, so "egg_panel" clears "egg". Then it
        // destroys the object and tries the next hint.
        System.Action action = () =>
        {
            string[] tempNames = { "butter", "egg", "milk", "flour" };
            foreach (var tempName in tempNames)
            {
                if (go.name.Contains(tempName))
                {
                    _draggingMaterial.Remove(tempName);
                    break;
                }
            }            
            if (go)
            {
                Object.Destroy(go);
            }
            PlayFingerMoveTip();
        };
        // The butter and egg panels leave without the short delay.
        if (go == _butterPnl || go == _eggPnl)
        {
            delay = 0;
        }
        // If the object is already gone, the cleanup runs at once with no slide.
        if (go != null)
        {
            WelneVan.Interaction.MoveOut(go, WelneVan.Direction.Right, action, delay);
            WelneVan.Interaction.DealPanelChildShadow(go, false);
        }
        else
        {
            action();
        }
    }
    
   /// <summary>
   /// Public entry for sending the butter panel out, with the same end particle and sound as the
   /// other ingredients; the panel name clears "butter" from _draggingMaterial.
   /// </summary>
   public void MoveButterOut()
    {
        PlayMaterialEndParticle();
        MoveMaterialOut(_butterPnl, 0.1f);
    }
}
