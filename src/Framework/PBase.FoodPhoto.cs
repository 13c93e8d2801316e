using UnityEngine;

/*
 * 食物照片: the photo of the food a game made (persistentDataPath/p0NN_foodpic.png), which the guest then eats
 * (Commoneat), and the photo dialog showing it (Takepic).
 */
public abstract partial class PBase
{
	private string getFoodPicPath()
	{
		return Application.persistentDataPath + "/p" + ((int)getStartGameNumber()).ToString("D3") + "_foodpic.png";
	}

	//场景里的CaptureCamera拍下做好的食物
	protected void captureFoodPic()
	{
		Camera camera = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "CaptureCamera").GetComponent<Camera>();
		RenderTexture target = camera.targetTexture;
		if (target == null)
		{
			target = new RenderTexture(512, 512, 24);
			camera.targetTexture = target;
		}
		camera.Render();
		WJUtils.SaveTextureToDisk(HfUtils.GetTexture2DFromRenderTexture(target), getFoodPicPath());
	}

	protected void showGameFoodPhoto()
	{
		WJUtils.CaptureScreenFromFile(getFoodPicPath());
		Takepic.ShowDialog();
	}
}
