/*
 * Runs the home page. SuperAwake creates the toolbar and intro animation prefabs, shrinks the play
 * button to zero scale and keeps only the logo for the configured language. When loading finishes
 * the intro plays; its end callback starts the music and, at once if skipped or after a
 * language-dependent delay, calls doWelcome, which brings in the toolbar, logo and buttons and
 * grows the play button. Clicking play spins it away and goes to P000.
 */
using UnityEngine;

using DG.Tweening;
using TORVILOR;

public class P100Welcome:PBase{
	
	
	HomeToolbar homeToolbar;
	
	Anime anime;
	
	GameObject startBtn;
	
	GameObject m_logospine;

	/// <summary>
	/// Static, so it outlives the page instance; SuperAwake sets it to true on each load.
	/// </summary>
	public static bool s_isHomePageIn = true;
	
	protected override void SuperAwake(){
		base.SuperAwake();
	 	s_isHomePageIn = true;
		initToolbar();
		initWelcome();
		initIntroAnimation();
		// The idle particle stays stopped until the play button finishes growing in doWelcome.
		WJUtils.FindGameObjectByName(mCenter,"beginidle").GetComponent<ParticleSystem>().Stop();

        GameObject healthNoticeHome = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "HealthNoticeHome");
        healthNoticeHome.SetActive(false);
    }
	protected override void SuperStart(){
		base.SuperStart();
	}
	
	private void initIntroAnimation(){
		GameObject o = Common.InstantiateDump("prefab/anime",GameObject.Find("UI Root"),true);
		anime = o.GetComponent<Anime>();
		// A skipped intro calls doWelcome at once; otherwise the title sound plays and doWelcome
		// follows after 9 seconds for Chinese or 6 for any other language.
		anime.setEndCallBack(() => {
			Common.PlayBackground("BGM:001",1.0f);
			GameObject obj = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "004");
			if (obj != null)
			{
                obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            }
			if(anime.s_isSkip)
			{
				doWelcome();
			}else{
				Common.PlaySoundEffect("Title:004");
				
				int delay = 0;
				var language = IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language.ToString().ToLower();
				if ( language == "chinese") {
					delay = 9;
				}else{
					delay = 6;
				}

				Sequence welcomeSeq = DOTween.Sequence();
				welcomeSeq.AppendInterval(delay);
				welcomeSeq.AppendCallback(()=>{
					doWelcome();
				});
			}
			
		});
	}

	private void initToolbar(){
		GameObject o = Common.InstantiateDump("prefab/HomeToolbar",GameObject.Find("UI Root"),true);
		homeToolbar = o.GetComponent<HomeToolbar>();
	}
	
	/// <summary>
	/// The scale is saved before it is set to zero so it can be restored later; the logo for the
	/// other language is destroyed and the kept one stays hidden until doWelcome.
	/// </summary>
	private void initWelcome(){
		startBtn = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"),"play");
		startBtn.SaveCurrentLocalScale ();
		startBtn.transform.localScale = Vector3.zero;
		
		startBtn.AddComponent<NGUIEventDelegate>().OnSingleClick += OnStartClick;
		
		var language = IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language.ToString().ToLower();
		if ( language != "chinese") {
			m_logospine = WJUtils.FindGameObjectByNameInAllChildren(mCenter,"logospine");
			Destroy(WJUtils.FindGameObjectByNameInAllChildren(mCenter,"logospine_zh"));
		}else{
			m_logospine = WJUtils.FindGameObjectByNameInAllChildren(mCenter,"logospine_zh");
			Destroy(WJUtils.FindGameObjectByNameInAllChildren(mCenter,"logospine"));
		}
		m_logospine.SetActive(false);
	}
	
	/// <summary>
	/// CanClick with a two-second window ignores repeat taps. Touch is then disabled and the button
	/// turns four full times (1440 degrees) while shrinking to zero over one second before the
	/// scene changes.
	/// </summary>
	void OnStartClick(NGUIEventDelegate sender)
	{
		if (WJUtils.CanClick("start", 2.0f)) {
			Common.PlaySoundEffect("Common:button1");
			WJUtils.FindGameObjectByName(mCenter,"beginidle").SetActive(false);
			WJUtils.FindGameObjectByName(mCenter,"begin").GetComponent<ParticleSystem>().Play();
			SetSceneTouchEnable(false);
			WJUtils.HideHuaweiSignInButton();
			WJUtils.HideMoreGameButton();
		
			WJUtils.ShowChartboostOnPlayButton();
			Sequence seq = DOTween.Sequence();
			seq.Append(startBtn.transform.DORotate(new Vector3(0f,0f,1440f),1f,RotateMode.LocalAxisAdd));
			seq.Join(startBtn.transform.DOScale(new Vector3(0f,0f,1f),1f).SetEase(Ease.Linear));
			seq.OnComplete(() =>{
				startBtn.SetActive(false);
				gotoScene(PageNumber.P000);
			});
			
		}
		
	}
	
	
	/// <summary>
	/// The toolbar is moved out here so doWelcome can slide it in after the intro.
	/// </summary>
	protected override void OnFinishLoading ()
	{
		base.OnFinishLoading();
		anime.playIntroAnimation();
	    homeToolbar.MoveOut();

	}
	
	protected override void SuperDestroy(){
		base.SuperDestroy();
	}
	
	protected override PageNumber GetPageNum ()
	{
		return PageNumber.P100;
	}
	
	
	protected override void OnNotifySnapshotBefore() {
			base.OnNotifySnapshotBefore();
			mGameMenu.SetActive(false);
	}
	
	protected override void OnNotifySnapshotAfter() {
			base.OnNotifySnapshotAfter();
			mGameMenu.SetActive(true);
	}
	
	/// <summary>
	/// The toolbar enters after half a second, and the logo plays aniEnter and then loops aniIdle.
	/// The play button's collider is disabled while it turns four times and grows to full scale
	/// over 1.5 seconds; on completion the collider, idle particle and breathing effect come back.
	/// </summary>
	private void doWelcome(){
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
			homeToolbar.MoveIn();
		});

		WJUtils.ShowMoreGameButton(-1,-1,64,64,"20180719pldm","market://search?q=examplepublisher&c=apps",'1',false);
		WJUtils.ShowHuaweiSignInButton();
		if (m_logospine != null) {
			m_logospine.SetActive(true);
			Spine.Unity.SkeletonAnimation anim = m_logospine.GetComponent<Spine.Unity.SkeletonAnimation>();
			Spine.TrackEntry track = anim.state.SetAnimation(0,"aniEnter",false);
			anim.state.AddAnimation(0,"aniIdle",true,0);
			Common.PlaySoundEffect("Common:003");
		}

		BoxCollider _BoxCollider = startBtn.GetComponent<BoxCollider>();
		if (_BoxCollider != null) {
			_BoxCollider.enabled = false;
		}
		Sequence seq2 = DOTween.Sequence();
		seq2.AppendInterval(1.5f);
		seq2.AppendCallback(() =>{
			
			GameObject _gameObject = WJUtils.FindGameObjectByNameInAllChildren(mCenter,"in");
			if(_gameObject != null){
				_gameObject.GetComponent<ParticleSystem>().Play();
			}
			Common.PlaySoundEffect("Common:050");
		});
		seq2.Join(startBtn.transform.DORotate(new Vector3(0f,0f,1440f),1.5f,RotateMode.LocalAxisAdd));
		seq2.Join(startBtn.transform.DOScale(new Vector3(1f,1f,1f),1.5f).SetEase(Ease.Linear));
		seq2.OnComplete(() =>{
			WJUtils.FindGameObjectByName(mCenter,"beginidle").GetComponent<ParticleSystem>().Play();
			_BoxCollider.enabled = true;
			startBtn.SetActive(true);
			GameUtils.playBreathAction(startBtn);
		});
	}
	
}
