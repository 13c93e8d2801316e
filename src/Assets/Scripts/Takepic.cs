/*
 * Shows the last captured screenshot in a popup and lets the user share it, save it into the
 * in-game album with an animation, close, or open Showtip. SuperAwake loads the screenshot into
 * the photo texture and hides the album icon, and OnHidedOver releases the screenshot once the
 * popup is gone. The first time the popup finishes showing, a finger tip points at the save button
 * and a voice line plays. m_isClickBtn ignores every button from the save click until the last
 * callback of the save animation.
 */
using UnityEngine;
using DG.Tweening;
using WelneVan;
public class Takepic : PopupBoxBase
{

	private GameObject m_photo;
	private UISprite m_album;
	private bool m_isClickBtn = true;
	// Use this for initialization
	void Start () {
		GameUtils.setGameObjectDepth(gameObject, 800);
		GameUtils.setBoxcolliderDepth(gameObject, 800);
	}
	
	protected override void OnHidedOver()
	{
		base.OnHidedOver ();

		// The screenshot stays in memory for sharing and saving while the popup is open and is
		// released only after it has fully hidden.
		WJUtils.ReleaseLastScreenshot ();
	}
	
	void OnDestroy()
	{
	}
	
	protected override void OnShowedOver()
	{
		base.OnShowedOver();

		// The first-time flag is cleared before the tip plays, so later showings skip it.
		if (Singleton<GameManager>.Instance.isFirstGameInFoodPhoto())
		{
			Singleton<GameManager>.Instance.closeFirstGameInFoodPhoto();
			plaFingerTip ();
			GameUtils.playVoice("P003:001", 0, 0);
		}
	}

	void plaFingerTip()
	{
		GameObject toalbum = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "toalbum");
		TipUtil.PlayFingerClickTip (toalbum.transform.position, 0f, "takepic", 10);
	}

	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Instantiates prefab/takepic under "UI Root", plays the scale popup animation and a popup
	/// sound.
	/// </summary>
	public static void ShowDialog()
	{
		GameObject obj = Common.InstantiateDump("prefab/takepic", GameObject.Find("UI Root"),true);
		Takepic dialog = obj.GetComponent<Takepic>();
		dialog.Show(null, PopupBoxBase.PopupMode.ScaleOutback);

		Common.PlaySoundEffect("Common:popup");
	}

	protected override void SuperAwake()
	{
		base.SuperAwake();
		
		GameObject content = WJUtils.FindGameObjectByName(this.gameObject, "content");
		GameObject frame = WJUtils.FindGameObjectByName(content, "frame");
		this.m_photo = WJUtils.FindGameObjectByNameInAllChildren(frame, "photo");
		this.m_album = WJUtils.FindGameObjectByNameInAllChildren(frame, "album").GetComponent<UISprite>();
		this.m_album.gameObject.SetActive(false);

		UITexture photoTexture = this.m_photo.GetComponent<UITexture>();
		photoTexture.mainTexture = WJUtils.GetLastScreenshotTexture2D();
	}

	public void OnButtonClick()
	{
		string name = UIButton.current.name;
		if (!m_isClickBtn) {
			return;
		}

		if (name == "share") {

			WJUtils.UmengEvent ("sharePhoto");
			Common.PlaySoundEffect ("Common:button");

			// Sharing writes the screenshot to a file and passes the returned path to the share
			// call.
			string url = WJUtils.SaveLastScreenshot(false);

			WJUtils.SharePhoto (url,"","YOUR_FACEBOOK_APP_ID");
		}else if (name == "toalbum") {

			Common.PlaySoundEffect ("Common:button");
			TipUtil.StopFingerClickTip ();
			m_isClickBtn = false;

			// Saves under the temporary folder with the album index in the name; index 3 gives
			// cache_P003_3.png. The index is then registered with GameManager.
			int newIndex = Singleton<GameManager>.Instance.getP003AlbumIndex();
			string path = WJUtils.GetTemporaryFolderPath() + "cache"+string.Format("_P003_{0}.png", newIndex);
			WJUtils.SaveLastScreenshot(path,false);

			Singleton<GameManager>.Instance.addNewImageToFile (newIndex);


			// A copy of the photo flies to the album icon, and depth 999999 draws it above the
			// other widgets.
			GameObject flyTex = GameUtils.cloneToNode (this.m_photo, this.gameObject.transform);
			flyTex.transform.localScale = new Vector3 (1f, 1f, 1f);
			flyTex.GetComponent<UITexture> ().depth = 999999;
			this.m_album.gameObject.SetActive (true);


			// Stops earlier tweens targeting the album icon, then restarts its fade-in from 0 over
			// 0.2 s.
			DOTween.Kill (m_album,false);
			m_album.alpha = 0f;
			DOTween.To(()=>m_album.alpha, x=>m_album.alpha = x, 1.0f, 0.2f);

			// Waits 0.5 s, then in 0.5 s moves the copy to the icon while spinning four full turns
			// (1440 degrees) and shrinking to 5%. It then plays sound and particles at the icon,
			// waits 1 s, and runs the final step about 2 s after the click.
			Sequence sequence = DOTween.Sequence ();
			sequence.AppendInterval (0.5f);
			sequence.Append (flyTex.transform.DOLocalMove (m_album.transform.localPosition,0.5f));
			sequence.Join (flyTex.transform.DORotate (new Vector3(0,0,360.0f*4),0.5f,RotateMode.LocalAxisAdd));
			sequence.Join (flyTex.transform.DOScale(new Vector3(0.05f,0.05f,1.0f),0.5f));
			sequence.AppendCallback (()=>{

				Common.PlaySoundEffect ("Common:045");
				GameObject ptclPanel = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "ParticlesPanel");
				GameUtils.playParticles("deco05",ptclPanel,m_album.transform.position,998);

			});
			sequence.AppendInterval (1f);
			sequence.AppendCallback (()=>{


				UITexture ut = flyTex.GetComponent<UITexture>();
				DOTween.To(()=> m_album.alpha,x=> m_album.alpha = x, 0f, 0.2f);
				DOTween.To(()=> ut.alpha,x=> ut.alpha = x, 0f, 0.2f);

				WJUtils.ShowMessageBox (MessageTemplate.Tem(new object[]{
					"savealbum:savealbumtxt"
				}).Text);

				// Re-enabling here rather than at the click keeps a second save from starting
				// during the animation.
				m_isClickBtn = true;

			});

		} else if (name == "close") {

			Common.PlaySoundEffect ("Common:close");
			Hide (null,true);
		}else if (name == "show") {

			Common.PlaySoundEffect ("Common:button");
			Showtip.ShowDialog ();
		}
	}
	
}
