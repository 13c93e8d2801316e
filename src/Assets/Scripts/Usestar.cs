/*
 * Yes/no confirmation popup. ShowDialog opens prefab/usestar and stores the callback. Any button
 * click hides the popup, and only ButtonYes runs the callback first.
 */
using UnityEngine;
using WelneVan;
public class Usestar : PopupBoxBase
{
	// Use this for initialization
	void Start () {
		GameUtils.setGameObjectDepth(gameObject, 3000);
		GameUtils.setBoxcolliderDepth(gameObject, 3000);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public static void ShowDialog(ED_Void yescallback=null)
	{
		GameObject obj = Common.InstantiateDump("prefab/usestar", GameObject.Find("UI Root"),true);
		Usestar dialog = obj.GetComponent<Usestar>();
		dialog.Show(null, PopupBoxBase.PopupMode.ScaleOutback);

		// The callback is static, so a second dialog replaces the first one's, and calling without
		// an argument clears it.
		m_YesCallback = yescallback;

		Common.PlaySoundEffect("Common:popup");
	}

	protected override void SuperAwake()
	{
		base.SuperAwake();
		
		GameObject content = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "frame");

		UILabel welcomelabel = WJUtils.FindGameObjectByNameInAllChildren(content, "uselabel").GetComponent<UILabel>();
		if (welcomelabel != null)
		{
			welcomelabel.text = MessageTemplate.Tem(new object[]{
				"usestar:uselabel"
			}).Text;
		}
	}

	public void OnButtonClick()
	{
		string name = UIButton.current.name;
		if (name == "ButtonClose")
		{
		}
		else if (name == "ButtonYes")
		{
			if(m_YesCallback != null)
			{
				m_YesCallback();
			}
		}

		Hide(null, true);
	}

	/// <summary>
	/// Holds the callback of the latest ShowDialog call and is shared by all instances.
	/// </summary>
	static ED_Void m_YesCallback = null;
}
