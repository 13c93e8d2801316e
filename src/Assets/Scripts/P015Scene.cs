/*
 * Runs an ingredient-mixing page. The five ingredient panels slide in, and the player drags each
 * ingredient onto the bowl. When an ingredient lands on the bowl it plays its own pour sequence
 * and leaves the screen. When none are left, the mixer tool slides in, and clicking it plays the
 * mixing animation and then moves to page P015_2. _materials holds what is still to be added and
 * _draggedMaterials holds what is currently in flight; the finger-tip hints read both, so each
 * sequence must update them before it asks for a new tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using WelneVan;
using Spine;
using DG.Tweening;
using Extensions;

public class P015Scene : PBase
{
  /// <summary>
  /// Found once in FindGameObject; every method below assumes these references are set, so
  /// FindGameObject must run before anything else.
  /// </summary>
  private GameObject _toolPanel;
  private GameObject _tool;
  private GameObject _milkPanel;
  private GameObject _milk;
  private GameObject _flourPanel;
  private GameObject _flour;
  private GameObject _spineFlour;
  private GameObject _butter;
  private GameObject _butterPanel;
  private GameObject _eggPanel;
  private GameObject _egg;
  private GameObject _sugarPanel;
  private GameObject _sugar;
  private GameObject _bowlPanel;
  private GameObject _bowlMask;
  private GameObject _bowl;
  private GameObject _particlePos;
  /// <summary>
  /// Assigned the same object as _bowlSpine, so both names refer to the "spine_huhu" object.
  /// </summary>
  private GameObject _huhuSpine;
  private GameObject _butterAnim;
  private GameObject _bowlSpine;
  /// <summary>
  /// Panels in slide-in order; this list is used only to save positions and toggle shadows in
  /// MoveInMaterials.
  /// </summary>
  private List<GameObject> _materialPnls;
  /// <summary>
  /// Ingredients not yet poured. PlayPourAnim removes an entry once it reaches its pour spot, and
  /// an empty list is what lets the blender appear.
  /// </summary>
  private List<GameObject> _materials;
  private bool _blenderMovedIn;
  /// <summary>
  /// Ingredients picked up but not yet finished or returned. While this list is non-empty,
  /// PlayFingerMoveTip shows no hint.
  /// </summary>
  private List<GameObject> _draggedMaterials;
  private bool _isLocked;
  private GameObject _dragPanel;
  private GameObject _bowlTipPos;

  /// <summary>
  /// Next sprite depth for bowl contents, increased after each use so later ingredients draw above
  /// earlier ones: starting at 11, the first one shown gets 11 and the next gets 12.
  /// </summary>
  public int MaterialDeepth = 11;

  protected override PageNumber GetPageNum ()
  {
    return PageNumber.P015;
  }

  protected override PageNumber getStartGameNumber ()
  {
    return PageNumber.P015;
  }

  /// <summary>
  /// Order matters: InitState and HideThingsInBowl use the references that FindGameObject sets, and
  /// RegisterEventTouch leaves colliders off until startGame.
  /// </summary>
  protected override void SuperAwake ()
  {
    base.SuperAwake();

    FindGameObject();
    InitState();
    HideThingsInBowl();
    RegisterEventTouch();		

		WelneVan.Interaction.AddTestButtonToPage(PageNumber.P015_5, new Vector3(0f, 1f, 0f));
	}

  /// <summary>
  /// Hides the bowl contents so each one can appear only when its ingredient is poured, through
  /// ShowThingInBowl or the butter animator.
  /// </summary>
  private void HideThingsInBowl ()
  {
    var names = new string[] {
      "milk",
      "sugar01",
      "flour01",
      "egg02",
      "butter"
    };
    foreach (var name in names) {
      WJUtils.FindGameObjectByNameInAllChildren(_bowlPanel, name).Hide();
    }
  }

  public override void startGame ()
  {
    base.startGame();

    // Turns on the colliders that RegisterEventTouch switched off, so dragging only becomes
    // possible once the game has started.
    foreach (var go in _materials) {
      go.ActiveBoxCollider(true);
    }
  }

  protected override void SuperStart ()
  {
    base.SuperStart();

    // just init
    _milk.GetComponent<SkeletonAnimation>().Initialize(false);

    m_commonUI.showStar(true);

    // Timeline: the panels start moving at 1 s. The first drag hint comes after MoveInMaterials'
    // returned 1 s plus 0.5 s, at 2.5 s, and the lock check runs 0.5 s later.
    Interaction.DelayExec(1f, () => {
      var delay = MoveInMaterials();
      Interaction.DelayExec(delay + 0.5f, () => {
        PlayFingerMoveTip();

        Interaction.DelayExec(0.5f, () => { 
          if(isGameLocked())
          {
            showGameLock();
          }
        });
      });
    });
  }

  protected override void OnFinishLoading ()
  {
    base.OnFinishLoading();

    var ske = _milk.GetComponentInChildren<SkeletonAnimation>();
    ske.Initialize(false);
  }

  protected override void SuperDestroy ()
  {
    base.SuperDestroy();
  }

  /// <summary>
  /// Hides the finger hint while a snapshot is taken; OnNotifySnapshotClose shows it again.
  /// </summary>
  protected override void OnNotifySnapshotBefore ()
  {
    base.OnNotifySnapshotBefore();

    WelneVan.Interaction.HideFingerTipPanel();
  }

  protected override void OnNotifySnapshotClose ()
  {
    base.OnNotifySnapshotClose();

    WelneVan.Interaction.ShowFingerTipPanel();
  }

  private void FindGameObject()
  {
    // Every lookup searches under "UI Root" by name, so renaming a scene object breaks the
    // matching field here.
    _toolPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "tool_panel");
    _tool = WJUtils.FindGameObjectByNameInAllChildren (_toolPanel, "tool");
    _milkPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "milk_panel");
    _milk = WJUtils.FindGameObjectByNameInAllChildren (_milkPanel, "spine_milk");
    _flourPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "flour_panel");
    _flour = WJUtils.FindGameObjectByNameInAllChildren (_flourPanel, "flour");

    _spineFlour = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "spine_flour");

    _butterPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "butter_panel");
    _butter = WJUtils.FindGameObjectByNameInAllChildren (_butterPanel, "butter");

    _eggPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "egg_panel");
    _egg = WJUtils.FindGameObjectByNameInAllChildren (_eggPanel, "spine_egg");

    _sugarPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "sugar_panel");
    _sugar = WJUtils.FindGameObjectByNameInAllChildren (_sugarPanel, "spine_sugar");

    _bowlPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "bowl_panel");
    _bowlMask = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "bowl_f");
    _bowlSpine = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "spine_huhu");

    _bowl = WJUtils.FindGameObjectByNameInAllChildren (_bowlPanel, "bowl");
    // Same lookup as the "butter" entry hidden in HideThingsInBowl, so this is the butter shown
    // inside the bowl, not the draggable one.
    _butterAnim = WJUtils.FindGameObjectByNameInAllChildren (_bowlPanel, "butter");
    _huhuSpine = _bowlSpine;

    _particlePos = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "particle_pos");
    _dragPanel = Interaction.GetOrCreateObjectDragPnl();
    _bowlTipPos = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "BowlTipPos");
  }

  private void InitState ()
  {
    _toolPanel.Hide();
    _milkPanel.Hide();
    _flourPanel.Hide();
    _butterPanel.Hide();
    _eggPanel.Hide();
    _sugarPanel.Hide();
    _bowlSpine.Hide();
    _spineFlour.Hide();

    _materialPnls = new List<GameObject> ();
    _materialPnls.Add (_butterPanel);
    _materialPnls.Add (_eggPanel);
    _materialPnls.Add (_milkPanel);
    _materialPnls.Add (_flourPanel);
    _materialPnls.Add (_sugarPanel);

    _materials = new List<GameObject> ();
    _materials.Add (_butter);
    _materials.Add (_egg);
    _materials.Add (_flour);
    _materials.Add (_milk);
    _materials.Add (_sugar);

    _draggedMaterials = new List<GameObject>();

    // Stores the tool panel's resting position before MoveInBlender pushes it off screen.
    DataManagerShortcuts.SaveCurrentPosition (_toolPanel);
  }

  /// <summary>
  /// Saves each panel's resting place, then moves it off screen. Butter and egg go left and the
  /// rest go right, and each slides back in. Shadows are off during the slide and come back on in
  /// each completion callback. The returned 1 s is the time SuperStart waits before showing the
  /// first hint.
  /// </summary>
  private float MoveInMaterials()
  {
    foreach (var go in _materialPnls) {
      DataManagerShortcuts.SaveCurrentPosition (go);
      Interaction.DealPanelChildShadow (go, false);
    }

    Interaction.SetPnlOutScreen (_butterPanel, Direction.Left);
    Interaction.SetPnlOutScreen (_eggPanel, Direction.Left);
    Interaction.SetPnlOutScreen (_milkPanel, Direction.Right);
    Interaction.SetPnlOutScreen (_flourPanel, Direction.Right);
    Interaction.SetPnlOutScreen (_sugarPanel, Direction.Right);

    Interaction.MoveIn (_butterPanel, () => { Interaction.DealPanelChildShadow (_butterPanel, true); }, 0.05f, Ease.OutBack);			
    Interaction.MoveIn (_milkPanel, () => { Interaction.DealPanelChildShadow (_milkPanel, true); }, 0.05f, Ease.OutBack);			
    Interaction.MoveIn (_eggPanel, () => { Interaction.DealPanelChildShadow (_eggPanel, true); }, 0.5f, Ease.OutBack);			
    Interaction.MoveIn (_flourPanel, () => { Interaction.DealPanelChildShadow (_flourPanel, true); }, 0.5f, Ease.OutBack);			
    Interaction.MoveIn (_sugarPanel, () => { Interaction.DealPanelChildShadow (_sugarPanel, true); }, 1f, Ease.OutBack);			

    return 1f;
  }

  private void RegisterEventTouch ()
  {
    SetSceneTouchEnable(true);
    foreach (var go in _materials) {
      // Each ingredient gets drag handlers and a "bowl" trigger name. Its collider stays off until
      // startGame.
      var touchImp = go.AddComponent<NGUIEventDelegate> ();
      touchImp.OnTouchBegin += OnThingTouchBegin;
      touchImp.OnMoving += OnThingTouchMove;
      touchImp.OnTouchEnd += OnThingTouchEnd;

      var trigger = NGUITools.AddMissingComponent<ColliderEventTrigger> (go);
      trigger.triggerName = "bowl";
      go.ActiveBoxCollider (false);
    }
    var toolTouchImp = _tool.AddComponent<NGUIEventDelegate> ();
    toolTouchImp.OnSingleClick += OnBlenderClick;
  }

  /// <summary>
  /// Swaps the static tool for its spine animation, hides the bowl panel and shows the looping
  /// "aniMix" bowl in its place. "bowl_s" is reparented under that bowl spine. The rest of the work
  /// waits for the tool's "aniWork" animation to complete.
  /// </summary>
  private void OnBlenderClick (NGUIEventDelegate sender)
  {
    var animationObj = WJUtils.FindGameObjectByNameInAllChildren (_toolPanel, "spine_tool");

    StopFingerClickTip ();
    animationObj.SetActive (true);
    _tool.GetComponentInChildren<BoxCollider> ().enabled = false;
    _tool.SetActive (false);
    SoundUtil.PlaySound ("P015:007");

    _bowlPanel.SetActive (false);

    _huhuSpine.SetActive (true);
    _huhuSpine.GetComponent<SkeletonAnimation>().Play("aniMix", true);

    var anim = animationObj.GetComponent<SkeletonAnimation> ();
    anim.Play ("aniWork", false);
    var particle = Interaction.PlayParticle("mixing_p015");
    var bowlParent = Utility.WJFind ("bowl_s");
    bowlParent.Parent(_huhuSpine);
    NGUITools.MarkParentAsChanged(bowlParent);
    // The handler stays subscribed after "aniWork", so it checks the name to ignore the completion
    // of "aniStop".
    anim.state.Complete += (entry) => {
      if (entry.animation.name == "aniWork") {
        anim.Play ("aniStop");
        SoundUtil.StopSoundPlay("P015:007");
        SoundUtil.PlaySound("P015:008");
        particle.Stop();
        UnityEngine.Object.Destroy(particle);

        _tool.SetActive (true);
        animationObj.SetActive (false);
        _huhuSpine.GetComponent<SkeletonAnimation>().Play("aniIdle");
        MoveOutBlender();
        _huhuSpine.Order(25);
        m_commonUI.lightToStar(1, true, true);
      }
    };
  }

  /// <summary>
  /// Restores the full "tool" sprite, plays two particles 0.4 s apart, then slides the tool panel
  /// out right and changes to page P015_2 once the slide ends.
  /// </summary>
  private void MoveOutBlender ()
  {
    var animationObj = WJUtils.FindGameObjectByNameInAllChildren (_toolPanel, "spine_tool");
    _tool.GetComponent<UISprite>().spriteName = "tool";
    _tool.SetActive(true);
    animationObj.SetActive(false);

    Interaction.PlayParticle("cover", null, _particlePos.transform.position);
    SoundUtil.PlayBigStepComplete(0.3f);
    Interaction.DelayExec(0.4f, () => {
      Interaction.PlayParticle("finish04", null, _particlePos.transform.position);
    });
    Interaction.MovePanelOut(_toolPanel, Direction.Right, () => {
      gotoScene(PageNumber.P015_2);
    }, 0.8f);
  }

  private void StopFingerClickTip ()
  {
    TipUtil.StopFingerClickTip ();
  }

  /// <summary>
  /// Saves the position and original parent for a failed drop, raises the item's draw level and
  /// hides its shadow. It then reparents the item to the drag panel and marks it as in flight.
  /// Scene touch is disabled, which prevents a second item being grabbed during this drag.
  /// </summary>
  private void OnThingTouchBegin(NGUIEventDelegate sender)
  {
    DataManagerShortcuts.SaveCurrentPosition (sender.gameObject);
    Interaction.ChangeShowLevel (sender.gameObject);
    DataManagerShortcuts.SaveUserData (sender, "parent", sender.transform.parent);
    TipUtil.StopFingerMoveTip ();
    SoundUtil.PlayFingerAttatch ();
    DealDragShadow (sender.gameObject, false);

    sender.transform.parent = _dragPanel.transform;
    NGUITools.MarkParentAsChanged (sender.gameObject);
    _draggedMaterials.Add (sender.gameObject);
    SetSceneTouchEnable(false);
    sender.DOKill ();
    // A short 0.1 s tween snaps the item under the finger; OnThingTouchMove kills it once the
    // finger moves.
    sender.transform.DOMove (UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
  }

  /// <summary>
  /// Maps a draggable object's name to its shadow object; any other name finds no shadow and
  /// nothing changes.
  /// </summary>
  private void DealDragShadow (GameObject go, bool enable)
  {
    var name = go.transform.name;
    var shadowName = string.Empty;
    if (name == "flour") {
      shadowName = "flour_s";
    } else if (name == "spine_milk") {
      shadowName = "milk_s";
    } else if (name == "spine_sugar") {
      shadowName = "sugar_s";
    } else if (name == "butter") {
      shadowName = "butter_s";
    } else if (name == "spine_egg") {
      shadowName = "egg_s";
    }

    if (!string.IsNullOrEmpty (shadowName)) {
      WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), shadowName).SetActive (enable);
    }
  }

  private void OnThingTouchMove(NGUIEventDelegate sender)
  {
    sender.transform.DOKill ();
    // Kills any running tween first, because a live DOMove would overwrite this direct position
    // each frame.
    sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
  }

  private void OnThingTouchEnd(NGUIEventDelegate sender)
  {
    // A drop counts only if the touch point is inside the bowl's bounds.
    var hit = Utility.CheckTouchPointInBound(_bowl);
    if (hit) {
      // The collider stays off after a hit, so a poured item cannot be grabbed again.
      sender.gameObject.ActiveBoxCollider (false);
      SetSceneTouchEnable (true);
      PlayPourAnim (sender.gameObject);
    } else {
      // A miss tweens the item back to the position saved at touch begin over 0.2 s. Only after
      // that does it restore the parent, order and shadow, remove the item from the in-flight list
      // and re-enable touch.
      sender.transform.DOMove (DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f).OnComplete(() => {
          _draggedMaterials.Remove(sender.gameObject);
          sender.transform.parent = (Transform)DataManagerShortcuts.GetUserData(sender, "parent");
          sender.gameObject.RestoreSavedLayerAndOrder();
          NGUITools.MarkParentAsChanged(sender.gameObject);
          PlayFingerMoveTip();
          DealDragShadow(sender.gameObject, true);
          SetSceneTouchEnable(true);
        });
    }
  }

  /// <summary>
  /// Moves the item to its pour spot, then removes it from _materials and starts the pour sequence
  /// chosen by its name. A name not listed is removed without any animation.
  /// </summary>
  private void PlayPourAnim (GameObject go)
  {
    MoveTo (go, () => {
      _materials.Remove(go);
      switch (go.name) {
        case "flour":
          PlayBakingFlourAnim();
          break;
        case "spine_milk":
          PlayMilkAnim();
          break;
        case "spine_egg":
          PlayEggAnim ();
          break;
        case "butter":
          PlayButterAnim ();
          break;
        case "spine_sugar":
          PlaySugarAnim ();
          break;
      }
    });
  }

  private void PlayButterAnim ()
  {
    OnButterClick (_butter);
  }

  /// <summary>
  /// Hides the dragged butter 0.3 s in and triggers the bowl butter's animator, with three sound
  /// cues at 1.0, 1.2 and 1.3 s. At 0.6 s the bowl butter is moved under the bowl panel. All its
  /// child sprites then share one depth, and MaterialDeepth goes up once.
  /// </summary>
  private void OnButterClick (GameObject go)
  {
    _butter.ActiveBoxCollider (false);

    Interaction.DelayExec (0.3f, () => {
      _butter.SetActive (false);
    });
    _butter.Parent (Utility.CreateTempPnl ().gameObject);
    NGUITools.MarkParentAsChanged (_butter);
    _butterAnim.SetActive (true);

    var butter = WJUtils.FindGameObjectByNameInAllChildren (_bowlPanel, "butter");
    var anim = butter.GetComponent<Animator>();
    anim.SetTrigger ("play");
    SoundUtil.DelayPlaySound ("P015:002", 1f);
    SoundUtil.DelayPlaySound ("P015:002", 1.2f);
    SoundUtil.DelayPlaySound ("P015:002", 1.3f);
    DataManagerShortcuts.SaveUserData (_butterAnim, "parent", _butterAnim.transform.parent);
    Interaction.DelayExec (0.6f, () => {
      _butterAnim.transform.parent = _bowlPanel.transform;
      NGUITools.MarkParentAsChanged (_butterAnim);
      foreach (Transform child in _butterAnim.transform) {
        child.gameObject.GetComponent<UISprite>().depth = MaterialDeepth;
      }
      MaterialDeepth ++;
    });
    Interaction.DelayExec (1.4f, () => {
      PlayPourEndParticle ();
    });
  }

  /// <summary>
  /// Runs in two stages. "aniEgg2" finishes, the egg moves to "spine_egg_pos2" and plays
  /// "aniEggduan". When that finishes, the egg panel leaves, egg02 appears in the bowl and the egg
  /// is destroyed. One Complete handler serves both stages by checking the animation name.
  /// </summary>
  private void PlayEggAnim ()
  {
    var anim = _egg.GetComponent<SkeletonAnimation> ();
    var pos = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "spine_egg_pos2").transform.position;
    anim.Play ("aniEgg2");
    SoundUtil.DelayPlaySound ("P015:003", 0.3f);
    anim.state.Complete += (entry) => {
      if (entry.animation.name == "aniEgg2") {
        _egg.transform.DOMove (pos, Interaction.GetTimeToOnePos (_egg, pos, 1)).OnComplete(() => {
          var entry1 = anim.Play ("aniEggduan");
          SoundUtil.DelayPlaySound ("P015:004", 0.3f);

          anim.gameObject.RestoreSavedLayerAndOrder();
        });
      } else if (entry.animation.name == "aniEggduan") {
        PlayPourEndParticle ();

        MoveOutMaterial (_eggPanel);
        // Raises the panel's sorting order so it draws above the rest while it slides out.
        _eggPanel.GetComponent<UIPanel>().sortingOrder = 999;
        ShowThingInBowl ("egg02", 0);

        _draggedMaterials.Remove(_egg);
        UnityEngine.Object.Destroy(_egg, 0.1f);
      }
    };
  }

  /// <summary>
  /// The bowl milk fades in over the pour's length. The sound stops at 80% of it, and "aniIdle"
  /// follows the pour. The milk is taken off the in-flight list 0.5 s after the move-out starts, so
  /// the move-out's own PlayFingerMoveTip call still sees it in flight and shows no hint.
  /// </summary>
  private void PlayMilkAnim ()
  {
    var anim = _milk.GetComponent<SkeletonAnimation> ();
    var pourEntry = anim.Play ("aniPour");
    ShowThingInBowl ("milk", pourEntry.animation.duration);
    SoundUtil.DelayPlaySound ("P015:006", 0.3f);
    Interaction.DelayExec (pourEntry.animation.duration * 0.8f, () => {
      SoundUtil.StopSoundPlay ("P015:006");
    });
    anim.state.Complete += (entry) => {
      if (entry.animation.name == "aniPour") {
        anim.Play ("aniIdle");
        PlayPourEndParticle ();
      } else if (entry.animation.name == "aniIdle") {
        UnityEngine.Object.Destroy(_milkPanel);
        MoveOutMaterial (_milk);
        Interaction.DelayExec (0.5f, () => {
          _draggedMaterials.Remove(_milk);
        });
      }
    };
  }

  /// <summary>
  /// Everything is timed as fractions of the pour length d. The sound and bowl sugar start at 0.2d,
  /// the sugar shows over 0.8d, and the sound stops at 0.6d. For d = 2 s that gives 0.4 s, 1.6 s
  /// and 1.2 s.
  /// </summary>
  private void PlaySugarAnim ()
  {
    var anim = _sugar.GetComponent<SkeletonAnimation> ();
    var entry1 = anim.Play ("aniPour");
    SoundUtil.DelayPlaySound ("P015:005", entry1.animation.duration * 0.2f);
    Interaction.DelayExec (entry1.animation.duration * 0.2f, () => {
      ShowThingInBowl ("sugar01", entry1.animation.duration * 0.8f);
    });
    Interaction.DelayExec (entry1.animation.duration * 0.6f, () => {
      SoundUtil.StopSoundPlay ("P015:005");
    });
    anim.state.Complete += (entry) => {
      if (entry.animation.name == "aniPour") {
        PlayPourEndParticle ();
        MoveOutMaterial (_sugar);
        _draggedMaterials.Remove(_sugar);
      }
    };
  }

  /// <summary>
  /// Tilts the flour 60 degrees over 0.4 s, shows the pouring spine and fades the bowl flour in
  /// over the pour's length. When the pour ends, the flour tilts back upright over 0.4 s before it
  /// moves out.
  /// </summary>
  private void PlayBakingFlourAnim ()
  {
    _flour.transform.DORotate (new Vector3 (0, 0, 60), 0.4f).OnComplete(() => {
      _spineFlour.Show();
      var ske = _flour.GetComponentInChildren<SkeletonAnimation>();
      var pourEntry = ske.Play ("aniPour");
      SoundUtil.DelayPlaySound ("P015:001", 0.0f);
      ShowThingInBowl ("flour01", pourEntry.animation.duration);
      ske.state.Complete += (entry) => {
        if (entry.animation.name == "aniPour") {
          SoundUtil.StopSoundPlay ("P015:001");
          PlayPourEndParticle ();
          _flour.transform.DORotate (UnityEngine.Vector3.zero, 0.4f).OnComplete(() => {
            MoveOutMaterial (_flour);
            Destroy(_flourPanel);
            Interaction.DelayExec (0.5f, () => {
              _draggedMaterials.Remove(_flour);
            });
          });
        }
      };
    });
  }

  private void PlayPourEndParticle ()
  {
    Interaction.PlayParticle ("magic002", null, _particlePos.transform.position);
    SoundUtil.PlaySmallStepComplete ();
  }

  /// <summary>
  /// The pour duration is split 60/40 for milk and 90/10 for the rest before it goes to ShowThing.
  /// A 2 s milk pour passes 1.2 and 0.8, and a 2 s flour pour passes 1.8 and 0.2.
  /// </summary>
  private void ShowThingInBowl (string name, float duration, float delay = 0)
  {
    var go = WJUtils.FindGameObjectByNameInAllChildren (_bowlPanel, name);
    if (name == "milk") {
      Interaction.ShowThing (go, duration * 0.6f, duration * 0.4f, null, 0.2f);
    } else {
      Interaction.ShowThing (go, duration * 0.9f, duration * 0.1f, null, 0.2f);
    }
    go.GetComponent<UISprite>().depth = MaterialDeepth;
    MaterialDeepth ++;
  }

  /// <summary>
  /// Public so code outside this class can call it; these are the butter's move-out and in-flight
  /// removal steps, which the other ingredients run in their own completion handlers.
  /// </summary>
  public void OnButterEnd ()
  {
    MoveOutMaterial (_butterPanel);
    _draggedMaterials.Remove(_butter);
  }

  /// <summary>
  /// Egg and butter panels leave to the left at once, matching the side they came in from; anything
  /// else leaves right after 0.5 s. Panels and plain objects use different move calls, and both
  /// destroy the object once it is off screen.
  /// </summary>
  private void MoveOutMaterial (GameObject go, bool active = true)
  {
    float delay = 0.5f;
    var dir = Direction.Right;
    if (go == _eggPanel || go == _butterPanel) {
      dir = Direction.Left;
      delay = 0;
    }
    if (go.GetComponent<UIPanel>() != null) {
      Interaction.DealPanelChildShadow (go, false);
      Interaction.MovePanelOut (go, dir, () => {
        UnityEngine.Object.Destroy(go);
        PlayFingerMoveTip ();
      }, delay);
    } else {
      Interaction.MoveOut (go, dir, () => {
        PlayFingerMoveTip ();
        UnityEngine.Object.Destroy(go);
      }, delay);
    }
  }

  /// <summary>
  /// Each item's target is an object named after it plus "_pos", so "flour" goes to "flour_pos".
  /// The tween length comes from the distance helper.
  /// </summary>
  private void MoveTo (GameObject go, Action callback)
  {
    var name = go.name + "_pos";
    var pos = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), name).transform.position;
    go.transform.DOMove (pos, Interaction.GetTimeToOnePos (go, pos)).OnComplete(callback.Invoke);
  }

  /// <summary>
  /// Stays silent while anything is in flight. Once no ingredients remain, it brings in the blender
  /// once, guarded by _blenderMovedIn. Otherwise the loop leaves go at the last live entry in
  /// _materials and aims the hint at the bowl. Sugar and milk use their "TipPos" child as the hint
  /// origin.
  /// </summary>
  private void PlayFingerMoveTip ()
  {
    if (_draggedMaterials.Count > 0) {
      return;
    }
    if (_materials.Count == 0 && !_blenderMovedIn) {
      _blenderMovedIn = true;
      MoveInBlender ();
      return;
    }
    var i = UnityEngine.Random.Range (0, _materials.Count);
    GameObject go = null;
    foreach (var material in _materials) {
      if (material) {
        go = material;
        if (go.name == "spine_sugar" || go.name == "spine_milk") {
          go = WJUtils.FindGameObjectByNameInAllChildren (go, "TipPos");
        }
      }
    }

    TipUtil.PlayFingerMoveTip (go, _bowlTipPos);
  }

  private void MoveInBlender ()
  {
    Interaction.SetPnlOutScreen (_toolPanel, Direction.Right);
    // The tool cannot be clicked while it slides in. ShowToolClickTip enables it in the move-in
    // callback.
    _tool.GetComponent<BoxCollider> ().enabled = false;
    Interaction.DelayExec (1.95f, () => {
      SoundUtil.PlaySmallStepComplete ();
      Interaction.PlayParticle ("cover", null, _particlePos.transform.position);
    });
    Interaction.MoveIn (_toolPanel, () => {
      SoundUtil.PossiblePlay ("Common:057", 0.5f);
      // The "tool_half" sprite shows until the blender is clicked; MoveOutBlender switches it back
      // to "tool".
      _tool.GetComponent<UISprite>().spriteName = "tool_half";
      ShowToolClickTip ();
    }, 1.5f, Ease.OutBack);		
  }

  private void ShowToolClickTip ()
  {
    TipUtil.PlayFingerClickTip (WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "tooltip_pos").transform.position);
    SetSceneTouchEnable (true);
    _tool.GetComponent<BoxCollider> ().enabled = true;
  }
}
