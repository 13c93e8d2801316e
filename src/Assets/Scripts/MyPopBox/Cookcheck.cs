/*
 * Yes/no confirmation popup. ShowDialog instantiates the prefab, shows it and stores the yes
 * callback statically. Clicking yes runs that callback, and any button hides the box.
 */
using UnityEngine;

public class Cookcheck : PopupBoxBase {
	  
	static ED_Void m_YesCallback=null;
	void Start () {
		// Puts the popup's widgets and box colliders at depth 1800.
		GameUtils.setGameObjectDepth (this.gameObject, 1800);
		GameUtils.setBoxcolliderDepth (this.gameObject, 1800);
	}
	public static void ShowDialog(ED_Void yescallback=null)
	{
		GameObject go= Common.InstantiateDump("prefab/cookcheck",GameObject.Find("UI Root"),true);
		go.GetComponent<Cookcheck>().Show(null,PopupMode.ScaleOutback);
		// Stored after Show; the callback is read only on a click, so this order does not matter.
		m_YesCallback = yescallback;
		Common.PlaySoundEffect("Common:popup");
	}
	protected override void SuperAwake()
	{
		base.SuperAwake();
		UILabel cooklabel =  WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "cooklabel").GetComponent<UILabel>();

		if (cooklabel != null) {
			cooklabel.text = MessageTemplate.Tem("cookcheck:cooklabel").Text;
		}
	}
	public void OnButtonClick()
	{
		string name = UIButton.current.name;
		if(name=="no")
		{
		}else if(name=="yes")
		{
			if(m_YesCallback!=null)
			{
				m_YesCallback();	
			}
			

		}
		Hide(null,true);

	}
}
