/*
 * Builds an NGUI corner menu. A main button toggles a row of horizontal buttons and a column of
 * vertical buttons, which slide out from under it and back. Two groups of "outside" buttons stay
 * visible and shift to sit just past the expanded row or column. Awake runs InitPopupMenu, which
 * creates the main button first because every later position uses its size and origin. ToggleMenu
 * flips m_opened before it animates anything with DOTween, and the outside-button positions read
 * that flag. Clicks play a sound and an animation. The music button flips the shared WJSound2D
 * mute, and other clicks are forwarded to ClickTarget through SendMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using TORVILOR;

[RequireComponent(typeof(UIAnchor))]
public class LBPopupMenu : MonoBehaviour {

    /// <summary>
    /// Points to the most recently awakened instance. OnDestroy clears it only while it still
    /// points to that instance.
    /// </summary>
    public static LBPopupMenu Current = null;

    public delegate void EventOpenMenu();

    public event EventOpenMenu OnOpenMenu;

    public delegate void EventCloseMenu();

    public event EventCloseMenu OnCloseMenu;

	public UIAtlas					        ButtonAtlas;
	public string					        ButtonMain;
	public string					        ButtonMainOpened;
	/// <summary>
	/// Each sprite name is also used as the button GameObject's name. Clicks and Find lookups
	/// identify buttons by that name.
	/// </summary>
	public List<string>				        ButtonHorizontal;
	public List<string>				        ButtonVertical;
    public List<string>                     ButtonHorizontalOutSide;
    public List<string>                     ButtonVerticalOutSide;
	public string					        ButtonMusic;
	public string					        ButtonMusicMute;
	public AudioClip				        ClickAudioClip;
	public GameObject				        ClickTarget;
	public string					        ClickTargetMethod;
	public AnimationClip			        ClickAnimation;

    /// <summary>
    /// Duration in seconds of every open, close and reposition tween.
    /// </summary>
    public float                            ANIMATION_TIME = 0.2f;

    /// <summary>
    /// Left at zero, the main button's position is derived from its sprite size and the anchor
    /// corner instead.
    /// </summary>
    public Vector2                          ButtonPosition = Vector2.zero;
    public int                              ButtonDepth = 500;
    public int                              ButtonSpace = 10;

    /// <summary>
    /// Read by the outside-button position methods, so it must be flipped before they run.
    /// </summary>
    private bool			                m_opened                    = false;
	private GameObject		                m_buttonMain				= null;
	private UIButton		                m_buttonMainUIButton		= null;

	/// <summary>
	/// Size of the main button sprite. Every other button steps by this size plus ButtonSpace, so
	/// all buttons share one grid.
	/// </summary>
	private Vector2			                m_buttonSize				= Vector2.zero;

	/// <summary>
	/// Main button local position. Closed buttons rest here, stacked under the main button.
	/// </summary>
	private Vector2			                m_originPosition			= new Vector2();
	private GameObject		                m_buttonMainSprite			= null;
	private GameObject		                m_buttonMainOpenedSprite	= null;
	private GameObject		                m_buttonMusicSprite			= null;
	private GameObject		                m_buttonMusicMuteSprite		= null;

    private GameObject                      m_verticalOutSideGo         = null;
    private GameObject                      m_horizontalOutSideGo        = null;

	void Start() {
	
	}

    void Awake()
    {
		InitPopupMenu ();
		Current = this;

        // The event is static, so OnDestroy removes this handler again.
        WJSound2D.OnMuteCallback += OnMuteCallback;
    }

	void OnDestroy() {
		if (Current == this) {
			Current = null;
		}

        WJSound2D.OnMuteCallback -= OnMuteCallback;
	}

    GameObject AddButton(string spriteName, int depth, GameObject parent = null) {

        // A missing parent means the button becomes a direct child of this object, where _OpenMenu
        // and _CloseMenu look for it.
        parent = parent == null ? gameObject : parent;
        string buttonName = spriteName;

        // When the language is Chinese, "moregame" uses the "_zh" sprite. The GameObject keeps the
        // unsuffixed name, so click handling and Find lookups still match it.
        if (spriteName == "moregame") {
            string _languageType = SettingReader.ScriptableObject.Language.ToString().ToLower();
            if(_languageType == "chinese") {
                spriteName = spriteName + "_zh";
            }
        }

		GameObject buttonGo = WJNGUITools.AddButton(parent, ButtonAtlas, spriteName, depth, this,"OnButtonClick");
        buttonGo.name = buttonName;
        if (ClickAnimation) {
			// The clip is registered as "ClickAni" and is not played automatically. OnButtonClick
			// plays it on each click.
			Animation anim = buttonGo.AddComponent<Animation>();
			anim.AddClip(ClickAnimation,"ClickAni");
			anim.playAutomatically = false;
		}

		UIButton uiButton = buttonGo.GetComponent<UIButton> ();
		if (uiButton != null)
		{
			// Every button state uses plain white, so hover and press tints never change the
			// sprite's colour.
			uiButton.defaultColor = new Color(1f, 1f, 1f);
			uiButton.disabledColor = new Color(1f, 1f, 1f);
			uiButton.pressed = new Color(1f, 1f, 1f);
			uiButton.hover = new Color(1f, 1f, 1f);
		}

        DataManagerShortcuts.SaveCurrentLocalScale(buttonGo);
        GameUtils.playBreathAction (buttonGo);
		return buttonGo;
	}

	void CreateMainButton () {
		m_buttonMain = AddButton (ButtonMain,ButtonDepth,null);
		m_buttonMainUIButton = m_buttonMain.GetComponent<UIButton> ();
		// The sprite child is looked up by the same name as the sprite.
		m_buttonMainSprite = m_buttonMain.transform.Find(ButtonMain).gameObject;

		UISprite sprite = m_buttonMainSprite.GetComponent<UISprite> ();
		m_buttonSize = new Vector2(sprite.width,sprite.height);
        
		// Sprite width and height are integers, so the halving is integer division. Example: an
		// 81x61 sprite on TopRight gives px 40+1=41 and py 30+1=31, both negated to (-41,-31), so
		// the button sits just inside the corner. Sides not listed keep both values positive.
		if (ButtonPosition.x == 0 && ButtonPosition.y == 0) {

			float px = sprite.width / 2 + 1;
			float py = sprite.height / 2 + 1;
            
			UIAnchor anchor = GetComponent<UIAnchor>();
			switch (anchor.side) {
			case UIAnchor.Side.TopLeft:
                py = -py;
				break;
			case UIAnchor.Side.TopRight:
                px = -px;
                py = -py;
				break;
			case UIAnchor.Side.BottomLeft:
				break;
			case UIAnchor.Side.BottomRight:
                px = -px;
				break;
			default:
				break;
			}
			m_originPosition = new Vector2 (px, py);
		} else {
			m_originPosition = ButtonPosition;
		}

		m_buttonMain.transform.localPosition = m_originPosition;
        
		// The opened-state sprite is added hidden as a child of the main button. ToggleMenu swaps
		// which of the two sprites is visible.
		if (!string.IsNullOrEmpty(ButtonMainOpened)) {
			UISprite sp = WJNGUITools.AddSprite(m_buttonMain, ButtonAtlas, ButtonMainOpened, ButtonDepth);
			m_buttonMainOpenedSprite = sp.gameObject;
			m_buttonMainOpenedSprite.SetActive(false);
		}
	}

    void CreateHorizontalOutSideButtons(ref List<string> spriteNames)
    {
        // Outside buttons live in their own child container, so _OpenMenu and _CloseMenu, which
        // only search direct children, never move them. They are created visible and placed at
        // once.
        m_horizontalOutSideGo = NGUITools.AddChild(gameObject);
        m_horizontalOutSideGo.name = "HorizontalOutSide";
        CreateOtherButtons(ref spriteNames, true, m_horizontalOutSideGo);

        ResetHorizontalOutSideButtonsPosition(true);
    }

    protected void CreateVerticalOutSideButtons(ref List<string> spriteNames)
    {
        m_verticalOutSideGo = NGUITools.AddChild(gameObject);
        m_verticalOutSideGo.name = "VerticalOutSide";
        CreateOtherButtons(ref spriteNames, true, m_verticalOutSideGo);

        ResetVerticalOutSideButtonsPosition(true);
    }

    void CreateOtherButtons(ref List<string> spriteNames, bool isshowd = false, GameObject parent = null) {
		// The depth count restarts on each call. Every group starts at ButtonDepth-1 and counts
		// down, so earlier names draw above later ones and all draw below the main button.
		int depth = ButtonDepth;
		foreach (string spriteName in spriteNames) {
			depth--;
			GameObject buttonGo = AddButton(spriteName,depth,parent);
			
            buttonGo.transform.localPosition = m_originPosition;

            Debug.Log("LBPopmenu..." + spriteName);
            // The music button gets a second mute sprite, and RefreshMusicButton shows one of the
            // pair according to the current mute state.
            if (spriteName == ButtonMusic && !string.IsNullOrEmpty(ButtonMusicMute)) {
                m_buttonMusicSprite = buttonGo.transform.Find(ButtonMusic).gameObject;

                m_buttonMusicMuteSprite = WJNGUITools.AddSprite(buttonGo, ButtonAtlas, ButtonMusicMute, depth).gameObject;
                RefreshMusicButton();
            }
			buttonGo.SetActive(isshowd);
		}
	}

	void OnButtonClick () {
        if (ClickAudioClip) {
            WJSound2D.PlayEffect(ClickAudioClip, false, 1f, 0f);
        }

		if (ClickAnimation) {
			GameObject currentButtonGo = UIButton.current.gameObject;
			
			Animation anim = currentButtonGo.GetComponent<Animation>();
			if (anim) {
				anim.Play("ClickAni");
			}
		}

		string btname = UIButton.current.name;
		// The main button returns here without forwarding the click, because ToggleMenu sends the
		// message itself when clickCallback is true.
		if (btname == ButtonMain) {
			ToggleMenu();
            return;
		} else if (btname == ButtonMusic) {
			// The music button flips the global mute, then still falls through to the forward
			// below.
			WJSound2D.Mute = !WJSound2D.Mute;
		}

		if (ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod)) {
			// The receiver gets this menu as its argument. A missing receiver method is ignored.
			ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
		}
	}

    /// <summary>
    /// Moves button i to origin + (i+1)*mp, easing with OutBack. Example: mp=(90,0) moves three
    /// buttons 90, 180 and 270 to the side. Buttons are found as direct children by name.
    /// </summary>
    void _OpenMenu (ref List<string> buttonNames, Vector2 mp) {
        Transform cache = gameObject.transform;

        GameObject button;
        Vector3 pos = m_originPosition;
        for (int i = 0; i < buttonNames.Count; i++) {
			pos.x += mp.x;
            pos.y += mp.y;

            button = cache.Find(buttonNames[i]).gameObject;
			button.SetActive(true);

            // Kills any running close tween without completing it, so that tween's OnComplete
            // cannot hide the button after it has reappeared.
            button.transform.DOKill(false);
            button.transform.DOLocalMove(pos, ANIMATION_TIME, false).SetEase(Ease.OutBack);
        }
    }

    public void SetDpOffset(Vector2 newDpOffset)
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        // The offset is given in dp and converted to pixels before the anchor uses it.
        anchor.pixelOffset = WJUtils.Dp2Pixel(newDpOffset);
    }

    public void SetPixelOffset(Vector2 newPixelOffset)
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        anchor.pixelOffset = newPixelOffset;
    }

    public Vector2 GetPixelOffset()
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        return anchor.pixelOffset;
    }


    void _CloseMenu (ref List<string> buttonNames) {

        Transform cache = gameObject.transform;

        Vector3 pos = m_originPosition;
        for (int i = 0; i < buttonNames.Count; i++) {

            GameObject button = cache.Find(buttonNames[i]).gameObject;

            button.transform.DOKill(false);
            
            // Closing uses linear easing back to the origin. Only when the tween completes is the
            // button hidden and its scale reset to one.
            Tweener tweener = button.transform.DOLocalMove(pos, ANIMATION_TIME, false).SetEase(Ease.Linear);
            tweener.OnComplete(delegate ()
            {
                button.SetActive(false);
                button.transform.localScale = Vector3.one;
            });
        }
	}

	void _OpenMenu(bool clickCallback) {

		// Each step is one button size plus spacing, with its sign chosen by the corner. Example:
		// an 80-wide sprite with spacing 10 on BottomRight gives mpx -90, so the row grows
		// leftward. On any other anchor side the method returns before moving anything or raising
		// OnOpenMenu.
		float mpx = m_buttonSize.x + ButtonSpace;
		float mpy = m_buttonSize.y + ButtonSpace;

        UIAnchor anchor = GetComponent<UIAnchor>();

        switch (anchor.side) {
        case UIAnchor.Side.TopLeft:
			mpy = -mpy;
			break;
		case UIAnchor.Side.TopRight:	
			mpx = -mpx;
            mpy = -mpy;
			break;
		case UIAnchor.Side.BottomLeft:
			break;
		case UIAnchor.Side.BottomRight:
			mpx = -mpx;
			break;
		default:
			return;
		}

		_OpenMenu (ref ButtonHorizontal, new Vector2 (mpx, 0));
		_OpenMenu (ref ButtonVertical, new Vector2 (0, mpy));
        // Runs after m_opened is already true, so the outside buttons slide out past the newly
        // expanded row and column.
        ResetHorizontalOutSideButtonsPosition();
        ResetVerticalOutSideButtonsPosition();

        if(OnOpenMenu != null) {
            OnOpenMenu();
        }
    }

	void _CloseMenu(bool clickCallback) {
		// Unlike opening, closing has no anchor-side check.
		_CloseMenu(ref ButtonHorizontal);
		_CloseMenu(ref ButtonVertical);
        ResetHorizontalOutSideButtonsPosition();
        ResetVerticalOutSideButtonsPosition();

        if (OnCloseMenu != null)
        {
            OnCloseMenu();
        }
    }

	void RefreshMusicButton () {
        bool mute = WJSound2D.Mute;

        if (m_buttonMusicSprite != null && m_buttonMusicMuteSprite != null) {
			m_buttonMusicSprite.SetActive(!mute);
			m_buttonMusicMuteSprite.SetActive(mute);
		}
	}

    Vector3 GetHorizontalOutSideButtonPosition(int index)
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        UIAnchor.Side posSide = anchor.side;
        Vector3 pos = m_originPosition;
        // Count only expanded buttons, so the outside buttons move in next to the main button when
        // the menu is closed. Example: size 80, spacing 10, menu open with 3 horizontal buttons,
        // index 0 gives (3+1+0)*90=360; closed, it gives 90.
        int hCount = m_opened ? ButtonHorizontal.Count : 0;
        float mpx = (hCount + 1 + index) * (m_buttonSize.x + ButtonSpace);
        switch (posSide)
        {
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.TopLeft:
                pos.x += mpx;
                break;
            case UIAnchor.Side.TopRight:
            case UIAnchor.Side.BottomRight:
                pos.x -= mpx;
                break;                
            default:
                break;
        }
        return pos;
    }

    Vector3 GetVerticalOutSideButtonPosition(int index)
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        UIAnchor.Side posSide = anchor.side;
        Vector3 pos = m_originPosition;
        int vCount = m_opened ? ButtonVertical.Count : 0;
        // Top corners stack downward and bottom corners upward. On other sides the button stays at
        // the origin.
        float mpy = (vCount + 1 + index) * (m_buttonSize.y + ButtonSpace);
        switch (posSide)
        {
            case UIAnchor.Side.TopLeft:
            case UIAnchor.Side.TopRight:
                pos.y -= mpy;
                break;
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.BottomRight:
                pos.y += mpy;
                break;
            default:
                break;
        }
        return pos;
    }

    void ResetHorizontalOutSideButtonsPosition(bool immediately = false)
    {
        // Needs the container made in InitPopupMenu. A button's index is its child order in the
        // container.
        for (int i = 0; i < m_horizontalOutSideGo.transform.childCount; ++i)
        {
            Transform childT = m_horizontalOutSideGo.transform.GetChild(i);

            // Stops any earlier tween, so the new target replaces it instead of competing with it.
            childT.DOKill(false);
            if (immediately)
            {
                childT.localPosition = GetHorizontalOutSideButtonPosition(i);
            }
            else
            {
                // Uses OutBack while opening and Linear while closing, matching the inner buttons.
                childT.DOLocalMove(GetHorizontalOutSideButtonPosition(i), ANIMATION_TIME, false).SetEase(m_opened ? Ease.OutBack : Ease.Linear);
            }
        }
    }

    void ResetVerticalOutSideButtonsPosition(bool immediately = false)
    {
        for (int i = 0; i < m_verticalOutSideGo.transform.childCount; ++i)
        {
            Transform childT = m_verticalOutSideGo.transform.GetChild(i);

            childT.DOKill(false);
            if (immediately)
            {
                childT.localPosition = GetVerticalOutSideButtonPosition(i);
            }
            else
            {
                childT.DOLocalMove(GetVerticalOutSideButtonPosition(i), ANIMATION_TIME, false).SetEase(m_opened ? Ease.OutBack : Ease.Linear);
            }
        }
    }

#region 外部调用的接口
    void OnMuteCallback(bool isMute)
    {
        RefreshMusicButton();
    }

	public void InitPopupMenu () {
        // Without an atlas or a main sprite name, nothing is created, and the outside containers
        // stay null.
        if (ButtonAtlas == null || string.IsNullOrEmpty(ButtonMain)) {
            return ;
        }

        CreateMainButton();

        CreateOtherButtons(ref ButtonHorizontal);
        CreateOtherButtons(ref ButtonVertical);

        CreateVerticalOutSideButtons(ref ButtonVerticalOutSide);
        CreateHorizontalOutSideButtons(ref ButtonHorizontalOutSide);
    }

    public void ToggleMenu(bool clickCallback=true) {
		// For the duration of the toggle, UIButton.current points to the main button, so the
		// ClickTarget method called from here sees it. It is reset to null at the end.
		UIButton.current = m_buttonMainUIButton;
		m_opened = !m_opened;
        // Swaps the visible sprite and the press tween target together, so press feedback acts on
        // whichever sprite is showing.
        if (m_buttonMainOpenedSprite != null) {
			m_buttonMainSprite.gameObject.SetActive(!m_opened);
			m_buttonMainOpenedSprite.gameObject.SetActive(m_opened);
		}

		if (m_opened){
			if (m_buttonMainOpenedSprite != null) {
				m_buttonMainUIButton.tweenTarget = m_buttonMainOpenedSprite.gameObject;
			}
			_OpenMenu(clickCallback);

		}else {
			if (m_buttonMainOpenedSprite != null) {
				m_buttonMainUIButton.tweenTarget = m_buttonMainSprite.gameObject;
			}
			_CloseMenu(clickCallback);
		
		}

		// This is the only forward for main-button clicks, since OnButtonClick returns before its
		// own forward.
		if (clickCallback && ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod)) {
			ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
		}
		UIButton.current = null;
	}

    public bool IsOpened {
        get {
            return m_opened;
        }
    }

    /// <summary>
    /// Does nothing if the menu is already open. CloseMenu below likewise does nothing if it is
    /// already closed.
    /// </summary>
    public void OpenMenu(bool clickCallback=true) {
        if (!m_opened) {
            ToggleMenu(clickCallback);
        }
    }

    public void CloseMenu(bool clickCallback=true) {
        if (m_opened) {
            ToggleMenu(clickCallback);
        }
    }

    public void RemoveButton(string name)
    {
        // Removes the name from the horizontal list, or from the vertical list only if the
        // horizontal one lacks it. A matching direct child is destroyed.
        int index = ButtonHorizontal.IndexOf(name);
        if(index != -1)
        {
            ButtonHorizontal.RemoveAt(index);
        }
        else
        {
            index = ButtonVertical.IndexOf(name);
			if(index != -1)
			{
				ButtonVertical.RemoveAt(index);  
			}
        }

		Transform t = this.transform.Find(name);
		if(t != null)
		{
            GameObject.Destroy(t.gameObject);
        }
        else
        {
            // The outside lists are checked only when no direct child has this name, horizontal
            // first, and the button is destroyed from its container.
            index = ButtonHorizontalOutSide.IndexOf(name);
            if (index != -1)
            {
                ButtonHorizontalOutSide.RemoveAt(index);
                t = m_horizontalOutSideGo.transform.Find(name);
                if (t != null)
                {
                    GameObject.Destroy(t.gameObject);
                }
            }
            else
            {
                index = ButtonVerticalOutSide.IndexOf(name);
                if (index != -1)
                {
                    ButtonVerticalOutSide.RemoveAt(index);
                    t = m_verticalOutSideGo.transform.Find(name);
                    if (t != null)
                    {
                        GameObject.Destroy(t.gameObject);
                    }
                }
            }
        }

        // Always closes the menu and forwards to ClickTarget. The name is already out of the
        // lists, so the closing loops do not look it up.
        CloseMenu(true);
    }
#endregion
}
