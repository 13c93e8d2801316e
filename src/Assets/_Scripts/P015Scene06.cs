/*
 * Runs the cake decoration step. On awake it restores the saved big and small cake textures, hides
 * the neck and head decorations and builds a free-placement decoration layer; startGame then
 * slides in a scroll panel with three categories. A tap or drop is routed by category: the first
 * swaps the sprite on the one neck decoration, the second shows one of six head decorations, and
 * the third adds free decorations to the layer. Each placement plays effects and can complete the
 * pet's request once for three stars. The first Next press records recipe keys and takes the food
 * photo; the second leaves the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using WelneVan;
using Extensions;


	public class P015Scene06:PBase
	{
	
		private GameObject _bigCake;

		private GameObject _smallCake;

		private int _decoAIndex = -1000;

		private int _decoBIndex = -1000;

		/// <summary>
		/// Free-placement layer for the third category, bounded by the two mask sprites and the
		/// dish; built in SuperAwake by CreateDecoLayer.
		/// </summary>
		private DecorationLayerEx _decorationLayerEx;

		/// <summary>
		/// Created on the first MoveInDecoUi call, so it stays null until startGame runs, while the
		/// snapshot and Next handlers use it directly.
		/// </summary>
		private ScrollDoubleLayer _scrollDoubleLayer;

		private Dictionary<int,bool> _decoDict = new Dictionary<int,bool>();

		/// <summary>
		/// Set by the first Next press, which takes the photo; a later press then leaves the scene
		/// instead.
		/// </summary>
		private bool _haveTakedPhoto = false;

		private bool _isNeckDecored = false;

		private GameObject _neckDeco;

		private UISprite _bigMaskSprite;
	
		private UISprite _smallMaskSprite;

		/// <summary>
		/// Once Next is pressed, closing the snapshot no longer brings the finger tip back.
		/// </summary>
		private bool _isGameEnd = false;

		/// <summary>
		/// Keeps the pet-request reward to at most one grant of three stars per scene.
		/// </summary>
		private bool _haveGainStar = false;

		/// <summary>
		/// Counted in PlayDecoParticle; every fifth placement plays an extra choose sound.
		/// </summary>
		private int decoCount;




	/// <summary>
	/// The two mask lookups call GetComponent on the result directly, so those named objects must
	/// exist under the UI Root.
	/// </summary>
	private void FindGameObject ()
		{
			_bigCake = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find("UI Root"),"bigcream");
			_smallCake = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find("UI Root"),"smallcream");
			_neckDeco = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find("UI Root"), "necklaceDeco");
			_bigMaskSprite = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find("UI Root"), "BigMaskSprite").GetComponent<UISprite>();
			_smallMaskSprite = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find("UI Root"), "SmallMaskSprite").GetComponent<UISprite>();

		}

		protected override PageNumber GetPageNum ()
		{
			return PageNumber.P015_6;
		}

		protected override PageNumber getStartGameNumber ()
		{
			return PageNumber.P015;
		}



		/// <summary>
		/// Order matters: the objects must be found before InitState writes textures into them and
		/// before the deco layer reads the mask sprites.
		/// </summary>
		protected override void SuperAwake ()
		{
			base.SuperAwake ();
			FindGameObject ();
			InitState ();
			CreateDecoLayer ();

		}

		public override void startGame ()
		{
			base.startGame ();


			MoveInDecoUi ();

			// If the stored value is missing or is not a boxed int, the exception is swallowed and
			// the stars light from zero.
			int p015startStar = 0;
			try {
				p015startStar = (int)DataManager.instance.GetGlobleData( "p015start");
			} catch (Exception) {
			}
			m_commonUI.showStar(true, 1.0f, false);
			m_commonUI.lightToStar (p015startStar, false, true);



			// After half a second the pet tip is shown only if the pet wants something from one of
			// the three categories; the scroll panel slides in either way.
			Interaction.DelayExec (0.5f, () => {
					bool haveAnyMission = Interaction.CheckPetNeed (m_Pettips, new string[]{
						"p015_decoA",
						"p015_decoB",
						"p015_decoC"
					});
					if (haveAnyMission)
					{
						m_Pettips.show (SKE_DIR._SKE_DIR_up);

					}
					
					_scrollDoubleLayer.show (true, 1f);

			});


		}

		/// <summary>
		/// Two-phase handler. The first press removes hints and the panel, records recipe keys and,
		/// after the horn plays for two seconds, hides the dish, captures the food picture and
		/// starts AfterTakePic. A later press disables touch and leaves: through the star screen to
		/// P000 when opened from a recipe, otherwise to the eating scene with the lit star count.
		/// </summary>
		protected override void onClickNextButton ()
		{
			base.onClickNextButton ();
			TipUtil.HideFingerTipPanel();
			if (_decorationLayerEx) {
				_decorationLayerEx.hideFinger ();
				_decorationLayerEx.RemoveRotateScaleBox ();
				_decorationLayerEx.decorationLayerDisable ();
			}
			GameObject.DestroyImmediate( Interaction.GetOrCreateFingerTipPnl());
			m_Pettips.hide ();

			_scrollDoubleLayer.hide (false, true, 0f);

			_isGameEnd = true;
			if (!_haveTakedPhoto) {
				SoundUtil.PlayBigStepComplete (0.5f);
				AddRecipeKey();
				_haveTakedPhoto = true;
				
				
				m_commonUI.m_camera.Hide();

				ParticleSystem finalStageHorn = Interaction.PlaySceneEndParticle ("StageHorn", 4f);
				SoundUtil.PlaySceneEndStageHornSound (1f);

				Interaction.DelayExec (2, () => {
						Interaction.HideParticle ("StageHorn");
						WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find("UI Root"), "dish").Hide();

						captureFoodPic();
						StartCoroutine ("AfterTakePic");
				});

			} else {
					SetSceneTouchEnable (false);
						if (isFromRecipe ()) {
						showStar (m_commonUI.getLightStarCnt (), () => {
							gotoScene (PageNumber.P000);		
						});
					} else {
						Commoneat.setStarCnt (m_commonUI.getLightStarCnt ());
						gotoScene (PageNumber.Commoneat);		
					}
			}
		}




		/// <summary>
		/// Children of decolayer with a nonzero saved tag and a sprite name containing deco give
		/// p015_decoA_ plus the tag; the HashSet drops repeats, so two children tagged 3 add one
		/// key. Each active head decoration i from 1 to 6 then adds p015_decoB_ plus i.
		/// </summary>
		private void AddRecipeKey(){
			HashSet<string> decoCollection = new HashSet<string> ();
			var deco = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "decolayer");
			Debug.Log ("child count:" + deco.transform.childCount);
			foreach (Transform child in deco.transform) {
				int tag = 0;
				// A child with no saved tag, or a tag that is not an int, keeps 0 and is skipped.
				try {
					tag = (int)DataManagerShortcuts.GetUserData (child.gameObject, "tag");
				} catch (Exception) {
				}
				if (tag!=0 && child.GetComponent<UISprite>().spriteName.Contains("deco")) {
					string key = "p015_decoA_"+tag;
					decoCollection.Add(key);
				}
			}

			foreach (var item in decoCollection) {
				GameManager.Instance.addKeyToRecipeList(item);
			}

			for (int i = 1; i <= 6; i++) {
				var g = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "headDeco00"+i);
				if (g &&g.activeInHierarchy) {
					string key = "p015_decoB_"+i;
					GameManager.Instance.addKeyToRecipeList(key);
				}
			}
				
		}


		/// <summary>
		/// Waits for the end of the frame before showing the dish again, then opens the food photo
		/// a quarter second later.
		/// </summary>
		private IEnumerator AfterTakePic() {
				yield return new WaitForEndOfFrame();

				WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "dish").Show();
				
				Interaction.DelayExec (0.25f, showGameFoodPhoto);
				
		}

		/// <summary>
		/// Hides the panel, the layer's finger hint and rotate-scale box and the finger tip panel
		/// for the snapshot; OnNotifySnapshotAfter brings back the panel and the layer finger.
		/// </summary>
		protected override void OnNotifySnapshotBefore() {
			base.OnNotifySnapshotBefore();
			
			_scrollDoubleLayer.HideGracefully();
			if(_decorationLayerEx)
			{
				_decorationLayerEx.hideFinger();
				_decorationLayerEx.RemoveRotateScaleBox();
			}
			TipUtil.HideFingerTipPanel();
		}
		
		protected override void OnNotifySnapshotAfter() {
			
			base.OnNotifySnapshotAfter();
			_scrollDoubleLayer.ShowGracefully();
			
			if(_decorationLayerEx)
			{
				_decorationLayerEx.showFinger();
			}
		}
		
		protected override void OnNotifySnapshotClose() {
			
			base.OnNotifySnapshotClose();
			if (!_isGameEnd) {
				TipUtil.ShowFingerTipPnl();
			}
		}

		/// <summary>
		/// The mask objects and their positions bound where free decorations may go; up to 100 of
		/// the third category are allowed. Deleting them all clears that category's selection in
		/// the panel.
		/// </summary>
		private void CreateDecoLayer(){
			List<GameObject> list = Utility.GetMaskGameobjectList (new string[] {"SmallMaskSprite","BigMaskSprite","dish"});
			List<Vector3> center = Utility.GetMaskGameobjectPosList (list);
			_decorationLayerEx = DecorationLayerEx.create (GameObject.Find ("UI Root/Screen_Center").transform,list,center,false,false);
			_decorationLayerEx.setMaxDecorations (100,"p015_decoC");
			_decorationLayerEx.GetComponent<UIPanel> ().useSortingOrder = true;
			_decorationLayerEx.GetComponent<UIPanel> ().SortingOrder (100);
			_decorationLayerEx.setDeleteAllDecoCallBack (() => {
				_scrollDoubleLayer.setItemIsSelected("p015_decoC",-1,false,string.Empty);
			});
		}
		
		/// <summary>
		/// The saved cake images are used only when both files exist; otherwise the scene's own
		/// textures stay.
		/// </summary>
		private void InitState(){
			var path = Application.persistentDataPath + "/p015bigcake.png";
			var path2 = Application.persistentDataPath + "/p015smallcake.png";
			if (System.IO.File.Exists(path) && System.IO.File.Exists(path2)) {
				var t1 = Interaction.GetTexture(path);
				var t2 = Interaction.GetTexture(path2);
				_bigCake.GetComponent<UITexture>().mainTexture = t1;
				_smallCake.GetComponent<UITexture>().mainTexture = t2;	
			}
			Utility.HideGameobjects(new string []{"headDeco001","headDeco002","headDeco003","headDeco004","headDeco005","headDeco006"});
			_neckDeco.Hide ();
			Utility.AdjustCaptureCamera ("CapMask");
		}

		/// <summary>
		/// The panel is built and wired only once; the finger move tip toward the small cake
		/// replays on every call.
		/// </summary>
		private void MoveInDecoUi(){

			if (_scrollDoubleLayer==null) {
				_scrollDoubleLayer = ScrollDoubleLayer.create(eDirection.eDirectionRight,GameObject.Find("UI Root/Screen_Right/UI_Panel").transform);
				_scrollDoubleLayer.initCategoryIcons(3,20f,0f,new string[]{"p015_decoA","p015_decoB","p015_decoC"});
				_scrollDoubleLayer.updataCloseBtn();
				_scrollDoubleLayer.OnClick += OnDecorateClick;
				_scrollDoubleLayer.setClickCategoryCallback (() => {
					TipUtil.StopUiFingerMoveTip();
				});
				_scrollDoubleLayer.OnTouchEnd += OnDecorateDragEnd;
				// On drag out, the category is first set with tag -1 and false, then the dragged
				// item's tag is marked selected.
				_scrollDoubleLayer.OnDragOut += delegate (ZJScrollItem item, DragObject sender)
				{
						string spriteName = item.getUserString();
						int tag = item.getUserTag();
						_scrollDoubleLayer.setItemIsSelected(spriteName,-1,false,string.Empty);
						_scrollDoubleLayer.setItemIsSelected(spriteName,tag,true,string.Empty);
				return true;
				};
			}
			PlayUiDecoFingerMoveTip ();

		}



		private void PlayUiDecoFingerMoveTip(){
			TipUtil.PlayUiFingerMoveTip (_smallCake.transform.position, "P015Scene06", 3.0f);

		}

		/// <summary>
		/// A drop is rejected, its drag copy destroyed and false returned, when the touch point is
		/// transparent on the big mask, the small mask and the dish all at once; opaque on any one
		/// of them is enough. Otherwise it places by category like OnDecorateClick, but
		/// third-category items land at the touch point.
		/// </summary>
		private	bool OnDecorateDragEnd(ZJScrollItem item, DragObject sender)
		{
			string spriteName = item.getUserString();
			int tag = item.getUserTag();
			ScrollItemsConfig config = ScrollItemsConfig.Tem (new object[]{spriteName+"_"+tag});
			string key = spriteName+"_"+tag;
			bool e1 = GameUtils.IsUISpriteTransparentAtPoint (_bigMaskSprite, UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos));
			bool e2 = GameUtils.IsUISpriteTransparentAtPoint (_smallMaskSprite, UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos));
			bool e3 = GameUtils.IsUISpriteTransparentAtPoint (Utility.WJFind("dish").GetComponent<UISprite> (), UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos));
			bool isIllegalArea = e1 && e2 && e3;
			if(isIllegalArea){
				GameObject temp_go = item.getUserData ();
				if (temp_go != null) {
					GameObject.Destroy (temp_go);
				}
				return false;
			}

			GameObject deco = null;
			switch (spriteName) {
			case "p015_decoA":
				_neckDeco.Show ();
				_neckDeco.GetComponent<UISprite>().spriteName = config.contentFile;
				deco = _neckDeco;
				DataManagerShortcuts.SaveUserData(deco,"tag",tag);
				break;
			case "p015_decoB":
				// The head decoration number comes from the content file name, not from the tag.
				int n = config.contentFile.GetNumberInName(1);
				deco = ShowRightHeadDeco(n);
				DataManagerShortcuts.SaveUserData(deco,"tag",tag);
				break;
			case "p015_decoC":
				deco = _decorationLayerEx.addDecoration(config.iconPath,config.contentFile,UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos),true,"p015_decoC",false);
				if(deco){
					_decorationLayerEx.playFingerPinchTip(GetPageNum(),deco.transform.position);
				}
				break;
			}
			GameObject go = item.getUserData ();
			if (go != null) {
				GameObject.Destroy (go);
			}
			if (deco) {
				PlayDecoParticle(deco,key);
			}
			return true;
		}

		/// <summary>
		/// Shows headDeco00 plus index and hides the other five; an index outside 1 to 6 hides all
		/// six and returns null.
		/// </summary>
		private GameObject ShowRightHeadDeco(int index){
			GameObject headDeco = null;
			for (int i = 1; i <= 6; i++) {
				if(i == index ){
					headDeco = Utility.WJFind ("headDeco00" + i).Show();
				}else {
					Interaction.Hide ("headDeco00" + i);
				}
					
			}
			return headDeco;
		}

		/// <summary>
		/// Tap handler: third-category items are added at the origin, and tag 0 in that category
		/// deletes the latest added decoration instead, leaving deco null so no effects play.
		/// </summary>
		private	bool OnDecorateClick(ZJScrollItem item, DragObject sender)
		{

			string spriteName = item.getUserString();
			int tag = item.getUserTag();
			ScrollItemsConfig config = ScrollItemsConfig.Tem (new object[]{spriteName+"_"+tag});
			GameObject deco = null;
			string key = spriteName+"_"+tag;
			switch (spriteName) {
			case "p015_decoA":
				_neckDeco.SetActive(true);
				_neckDeco.GetComponent<UISprite>().spriteName = config.contentFile;
				DataManagerShortcuts.SaveUserData(_neckDeco,"tag",tag);
				deco = _neckDeco;
				break;
			case "p015_decoB":
				deco = ShowRightHeadDeco(config.contentFile.GetNumberInName(1));
				DataManagerShortcuts.SaveUserData(deco,"tag",tag);
				break;
			case "p015_decoC":
				if(tag == 0){
					_decorationLayerEx.deleteLatestDecoration("p015_decoC",true);
				}else {
					deco = _decorationLayerEx.addDecoration(config.iconPath,config.contentFile,new Vector3(0f,0f,0f),true,"p015_decoC",false);
					_decorationLayerEx.playFingerPinchTip(GetPageNum(),deco.transform.position);
				}
				break;
			}
			if (deco) {
				PlayDecoParticle(deco,key);
			}
			return true;
		}

		/// <summary>
		/// Shared by taps and drops: plays a random particle, reveals Next and, when the key
		/// matches the pet's request and no star was gained yet, completes it and lights three
		/// stars. The choose sound plays on the 5th, 10th, 15th placement and so on.
		/// </summary>
		private void PlayDecoParticle(GameObject go,string key){
			Interaction.PlayRandomParticle (go,null,new string[]{"deco01","deco02","deco03","deco04","deco05","deco06"});
			showNextBtn ();
			bool haveMission = m_Pettips.isRightItem (key);
			if (haveMission && !_haveGainStar) {
				
				m_Pettips.complete ();
				m_commonUI.lightToStar (3, true, true);
				_haveGainStar = true;
				
			}
			decoCount ++;
			if (decoCount % 5 == 0) {
				SoundUtil.PlayChooseDecoSound();
			}
			SoundUtil.SinglePlaySound ("P015:018");
		}
	}
