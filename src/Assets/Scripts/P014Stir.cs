/*
 * Runs a drag-and-drop cooking step. Four ingredient panels slide in from the right, and the
 * player drags butter, egg, flour and the baking tray onto the centre bowl, where each drop plays
 * its own tween, Spine or Animator sequence. initStartGame caches scene objects and parks the
 * panels off screen, SuperStart slides them in, and startGame wires the touch handlers two seconds
 * later. A drop counts only if myUtils.OnclickBool turned true during the drag; otherwise the item
 * tweens back. Used items are renamed "0" so the finger hint skips them, and after four
 * completions the stirring tool drops in; tapping it plays the mix and moves to PageNumber.P014_2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;


public class P014Stir : PBase
{
	private GameObject _cover;                      //主界面
	private GameObject _tool_panel;                 //正上方
	private GameObject _huhu_spine;                 //小忽忽
	private GameObject Screen_Center;
	private GameObject Screen_Top;
	private GameObject Screen_Right;
	private GameObject _bowl_panel;                 //中间
	private GameObject _baking_p;                   //烤箱的盖
	private GameObject _flour_spine;                //面粉充满了
	/// <summary>
	/// Keys are 0 butter_panel, 1 egg_panel, 2 flour_panel and 3 baking_panel; SetControlLevel,
	/// MoveControlLevel and playButterAnimation index it by these numbers.
	/// </summary>
	private Dictionary<int, GameObject> _dic;       //正在操作的为1
	/// <summary>
	/// Key 0 is the baking shade and key 1 the flour shade; each is hidden while its panel is being
	/// dragged and shown again when it is released.
	/// </summary>
	private Dictionary<int, GameObject> _shade;     //遮罩图
	/// <summary>
	/// Order is butter, egg_spine, flour panel, baking panel. Entries 2 and 3 are the same objects
	/// as _dic[2] and _dic[3], so renaming the _dic entry to "0" also marks them as used for
	/// MaterialsOneTip.
	/// </summary>
	private List<GameObject> _lisClick;             //可以点击的物体
	private GameObject toolButterTip;               //出现在搅拌棒的提示
	private GameObject toolPos;                     //搅拌棒的末尾点
	private GameObject _bakingflour;                 //底部烤过的面粉
	private GameObject _flour002;                       //表层面粉口袋
	private GameObject _egg002;                       //放鸡蛋清的碗里放蛋清
	private GameObject _butter;                       //动画
	private GameObject bowl_f;                       //小碗的位置
	private GameObject finish04;                    //完成的特效
	private GameObject magic002;    
	/// <summary>
	/// Cleared on every touch begin, set while moving, and read on touch end to choose between a
	/// drop and a return.
	/// </summary>
	private bool haveCollision;                     //鸡蛋清进去了之后不让弹回
	private bool tipLoopBool;
	private int indexLayer;                         //孩子的层级
	private int depthIndex;                         //底板层的层级
	/// <summary>
	/// Starts at 30. Butter adds 1 and every other ingredient adds 10, so each later ingredient
	/// draws above the earlier ones; for example, flour then baking gives depths 40 and 50.
	/// </summary>
	private int foodLayer;                          //食材层
	private GameObject mixing_p014;                 //觉得的粉末..
	private GameObject fingerMoveTipGo;             //获取拖到指定位置的手指
	/// <summary>
	/// Gets one entry per completed ingredient; a count of 4 unlocks the stirring tool.
	/// </summary>
	private List<int> _lis;                         //操作过的
	private GameObject pos;
	private GameObject pos2;
	private GameObject bowl001;
	private GameObject Top_Ui;
	private GameObject egg_s_panel;                  //蛋清的遮罩
	private GameObject cover;
	private GameObject butter_s;                    //黄油的背景
	private GameObject baking;
	/// <summary>
	/// Starting at 50 makes the first LoopTipT pass play the sound (50 + 2 = 52 &gt;= 4, reset to
	/// 0); after that it goes 2 (silent), then 4 (sound), so the sound plays on every second pass.
	/// </summary>
	int tipIndex = 50;
	/// <summary>
	/// Passed as the finger hint's startDelay, so each hint waits 3 seconds before showing.
	/// </summary>
	int tipIndexTime = 3;

	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		initStartGame ();
	}


	//初始化页面
	private void initStartGame()
	{
		_dic = new Dictionary<int, GameObject> ();
		_shade = new Dictionary<int, GameObject> ();
		_lisClick = new List<GameObject> ();
		_lis = new List<int> ();
		// Reset to 0 so that SuperStart's lightToStar call begins from no lit stars.
		myUtils.rating = 0;
		indexLayer = 8000;
		haveCollision = false;
		tipLoopBool = false;
		foodLayer = 30;
		depthIndex = 100;
		baking = GameObject.Find ("baking");
		butter_s = GameObject.Find ("butter_s");
		toolPos = GameObject.Find ("toolPos");
		Top_Ui = GameObject.Find ("Top_Ui");
		mixing_p014 = GameObject.Find ("mixing_p014");
		bowl001 = GameObject.Find ("bowl001");
		bowl_f = GameObject.Find ("bowl_f");
		egg_s_panel = GameObject.Find ("egg_s_panel");
	

		bowl001.SetActive (false);
		mixing_p014.GetComponent<ParticleSystem> ().Stop ();
		Screen_Center = WJUtils.FindGameObjectByName (GameObject.Find ("UI Root"), "Screen_Center");
		Screen_Top = WJUtils.FindGameObjectByName (GameObject.Find ("UI Root"), "Screen_Top");
		Screen_Right = WJUtils.FindGameObjectByName (GameObject.Find ("UI Root"), "Screen_Right");
		_cover = Screen_Center.transform.Find ("cover").gameObject;
		_cover.GetComponent<ParticleSystem> ().Stop ();
		_tool_panel = Screen_Center.transform.Find ("tool_panel").gameObject;
		// The real layout position must be saved before the next line moves the panel to 1 unit
		// above Screen_Top, because DetermineComplete tweens it back to this saved position.
		DataManagerShortcuts.SaveCurrentPosition(_tool_panel);
		_tool_panel.transform.position = new Vector3 (_tool_panel.transform.position.x, Screen_Top.transform.position.y+1 , _tool_panel.transform.position.z);
		_huhu_spine = Screen_Center.transform.Find ("huhu_spine").gameObject;
	
		_huhu_spine.SetActive (false);

		finish04 = Screen_Center.transform.Find ("finish04").gameObject;
		finish04.GetComponent<ParticleSystem> ().Stop ();
		magic002 = Screen_Center.transform.Find ("magic002").gameObject;
		finish04.GetComponent<ParticleSystem> ().Stop ();

		_bowl_panel = Screen_Center.transform.Find ("bowl_panel").gameObject;
		_butter = _bowl_panel.transform.Find ("butterPlay").gameObject;
		_butter.SetActive (false);

		_dic.Add (0, Screen_Center.transform.Find ("butter_panel").gameObject);
		_dic.Add (1, Screen_Center.transform.Find ("egg_panel").gameObject);
		_dic.Add (2, Screen_Center.transform.Find ("flour_panel").gameObject);
		_dic.Add (3, Screen_Center.transform.Find ("baking_panel").gameObject);

		// Both shades are looked up through the panels' child paths, so _dic must already be
		// filled.
		_shade.Add (0, _dic [3].transform.Find ("baking").gameObject.transform.Find ("baking_s").gameObject);
		_shade.Add (1, _dic [2].transform.Find ("flourbox").gameObject.transform.Find ("flour_s").gameObject);

		_baking_p = _dic [3].transform.Find ("baking").gameObject.transform.Find ("baking_p").gameObject;
		_baking_p.GetComponent<ParticleSystem> ().Stop ();
		_flour_spine = _dic [2].transform.Find ("flourbox").gameObject.transform.Find ("flour_spine").gameObject;
		_flour_spine.SetActive (false);

		_lisClick.Add (_dic [0].transform.Find ("butter").gameObject);
		_lisClick.Add (_dic [1].transform.Find ("egg_spine").gameObject);
		_lisClick.Add (_dic [2]);
		_lisClick.Add (_dic [3]);
		// Each panel's layout position is saved first, then the panel is pushed 1.5 units right of
		// Screen_Right; shoeGame later moves every panel back to its saved position.
		foreach (GameObject item in _dic.Values) {
			DataManagerShortcuts.SaveCurrentPosition(item);
			item.transform.position = new Vector3 (Screen_Right.transform.position.x+1.5f, item.transform.position.y, item.transform.position.z);
		}

		_bakingflour = _bowl_panel.transform.Find ("bakingflour").gameObject;
		// The full scale is saved because the drop sequences grow this sprite from zero to this
		// scale with DOScale.
		DataManagerShortcuts.SaveCurrentLocalScale (_bakingflour);
		_bakingflour.SetActive (false);
		_flour002 =_bowl_panel.transform.Find ("flour002").gameObject;
		DataManagerShortcuts.SaveCurrentLocalScale (_flour002);
		_flour002.SetActive (false);
		_egg002 = _bowl_panel.transform.Find ("egg002").gameObject;
		DataManagerShortcuts.SaveCurrentLocalScale (_egg002);
		_egg002.SetActive (false);
		pos = GameObject.Find ("pos");
		pos2 = GameObject.Find ("pos2");
	}

	/// <summary>
	/// Scene touch is turned on here, but the drag handlers are attached only after
	/// startGameOnClick's 2 second wait.
	/// </summary>
	public override void startGame()
	{
		base.startGame ();
		SetSceneTouchEnable (true);
		StartCoroutine (startGameOnClick ());

	}


	IEnumerator startGameOnClick()
	{
		yield return new WaitForSeconds (2);
		foreach (GameObject item in _lisClick) {
			
			// The position re-saved here is where a missed drop tweens back to in
			// OnDividerTouchEnd.
			DataManagerShortcuts.SaveCurrentPosition(item);
			NGUIEventDelegate dividerDelegate = item.AddComponent<NGUIEventDelegate>() as NGUIEventDelegate;
			dividerDelegate.OnTouchBegin += OnDividerTouchBegin;
			dividerDelegate.OnMoving += OnDividerMoving;
			dividerDelegate.OnTouchEnd += OnDividerTouchEnd;
		}
	}

	protected override void SuperStart()
	{
		base.SuperStart ();
		showGameStart ();
		m_commonUI.showStar (true, 1, false);
		m_commonUI.lightToStar (myUtils.rating, true, true);
		// Touch stays off until startGame turns it back on.
		SetSceneTouchEnable (false);
	}

	private void showGameStart()
	{
		StartCoroutine ("shoeGame");
	}

	IEnumerator shoeGame()
	{
		yield return new WaitForSeconds (1);
		// The panels enter one by one, 0.2 seconds apart, in _dic key order.
		foreach (var item in _dic.Values) {
			yield return new WaitForSeconds (0.2f);
			myUtils.MoveIn (item, DataManagerShortcuts.GetSavedPositon(item),false);
		}
		yield return new WaitForSeconds (0.5f);
		MaterialsOneTip ();
		// showGameLockGame runs 5 seconds after the first hint is shown.
		Invoke ("showGameLockGame",5);
	}

	private void showGameLockGame()
	{
		showGameLock ();
	}
		
	/// <summary>
	/// 按住事件...
	/// </summary>
	void OnDividerTouchBegin(NGUIEventDelegate sender)
	{
		Common.PlaySoundEffect ("Common:010");
		StopFingerMoveTip ();
		haveCollision = false;
		SetControlLevel (sender.gameObject, sender.gameObject.name, 1);
		// The item glides to the finger over 0.1 seconds instead of jumping there.
		sender.transform.DOMove ( UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos), 0.1f, false);
	}


	/// <summary>
	/// 拖着运动....
	/// </summary>
	void OnDividerMoving(NGUIEventDelegate sender)
	{
		// Kills the touch-begin tween, which would otherwise keep pulling the item toward the old
		// touch point while it is set directly each frame.
		sender.transform.DOKill (false);
		StopFingerMoveTip ();
		myUtils.m_OnclickObj = sender.gameObject;
		SetControlLevel (sender.gameObject, sender.gameObject.name, 1);
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
		// The flag is consumed and reset, and the touch is ended, so the release that follows
		// lands in the haveCollision branch of OnDividerTouchEnd.
		if (myUtils.OnclickBool) {
			haveCollision = true;
			myUtils.OnclickBool = false;
			myUtils.EndCurrentTouch ();
		}
	}
		


	/// <summary>
	/// 鼠标拖动到指定的位置..或者是回到原来的位置..
	/// </summary>

	void OnDividerTouchEnd(NGUIEventDelegate sender)
	{

		if (haveCollision) {
			// The name still holds its original value here; MoveControlLevel switches on it and
			// then renames the object to "0". The collider is turned off so a placed ingredient
			// can't be grabbed again.
			MoveControlLevel (sender.gameObject, sender.gameObject.name);
			sender.gameObject.GetComponent<BoxCollider> ().enabled = false;	
		} else {
			// The return tween takes 0.3 seconds. SetControlLevelEnd waits the same time before
			// restoring the sort order, so the item stays drawn on top while it flies back, and
			// OnComplete restarts the hint.
			Sequence seq = DOTween.Sequence().Append(sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.3f,false));

			StartCoroutine (SetControlLevelEnd (sender.gameObject));
			seq.InsertCallback (0.3f, () => {
				
			});
			seq.OnComplete (() => {
				MaterialsOneTip ();
			}
			);
		}
	}

	/// <summary>
	/// Turns the collider back on, restores the resting draw order, and shows egg_s_panel whichever
	/// item was dropped.
	/// </summary>
	IEnumerator SetControlLevelEnd(GameObject obj)
	{
		yield return new WaitForSeconds (0.3f);
		obj.GetComponent<BoxCollider> ().enabled = true;
		SetControlLevel (obj, obj.name, 2);
		egg_s_panel.SetActive (true);
	}



	/// <summary>
	/// 按比吕油动画....
	/// </summary>
	private void playButterAnimation(GameObject obj)
	{
		// Hides the dragged butter and shows butterPlay in its place at a new food depth. The
		// ingredient counts as complete 1.5 seconds later while the butter panel moves out to the
		// right.
		foodLayer++;
		_butter.GetComponent<UIWidget> ().depth = foodLayer;
		_butter.SetActive (true);
		obj.SetActive (false);
		_butter.GetComponent<Animator> ().Play ("p008_butter");
		StartCoroutine (PlaySoundButterAnima ());
		StartCoroutine (PlayDetermineComplete (1.5f));
		myUtils.MoveOut (_dic [0], new Vector3(Screen_Right.transform.position.x + 1,  _dic[0].transform.position.y, _dic[0].transform.position.z));
	}


	IEnumerator PlaySoundButterAnima()
	{
		// The chop sound plays three times, at 0.3, 0.5 and 0.8 seconds.
		yield return new WaitForSeconds (0.3f);
		Common.PlaySoundEffect ("P014:003");
		yield return new WaitForSeconds (0.2f);
		Common.PlaySoundEffect ("P014:003");
		yield return new WaitForSeconds (0.3f);
		Common.PlaySoundEffect ("P014:003");

	}



	/// <summary>
	/// Plays each ingredient's drop sequence by its original object name; unknown names do nothing.
	/// Every branch ends in one PlayDetermineComplete call, which is how four drops reach the four
	/// completions DetermineComplete needs.
	/// </summary>
	private void MoveControlLevel(GameObject obj, string objName)
	{
		switch (objName)
		{
		case "butter":
			obj.name = "0";
			// tipLoopBool lets the butter sequence start only once.
			if (!tipLoopBool) {
				tipLoopBool = true;
				obj.transform.parent = _bowl_panel.transform ;
				// The butter tweens over 0.5 seconds to the butter02 child of the animation, then
				// the animation takes over from that spot.
				Sequence seq_butter = DOTween.Sequence().Append(obj.transform.DOMove(_butter.transform.Find ("butter02").transform.position, 0.5f,false));
				seq_butter.InsertCallback (0.5f, () => {
					playButterAnimation(_lisClick[0]);
				}
				);
			}
			break;
		case "egg_spine":
			obj.name = "0";
			// The egg moves to pos2 and is reparented there, then plays aniEgg2 while the egg
			// panel slides out.
			Sequence egg_s_01 = DOTween.Sequence().Append(obj.transform.DOMove(pos2.transform.position, 0.5f,false));
			obj.transform.parent =pos2.transform ;
			egg_s_01.AppendCallback (() => {
				Sequence egg_seq =DOTween.Sequence();
				
				var track = obj.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniEgg2", false);
				Common.PlaySoundEffect ("P014:004");
				myUtils.MoveOut (_dic [1], new Vector3 (Screen_Right.transform.position.x + 1, _dic [1].transform.position.y, _dic [1].transform.position.z));
				float stateup = track.animation.duration;
				// The sequence waits for the length of aniEgg2 before moving the egg on.
				egg_seq.AppendInterval (stateup);
				Vector3 pos_01 = pos.transform.position;
				// The egg goes to 0.2 units left of and above pos.
				pos_01.y = pos_01.y + 0.2f;
				pos_01.x = pos_01.x - 0.2f;
				egg_seq.Append (obj.transform.DOMove (pos_01, 0.5f, false));
				egg_seq.AppendCallback (() => {
					// bowl001 is shown at bowl_f for the cracking animation and hidden again once
					// the egg white appears.
					bowl001.transform.position = bowl_f.transform.position;
					bowl001.SetActive (true);
					Sequence egg_s_02 = DOTween.Sequence ();
					Common.PlaySoundEffect ("P014:005");
					var eggduan = obj.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniEggduan", false);
					float stateup_02 = track.animation.duration;
					egg_s_02.AppendInterval (stateup_02);
					egg_s_02.AppendCallback (() => {
						
						obj.SetActive (false);
						// The egg white sprite gets a depth 10 above the previous ingredient.
						foodLayer += 10;
						bowl001.SetActive (false);
						_egg002.GetComponent<UISprite> ().depth = foodLayer;
						_egg002.SetActive (true);
						obj.SetActive (false);
						StartCoroutine (PlayDetermineComplete (0.5f));
						obj.name = "0";
					}
					);
				}
				);
			}
			);

			break;
		case "baking_panel":
			_dic [3].name = "0";
			// Timeline from the drop: at 0.5 seconds the tray reaches pos and PlayrAnimator
			// begins; at 1 second the baked flour grows from zero over 2 seconds; at 2 seconds the
			// particles start, stop 2 seconds later, the tray rotates back, and the step
			// completes.
			Sequence seq = DOTween.Sequence().Append(obj.transform.DOMove (pos.transform.position, 0.5f,false));
			StartCoroutine (PlayrAnimator ());
			seq.InsertCallback (2, () => {
				_baking_p.GetComponent<ParticleSystem> ().Play ();
				Sequence below = DOTween.Sequence ();
				below.InsertCallback (2, () => {
					_baking_p.GetComponent<ParticleSystem> ().Stop ();
				}
				);
				below.Append (obj.transform.DORotate (new Vector3 (0, 0, 0), 0.5f, RotateMode.Fast));
				below.OnComplete (() => {
					Sequence seq_below = DOTween.Sequence ();
					StartCoroutine (PlayDetermineComplete (0.5f));
					myUtils.MoveOut (obj, new Vector3 (Screen_Right.transform.position.x + 1, obj.transform.position.y, obj.transform.position.z));
				}
				);
			}
			);
			seq.InsertCallback (1, () => {
				_bakingflour.transform.localScale = new Vector3(0,0,0);
				_bakingflour.SetActive (true);
				foodLayer += 10;
				_bakingflour.GetComponent<UISprite> ().depth = foodLayer;
				_bakingflour.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(_bakingflour), 2);
			}
			);
			break;
		case "flour_panel":
			_dic [2].name = "0";
			// Timeline from the drop: at 0.5 seconds the bag reaches pos, starts tilting to 50
			// degrees and starts aniPour; at 1 second the flour layer grows from zero over 2
			// seconds; after aniPour ends the bag rotates back, the step completes, and the bag
			// moves out.
			Sequence seq_flour = DOTween.Sequence().Append(obj.transform.DOMove (pos.transform.position, 0.5f,false));
			seq_flour.Append (obj.transform.DORotate (new Vector3 (0, 0, 50), 0.5f, RotateMode.Fast));
			seq_flour.InsertCallback (0.5f, () => {
				_flour_spine.SetActive (true);
				var track = _flour_spine.GetComponent<SkeletonAnimation> ().state.SetAnimation (0,"aniPour",false);
				StartCoroutine (PlaySoundFlour ());
				float state = track.animation.duration;
				Sequence below = DOTween.Sequence ();
				below.AppendInterval (state);
				below.Append (obj.transform.DORotate (new Vector3 (0, 0, 0), 0.5f, RotateMode.Fast));
				below.OnComplete (() => {
					Sequence seq_below = DOTween.Sequence ();
					StartCoroutine (PlayDetermineComplete (0.5f));
					// The hint is refreshed 2 seconds after this step completes.
					Invoke("MaterialsOneTip",2);
					
					myUtils.MoveOut (obj, new Vector3 (Screen_Right.transform.position.x + 1, obj.transform.position.y, obj.transform.position.z));
				}
				);
			}
			);
			seq_flour.InsertCallback (1, () => {
				_flour002.transform.localScale = new Vector3(0,0,0);
				_flour002.SetActive (true);
				foodLayer += 10;
				_flour002.GetComponent<UISprite> ().depth = foodLayer;
				_flour002.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(_flour002), 2);
			}
			);
			break;
		}
	}

	IEnumerator PlaySoundFlour()
	{
		// The pouring sound is cut off after 1.5 seconds.
		Common.PlaySoundEffect ("P014:002");
		yield return new WaitForSeconds (1.5f);
		Common.StopSoundEffect ("P014:002");
	}

	IEnumerator PlayrAnimator()
	{
		// Drives the oven Animator through its states with sounds, about 4.3 seconds in all (0.5 +
		// 1 + 1 + 1 + 0.5 + 0.3), and ends on "New State".
		yield return new WaitForSeconds (0.5f);
		Common.PlaySoundEffect ("Common:081");
		baking.GetComponent<Animator> ().Play ("p014_baking");
		yield return new WaitForSeconds (1f);
		Common.PlaySoundEffect ("P014:006");
		_baking_p.GetComponent<ParticleSystem> ().Play ();
		baking.GetComponent<Animator> ().Play ("p014_baking_idle");
		yield return new WaitForSeconds (1f);
		_baking_p.GetComponent<ParticleSystem> ().Stop ();
		Common.StopSoundEffect ("P014:006");
		yield return new WaitForSeconds (1f);
		baking.GetComponent<Animator> ().Play ("p014_baking_stop");
		yield return new WaitForSeconds (0.5f);
		Common.PlaySoundEffect ("Common:082");
		yield return new WaitForSeconds (0.3f);
		baking.GetComponent<Animator> ().Play ("New State");

	}

	/// <summary>
	/// 播放正确的事件
	/// </summary>

	IEnumerator PlayDetermineComplete(float time = 0.5f)
	{
		// Waits before the success sound and DetermineComplete, so the effect lines up with the
		// end of each drop sequence.
		yield return new WaitForSeconds (time);
		Common.PlaySoundEffect ("Common:045");
		DetermineComplete ();
	}

	/// <summary>
	/// An index of 1 lifts the named item's panel to sortingOrder depthIndex (100) and hides its
	/// shade or background; any other index restores the resting order. Unknown names do nothing.
	/// </summary>
	private void SetControlLevel(GameObject obj, string objName, int index)
	{
		switch (objName)
		{
		case "butter":
			if (index == 1) {
				obj.GetComponent<UISprite> ().depth = 100;
				_dic [0].GetComponent<UIPanel> ().sortingOrder = depthIndex;
				_dic [0].GetComponent<UIPanel> ().useSortingOrder = true;
				butter_s.SetActive (false);
			} else {
				obj.GetComponent<UISprite> ().depth = 52;
				_dic [0].GetComponent<UIPanel> ().sortingOrder = 0;
				_dic [0].GetComponent<UIPanel> ().useSortingOrder = false;
				butter_s.SetActive (true);
			}
			break;
		case "egg_spine":
			if (index == 1) {
				egg_s_panel.SetActive (false);
				_dic [1].GetComponent<UIPanel> ().depth = 100;
				_dic [1].GetComponent<UIPanel> ().sortingOrder = depthIndex;
				_dic [1].GetComponent<UIPanel> ().useSortingOrder = true;
				// The Spine egg draws through its MeshRenderer, so its order is raised separately:
				// 10 while dragged and 6 at rest.
				_lisClick[1].GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer>().sortingOrder = 10;
			} else {
			
				_dic [1].GetComponent<UIPanel> ().depth = 50;
				_dic [1].GetComponent<UIPanel> ().useSortingOrder = false;
				_dic [1].GetComponent<UIPanel> ().sortingOrder = 0;
				_lisClick[1].GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer>().sortingOrder = 6;
			}
			break;
		case "baking_panel":
			if (index == 1) {
				_dic [3].GetComponent<UIPanel> ().sortingOrder = depthIndex;
				_dic [3].GetComponent<UIPanel> ().useSortingOrder = true;
				_shade [0].SetActive (false);
			} else {
			
				_dic [3].GetComponent<UIPanel> ().sortingOrder = 0;
				_dic [3].GetComponent<UIPanel> ().useSortingOrder = false;
				_shade [0].SetActive (true);
			}
			break;
		case "flour_panel":
			if (index == 1) {
				_dic [2].GetComponent<UIPanel> ().useSortingOrder = true;
				_dic [2].GetComponent<UIPanel> ().sortingOrder = depthIndex;
				_shade [1].SetActive (false);
			} else {
				_dic [2].GetComponent<UIPanel> ().useSortingOrder = false;
				_dic [2].GetComponent<UIPanel> ().sortingOrder = 0;
				_shade [1].SetActive (true);
			}
			break;
		}

	}


	/// <summary>
	/// 拖到指定位置播放的动画..
	/// </summary>
	private void DetermineComplete()
	{
		// The count is read before the add, so the entries stored are 0, 1, 2 and 3.
		int indexFood = _lis.Count;
		finish04.GetComponent<ParticleSystem> ().Play ();
		finish04.transform.position = _bowl_panel.transform.position;
		_lis.Add (indexFood++);
		MaterialsOneTip ();
		// On the fourth completion the hint is stopped and the tool panel tweens back from above
		// the screen to its saved position.
		if (_lis.Count >= 4) {
			StopFingerMoveTip ();
			_tool_panel.SetActive (true);
			Sequence tool_1 = DOTween.Sequence().Append(_tool_panel.transform.DOMove(DataManagerShortcuts.GetSavedPositon(_tool_panel), 0.5f,false));
			Common.PlaySoundEffect ("Common:007");
			StartCoroutine (DetermineOver ());
		}

	}

	/// <summary>
	/// 获取面粉的特效
	/// </summary>
	private GameObject PlayParticles(string  name)
	{
		// Instantiates the prefab at "Particles/" plus the name under Top_Ui, plays it at the bowl
		// centre, and returns it.
		GameObject obj =Common.InstantiateDump ("Particles/"+name, GameObject.Find ("Top_Ui"), true);
		myUtils.PlayStopParticles (obj, _bowl_panel.transform.position, true);
		return obj;

	}

	IEnumerator DetermineOver()
	{
		// After 0.5 seconds the static tool is swapped for its Spine version in aniStop, the
		// blinking tap hint starts at toolPos, and the tool gets its own touch handlers.
		yield return new WaitForSeconds (0.5f);
		_tool_panel.transform.Find ("tool").gameObject.SetActive (false);
		_tool_panel.transform.Find ("tool_spine").gameObject.SetActive (true);
		_tool_panel.transform.Find ("tool_spine").GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniStop", false);
		LoopMoveTipT (toolPos.transform.position);
		NGUIEventDelegate dividerDelegate = _tool_panel.AddComponent<NGUIEventDelegate>() as NGUIEventDelegate;
		dividerDelegate.OnTouchBegin += OnToolTouchBegin;
		dividerDelegate.OnMoving += OnToolMoving;
		dividerDelegate.OnTouchEnd += OnToolTouchEnd;
		// cover is set only here, so OnNotifySnapshotBefore hides the cover effect only from this
		// point on.
		this.cover = _cover;

	}
	////循环 在搅拌棒处出现手指点击的动画
	private void LoopMoveTipT(Vector3 postion) {
		// The click hint is created once and reused on later calls.
		if (toolButterTip == null) {
			toolButterTip = Common.InstantiateDump ("prefab/Tip/clickTip", Top_Ui, true);
		}

		toolButterTip.transform.position = postion;
		toolButterTip.SetActive (false);
		// Started by name so that StopCoroutine("LoopTipT") can stop it.
		StartCoroutine ("LoopTipT");
	}

	IEnumerator LoopTipT()
	{
		// Each pass toggles the hint four times, 0.8 seconds apart (3.2 seconds), which leaves it
		// as it started, then starts itself again.
		yield return new WaitForSeconds (0.8f);
		toolButterTip.SetActive (!toolButterTip.activeSelf);
		tipIndex += 2;
		if (tipIndex >= 4) {
			Common.PlaySoundEffect ("Common:023");
			tipIndex = 0;
		}
		yield return new WaitForSeconds (0.8f);
		toolButterTip.SetActive (!toolButterTip.activeSelf);
		yield return new WaitForSeconds (0.8f);
		toolButterTip.SetActive (!toolButterTip.activeSelf);
		yield return new WaitForSeconds (0.8f);
		toolButterTip.SetActive (!toolButterTip.activeSelf);
		StartCoroutine ("LoopTipT");
	}

	/// <summary>
	/// 停止循环提示
	/// </summary>
	private void StopLoopTip() {
		StopCoroutine ("LoopTipT");
		toolButterTip.SetActive (false);
	}

	/// <summary>
	/// 按下工具的事件..
	/// </summary>

	private void OnToolTouchBegin(NGUIEventDelegate sender) {
		StopFingerMoveTip ();
		StopLoopTip ();
	}

	void OnToolMoving(NGUIEventDelegate sender) {
		// Ends the touch at once, so the tool can't be dragged; a press and release runs
		// OnToolTouchEnd.
		myUtils.EndCurrentTouch ();
	}

	void OnToolTouchEnd(NGUIEventDelegate sender)
	{
		// The collider is turned off so the mixing starts only once.
		sender.gameObject.GetComponent<BoxCollider>().enabled = false;	
		CancelInvoke ("LoopMoveTipT");
		StopCoroutine ("LoopTipT");
		Common.PlaySoundEffect ("P014:007");
		_tool_panel.transform.Find ("tool_spine").GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniWork", true);
		_tool_panel.transform.Find ("tool").gameObject.SetActive (false);
		_huhu_spine.SetActive (true);
		_huhu_spine.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniMix", false);
		mixing_p014.GetComponent<ParticleSystem> ().Play ();
		StartCoroutine (GameOver ());
	}

	IEnumerator GameOver()
	{
		_cover.GetComponent<ParticleSystem> ().Stop ();
		// The mix runs for 4 seconds. Then the rating is set to 1, the tool is reset and moves
		// above the screen, and the scene changes 2 seconds later.
		yield return new WaitForSeconds (4);
		Common.StopSoundEffect ("P014:007");
		showCommonUIRating (1);
		mixing_p014.GetComponent<ParticleSystem> ().Stop ();
		_huhu_spine.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniIdle", false);
		_tool_panel.transform.Find ("tool_spine").GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniStop", false);
		_tool_panel.transform.Find ("tool_spine").gameObject.SetActive (false);
		_tool_panel.transform.Find ("tool").gameObject.SetActive (true);
		_cover.GetComponent<ParticleSystem> ().Play ();
		Common.PlaySoundEffect ("P014:008");
		myUtils.MoveOut (_tool_panel, new Vector3 ( _tool_panel.transform.position.x, Screen_Top.transform.position.y+1 , _tool_panel.transform.position.z));
		yield return new WaitForSeconds (2f);

		gotoScene (PageNumber.P014_2);
	}

	private void showCommonUIRating(int ratingIndex)
	{
		myUtils.rating = ratingIndex;
		// Stars are lit only when fewer or more than 3 are lit now.
		if (m_commonUI.getLightStarCnt () != 3) {
			m_commonUI.lightToStar (myUtils.rating, true, true);
		}
	}

	private void MaterialsOneTip()
	{
		// Each call stops the previous hint, so only the last item in _lisClick order that isn't
		// named "0" ends up hinted; with only baking done, the flour bag is shown. Once all four
		// are "0", no hint is started.
		foreach (var lisClick in this._lisClick) {
			if (lisClick.name != "0") {
				PlayFingerMoveTip (lisClick.transform.position,_bowl_panel.transform.position,tipIndexTime);
			}
		}
	}


	/// <summary>
	/// The hint object is created once. A duration of 0 uses myUtils.tipTime, and any other value
	/// sets 0.3 seconds; every hint shows twice per round and repeats.
	/// </summary>
	void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos, float startDelay = 5f, float restartDelay = 5f, float duration = 0) {
		StopFingerMoveTip ();
		if (fingerMoveTipGo == null) {
			fingerMoveTipGo = Common.InstantiateDump ("prefab/Tip/FingerMoveTip", Top_Ui, true);
		}

		FingerMoveTip fingerTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
		fingerTip.startDelay = startDelay;
		fingerTip.tipCount = 2;
		fingerTip.restartDelay = 5;
		fingerTip.repeatForver = true;
		fingerTip.startPos = startPos;
		fingerTip.endPos = endPos;
		if (duration != 0) {
			fingerTip.duration = 0.3f;
		} else {
			fingerTip.duration = myUtils.tipTime;
		}
		fingerTip.PlayFingerTip ();
	}

	void StopFingerMoveTip()
	{
		// Does nothing until the hint object has been created.
		if (fingerMoveTipGo != null) {
			FingerMoveTip fingerTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
			fingerTip.StopFingerTip ();
		}
	}
		

	protected override void OnFinishLoading ()
	{
		base.OnFinishLoading ();
	}

	protected override void SuperDestroy ()
	{
		base.SuperDestroy ();
	}

	protected override void OnNotifySnapshotBefore ()
	{
		base.OnNotifySnapshotBefore ();
		// Top_Ui and, once it is assigned, the cover effect are hidden for the snapshot; the close
		// handler brings back only Top_Ui.
		Top_Ui.SetActive (false);
		if (cover != null) {
			cover.SetActive (false);
		}
	}

	protected override void OnNotifySnapshotClose ()
	{
		base.OnNotifySnapshotClose ();
		Top_Ui.SetActive (true);
	}

	protected override PageNumber getStartGameNumber ()
	{
		// Both this and GetPageNum return P014.
		return PageNumber.P014;
	}

	protected override PageNumber GetPageNum ()
	{
		return PageNumber.P014;
	}

}
