/*
 * Share panel for the result screen. Start raises its depth, and OnSnapshotButtonClick handles its
 * buttons by name. Share, email and photo buttons log an event through WJUtils.UmengEvent, play a
 * click and hand the last screenshot to WJUtils. The close and show buttons play a sound and raise
 * OnClickClose or OnClickShow for the owning code.
 */
using DG.Tweening;
using UnityEngine;

public class Snapshot : MonoBehaviour
{
	public delegate void EventClose();

	public delegate void EventShow();

	///反馈界面点击关闭
	public event EventClose OnClickClose;

	///反馈界面点击显示评分界面
	public event EventShow OnClickShow;

	private void Start()
	{
		// Depth 6400 applies to both widgets and box colliders, so the panel draws and receives
		// touches above the 1600-depth preview.
		GameUtils.setGameObjectDepth(gameObject, 6400);
		GameUtils.setBoxcolliderDepth(gameObject, 6400);
	}

	private void OnSnapshotButtonClick()
	{
		// Dispatch depends on the button GameObject names in the prefab; an unmatched name does
		// nothing.
		var name = UIButton.current.name;
		if (name == "ButtonShare") {
			WJUtils.UmengEvent("sharePhoto");
			Common.PlaySoundEffect("Common:button");
            WJUtils.SharePhoto(WJUtils.SaveLastScreenshot(false), string.Empty, "YOUR_SHARE_APP_ID");
		}
		else if (name == "ButtonEmail") {
			WJUtils.UmengEvent("email");
			Common.PlaySoundEffect("Common:button");
        // The message is one |-separated string, with the result of SaveLastScreenshot appended
        // after the last separator.
        WJUtils.SendEMail("|Princess Libby Dessert Maker!|Look at the best app for you!\n\nIt's the funnest Kids game.\n\nHere is a link to Princess Libby Dessert Maker in the App Store: https://play.google.com/store/apps/details?id=com.torvilor.libbydessert|"+WJUtils.SaveLastScreenshot(false));
		}
		else if (name == "ButtonPhotos") {
			WJUtils.UmengEvent("sharePhoto");
			Common.PlaySoundEffect("Common:button");
        WJUtils.SaveLastScreenshotToSystemAlbum("LibbyDessert");
		}
		else if (name == "ButtonClose") {
			Common.PlaySoundEffect("Common:close");
			if (OnClickClose != null) {
				OnClickClose();
			}
		}
		else if (name == "ButtonShow") {
			Common.PlaySoundEffect("Common:button");
			if (OnClickShow != null) {
				OnClickShow();
			}
		}
	}
}
