/*
 * Tip popup built on PopupBoxBase. ShowDialog instantiates the prefab under the UI Root, shows it
 * with a scale-out-back animation and plays a voice line and a popup sound. SuperAwake fills the
 * labels with localized text from MessageTemplate and stores two particle objects, which Start
 * then plays after raising depth. The showgo button hides the popup and sends an email built from
 * the contest_email text plus a screenshot.
 */
using DG.Tweening;
using UnityEngine;

public class Showtip : PopupBoxBase
{
	private GameObject m_bgparticle;
	private GameObject m_dailyopen_p;

	public static void ShowDialog()
	{
		GameObject box = Common.InstantiateDump("prefab/showtip", GameObject.Find("UI Root"), true);
		Showtip rate = box.GetComponent<Showtip>();

		rate.Show(null, PopupMode.ScaleOutback);
		GameUtils.playVoice("Common:026", 0f, 0f);
		Common.PlaySoundEffect("Common:popup");
	}

	private void Start()
    {
        GameUtils.setGameObjectDepth(gameObject, 6600);
        GameUtils.setBoxcolliderDepth(gameObject, 6600);
		// The references come from SuperAwake; either one is null when its child was not found,
		// and then that effect is skipped.
		if (m_bgparticle != null)
		{
			ParticleSystem particle = m_bgparticle.GetComponent<ParticleSystem>();
			particle.Play();
		}
		if (m_dailyopen_p != null)
		{
			ParticleSystem particle = m_dailyopen_p.GetComponent<ParticleSystem>();
			particle.Play();
		}
    }
	protected override void SuperAwake()
	{
		base.SuperAwake();

		// Every lookup below searches only under the showtips child, so labels and particles must
		// be nested there in the prefab.
		GameObject back_tog = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"showtips");
		
		UILabel label = WJUtils.FindGameObjectByNameInAllChildren(back_tog,"Label").GetComponent<UILabel>();
		if (label != null)
		{
			label.text = MessageTemplate.Tem("showtip:Label").Text;
		}
		label = WJUtils.FindGameObjectByNameInAllChildren(back_tog,"Label001").GetComponent<UILabel>();
		if (label != null)
		{
			label.text = MessageTemplate.Tem("showtip:Label001").Text;
		}
		label = WJUtils.FindGameObjectByNameInAllChildren(back_tog,"Label002").GetComponent<UILabel>();
		if (label != null)
		{
			label.text = MessageTemplate.Tem("showtip:Label002").Text;
		}

		GameObject go = WJUtils.FindGameObjectByNameInAllChildren(back_tog,"showgo");
		label = WJUtils.FindGameObjectByNameInAllChildren(back_tog,"golabel").GetComponent<UILabel>();
		if (label != null)
		{
			label.text = MessageTemplate.Tem("showtip:golabel").Text;
		}
		
		var particle = WJUtils.FindGameObjectByNameInAllChildren(back_tog, "bgparticle");
		m_bgparticle = particle;
		particle = WJUtils.FindGameObjectByNameInAllChildren(back_tog, "dailyopen_p");
		m_dailyopen_p = particle;
	}
	
	public void OnButtonClick()
	{
		var name = UIButton.current.name;
		if (name == "close") {			
			Hide(null, true);
		} else if (name == "showgo") {
			
			// The popup is hidden before the email is sent, using the same Hide call as the close
			// button.
			Hide(null, true);

		TextConfig tc = TextConfig.Tem("contest_email");
        // The contest text and the SaveLastScreenshot result are joined into one string, as
        // Snapshot does for its email button.
        WJUtils.SendEMail(tc.text + WJUtils.SaveLastScreenshot(true));
		}
	}
}
