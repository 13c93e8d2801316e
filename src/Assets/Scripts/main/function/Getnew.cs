/*
 * Plays a reveal effect for a newly obtained item, then flies its icon to where that item lives in
 * the main scene. create instantiates the prefab, and init caches and hides its parts. The caller
 * fills the icon with updateIconSprite or updateIconTexture, may set a close callback, and then
 * calls showGetNew. Which icon was filled decides two things: whether the clone flies to the level
 * panel or the deco object of the P000Main passed in, and which follow-up effects play. Scales are
 * saved before they are changed, so the tweens can restore them or scale relative to them.
 */
using UnityEngine;
using DG.Tweening;

public class Getnew : MonoBehaviour
{
	P000Main m_main;
	Transform m_parent;
	ParticleSystem m_getnew;
	GameObject m_idle;
	GameObject m_lightpanel;
	UISprite m_icon;
	UITexture m_uitexture;
	/// <summary>
	/// Set only by updateIconTexture and never reset, so once a texture has been shown, showGetNew
	/// treats this instance's icon as a texture.
	/// </summary>
	bool m_isTexture = false;
	/// <summary>
	/// Invoked at the very end of the fly-in, after the target's sound, particles and bounce have
	/// started; when null nothing is called.
	/// </summary>
	ED_Void m_CloseCallBack;
	// Use this for initialization
	void Start ()
	{
		GameUtils.setGameObjectDepth(gameObject,3500);
		GameUtils.setBoxcolliderDepth(gameObject,3500);
	}

	public static Getnew create(Transform parent,P000Main _main)
	{
		GameObject go = WJUtils.InstantiatePrefab("prefab/getnew",parent.gameObject);
		Getnew getnew = go.AddComponent<Getnew>();
		// init always reports success, so null comes back only when AddComponent yields no
		// component.
		if(getnew!=null&&getnew.init(parent,_main))
		{
			return getnew;
		}
		return null;
	}

	bool init(Transform parent,P000Main _main)
	{
		m_parent = parent;
		m_main = _main;
		m_getnew = WJUtils.FindGameObjectByNameInAllChildren(gameObject,"getnew").GetComponent<ParticleSystem>();
		m_getnew.Stop();
		m_idle = WJUtils.FindGameObjectByNameInAllChildren(gameObject,"idle");
		m_idle.SetActive(false);
		GameObject lv_obj = WJUtils.FindGameObjectByNameInAllChildren(gameObject,"lightpanel");
		m_lightpanel = WJUtils.FindGameObjectByName(lv_obj,"light");
		// The light's prefab scale is saved before it is zeroed, and showGetNew grows it back to
		// that saved value. Swapping the two lines would save zero, and the light would never
		// appear.
		DataManagerShortcuts.SaveCurrentLocalScale(m_lightpanel);
		m_lightpanel.transform.localScale = Vector3.zero;
		m_icon = WJUtils.FindGameObjectByNameInAllChildren(gameObject,"iconSprite").GetComponent<UISprite>();
		// The sprite is saved at unit scale and the texture at 0.75. The updateIcon methods
		// re-apply these after MakePixelPerfect, and the flying clone starts from them.
		m_icon.gameObject.transform.localScale = new Vector3(1,1,1);
		DataManagerShortcuts.SaveCurrentLocalScale(m_icon.gameObject);
		m_icon.gameObject.SetActive(false);
		m_uitexture = WJUtils.FindGameObjectByNameInAllChildren(gameObject,"iconTexture").GetComponent<UITexture>();
		m_uitexture.gameObject.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
		DataManagerShortcuts.SaveCurrentLocalScale(m_uitexture.gameObject);
		m_uitexture.gameObject.SetActive(false);
		return true;
	}

	/// <summary>
	/// An empty atlas path or sprite name keeps whatever the widget already had.
	/// </summary>
	public void updateIconSprite(string atlas,string spritename)
	{
		m_icon.gameObject.SetActive(true);
		if(atlas.Length>0)
		{
			m_icon.atlas = Resources.Load(atlas,typeof(UIAtlas)) as UIAtlas;
		}
		if(spritename.Length>0)
		{
			m_icon.spriteName = spritename;
		}
		m_icon.MakePixelPerfect();
		m_icon.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(m_icon.gameObject);
	}

	public void updateIconTexture(string filepath)
	{
		m_isTexture = true;
		m_uitexture.gameObject.SetActive(true);
		GameTool.SetTexture2UITexture(m_uitexture,filepath);
		m_uitexture.MakePixelPerfect();
		m_uitexture.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(m_uitexture.gameObject);
	}

	public void setCloseCallBack(ED_Void callback)
	{
		m_CloseCallBack = callback;
	}

	/// <summary>
	/// The particle plays at once and the idle object appears at 1 s. At 3 s the light is hidden,
	/// the icon is cloned next to its target, this popup is deactivated and the clone flies home.
	/// Alongside this, seq2 grows the light from zero over 0.2 s and then spins it.
	/// </summary>
	public void showGetNew()
	{
		Common.PlaySoundEffect("Common:020");
		m_getnew.Play();
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(1F);
		seq.AppendCallback(() =>
		                   {
			m_idle.SetActive(true);
		});
		seq.AppendInterval(2F);
		seq.AppendCallback(() =>
		                   {
			m_lightpanel.SetActive(false);
			GameObject cloneIcon = null;
			if(m_isTexture)
			{
				// The clone is parented under the target's parent, so the target's localPosition
				// read below is a position in the clone's own space.
				cloneIcon = GameUtils.cloneToNode(m_uitexture.gameObject,m_main.m_deco.transform.parent);
				cloneIcon.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(m_uitexture.gameObject);
			}
			else
			{
				cloneIcon = GameUtils.cloneToNode(m_icon.gameObject, m_main.m_levelpanel.transform.parent);
				cloneIcon.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(m_icon.gameObject);
			}
			DataManagerShortcuts.SaveCurrentLocalScale(cloneIcon);
			gameObject.SetActive(false);
			Vector3 localPos;

			if(!m_isTexture)
			{
				m_main.m_scrollPosControl.moveScroll(0.18f, 0.26f, null);
				localPos = m_main.m_levelpanel.transform.localPosition;
			}
			else
			{
				localPos = m_main.m_deco.transform.localPosition;
			}
			Sequence seq1 = DOTween.Sequence();
			seq1.Append(cloneIcon.transform.DOLocalMove(localPos, 0.3f).SetEase(Ease.Linear));
			// Four full turns in 0.3 s; move, spin and shrink are joined so all three run
			// together.
			seq1.Join(cloneIcon.transform.DORotate(new Vector3(0F, 0F, 360F * 4),0.3F,RotateMode.LocalAxisAdd));
			// Ends at a fifth of the clone's saved scale, e.g. 0.75 × 0.2 = 0.15 for a texture
			// icon.
			seq1.Join(cloneIcon.transform.DOScale(0.2F * DataManagerShortcuts.GetSavedLocalScale(cloneIcon), 0.30F));
			seq1.AppendCallback(() =>
			                    {
				UIWidget sprite = cloneIcon.GetComponent<UIWidget>();
				// Fades the clone's alpha to 0 over 0.2 s and destroys it only once the fade
				// completes.
				DOTween.To(()=> sprite.alpha, (val)=> sprite.alpha = val, 0F, 0.2F).OnComplete(()=>{
					GameObject.Destroy(cloneIcon);
				});
				if(!m_isTexture)
				{
					Common.PlaySoundEffect("Common:022");
					GameUtils.playParticles("finish06",m_main.m_levelpanel,998);
					GameUtils.playBounceAction(m_main.m_levelpanel,1f,false);
					GameObject levelNew = WJUtils.FindGameObjectByNameInAllChildren(m_main.m_levelpanel, "new_level");
					DataManagerShortcuts.SaveCurrentLocalScale(levelNew);
					// The new_level marker gets the bounce, breathing loop and particles only when
					// it is currently inactive. The breathing waits for the duration that
					// playBounceAction returns, so it starts after the bounce.
					if(!levelNew.activeSelf)
					{
						float bounceduration = GameUtils.playBounceAction(levelNew,1f,false);
						DOTween.Sequence().AppendInterval(bounceduration).OnComplete(()=>
						                                                             {
							GameUtils.playBreathAction(levelNew);
						});
						GameUtils.playParticles("deco04",levelNew,998);
					}
				}
				else
				{
					Common.PlaySoundEffect("P006:010");
					GameUtils.playParticles("starend",m_main.mBottomLeft.gameObject,m_main.m_deco.transform.position,998);
					GameUtils.playBounceAction(m_main.m_deco,1f,false);
				}

				if(m_CloseCallBack!=null)
				{
					m_CloseCallBack();
				}
			});
		});

		Sequence seq2 = DOTween.Sequence();
		seq2.Append(m_lightpanel.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(m_lightpanel),0.2F));
		// Ten turns over 160 s is a slow spin of 22.5 degrees per second.
		seq2.Append(m_lightpanel.transform.DORotate(new Vector3(0F,0F,360F*10),160F,RotateMode.LocalAxisAdd));
	}
}
