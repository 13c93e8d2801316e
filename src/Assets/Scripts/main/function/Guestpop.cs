/*
 * Shows the guest's choice popup for one mini-game, with three buttons that each run their
 * optional callback and then hide the dialog. ShowDialog stores the game number and callbacks in
 * static fields before instantiating, so SuperAwake can pick the matching localized label.
 */
using UnityEngine;

public class Guestpop : PopupBoxBase 
{
	/// <summary>
	/// Static, so opening another Guestpop replaces the callbacks of one that is still open.
	/// </summary>
	private static ED_Void m_outCallback = null;
	private static ED_Void m_cookCallback = null;
	private static ED_Void m_closeCallback = null;
	private static int m_gameno;
	// Use this for initialization
	void Start ()
	{
		GameUtils.setGameObjectDepth(this.gameObject, 1200);
		GameUtils.setBoxcolliderDepth(this.gameObject, 1200);
	}

	public static void ShowDialog(int gameno, ED_Void _outCallback = null, ED_Void _cookCallback = null, ED_Void _closeCallback = null)
	{
		m_gameno = gameno;
		m_outCallback = _outCallback;
		m_cookCallback = _cookCallback;
		m_closeCallback = _closeCallback;
		GameObject dialog = Common.InstantiateDump("prefab/guestpop", GameObject.Find("UI Root"),true);
		dialog.GetComponent<Guestpop>().Show(null, PopupMode.ScaleOutback);
		Common.StopSoundEffect("Common:close");
		Common.PlaySoundEffect("Common:popup");

		GameObject icon = WJUtils.FindGameObjectByNameInAllChildren(dialog, "icon");
		if (icon != null)
		{
			// Icon numbering starts at game 8: game 8 gives popicon001 and game 10 gives
			// popicon003, padded to three digits.
			gameno = gameno - 8 + 1;
			icon.GetComponent<UISprite>().spriteName = "popicon" + gameno.ToString("D3");
			icon.GetComponent<UISprite>().MakePixelPerfect();
		}
	}

	protected override void SuperAwake()
	{
		base.SuperAwake();
		GameObject content = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "content");
		UILabel lb = WJUtils.FindGameObjectByNameInAllChildren(content, "gamelabel").GetComponent<UILabel>();
		if (lb != null)
		{
			// The label key uses the unshifted number, e.g. gamelabel008 for game 8, unlike the
			// icon name.
			lb.text = MessageTemplate.Tem("guestpop:gamelabel" + m_gameno.ToString("D3")).Text;
		}
	}

	public void OnCloseButtonClick()
	{
		if(m_closeCallback!=null)
		{
			m_closeCallback();
		}
		Hide(null, true);
	}

	public void OnOutButtonClick()
	{
		if(m_outCallback!=null)
		{
			m_outCallback();
		}
		Hide(null, true);
	}

	public void OnCookButtonClick()
	{
		if(m_cookCallback != null)
		{
			m_cookCallback();
		}
		Hide(null, true);
	}
}
