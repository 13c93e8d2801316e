/*
 * Each test builds its own objects on a fresh game state, or on the started game in the scene
 * test, and drives EngineLoop's simulated clock with Run or Step. It then checks what the
 * components changed: transforms, labels, saved data, files and the logged output or errors.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelneVan;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void GyroTurnsTheCameraAsFarAsTheDeviceTurns()
	{
		Game.Fresh();
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<GyroController>().AttachGyro();
		// The first run lets the camera settle at the starting attitude, so the later angle is
		// measured from there.
		EngineLoop.Run(10f);
		Quaternion still = camera.transform.rotation;

		Input.gyro.attitude = Quaternion.Euler(30f, 0f, 0f);
		EngineLoop.Run(10f);
		// The window of half a degree either side of 30 accepts a near match to the device's
		// 30-degree turn about x.
		Assert.InRange(Quaternion.Angle(still, camera.transform.rotation), 29.5f, 30.5f);
	}

	[Fact]
	public void JumpyNumberCountsItsLabelToTheValueWithTicks()
	{
		Game.Fresh();
		GameObject score = new GameObject("score");
		JumpyNumber number = score.AddComponent<JumpyNumber>();
		// One step lets the component start, and its label reads "0" before any value is set.
		EngineLoop.Step();
		Assert.Equal("0", score.GetComponent<UILabel>().text);

		number.ResultValue = 100;
		EngineLoop.Run(0.5f);
		int shown = int.Parse(score.GetComponent<UILabel>().text);
		// Anything strictly between 1 and 99 proves the label counts up over time instead of
		// jumping straight to 100.
		Assert.InRange(shown, 1, 99);
		EngineLoop.Run(5f);
		Assert.Equal("100", score.GetComponent<UILabel>().text);
		Assert.Contains("Sound: Common/clock", Game.Output);
	}

	[Fact]
	public void BouncesEachTimeItIsEnabled()
	{
		Game.Fresh();
		GameObject button = new GameObject("button");
		button.transform.localScale = new Vector3(2f, 2f, 1f);
		// The object is inactive when the component is added, so the first run must leave the
		// scale untouched.
		button.SetActive(false);
		button.AddComponent<ShowBounceWhenEnable>();
		EngineLoop.Run(1f);
		// Assert.Equal compares with Vector3.Equals, which is exact, not the tolerant ==, so the
		// scale must come back to exactly 2, 2, 1.
		Assert.Equal(new Vector3(2f, 2f, 1f), button.transform.localScale);

		// Two rounds show that a second enable bounces again.
		for (int i = 0; i < 2; i++)
		{
			button.SetActive(true);
			EngineLoop.Run(0.1f);
			Assert.True(button.transform.localScale.y < 1.8f);
			EngineLoop.Run(0.3f);
			Assert.Equal(new Vector3(2f, 2f, 1f), button.transform.localScale);
			button.SetActive(false);
		}
	}

	[Fact]
	public void GuestAsksForAFreeItemThatTheGameSavesForThePetTips()
	{
		Game.Fresh();
		EngineLoop.NewPlaceholder("UI Root");
		bool yes = false;
		Guestneed.ShowDialog(PageNumber.P008, () => yes = true);
		Game.Do("wait 1");
		string key = GameManager.Instance.getSaveGuestNeedKey();
		// The saved key names the game, one of three item kinds and a number, and type 0 is the
		// free kind that the dialog shows.
		Assert.Matches("^p008_(modal|cream|deco)_[0-9]+$", key);
		Assert.Equal(0, ScrollItemsConfig.Tem(key).getType);
		GameObject dialog = Program.Lookup("guestneed(Clone)");
		Assert.Equal(ScrollItemsConfig.Tem(key).IconName, WJUtils.FindComponent<UISprite>(dialog, "icon").spriteName);

		dialog.GetComponent<Guestneed>().OnButtonClick();
		Game.Do("wait 1");
		Assert.True(yes);
		// The == on a Unity object is true once the object is destroyed, whereas Assert.Null would
		// only check the C# reference.
		Assert.True(dialog == null);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void FingerTipMovesFromStartToEndUntilStopped()
	{
		Game.Fresh();
		EngineLoop.NewPlaceholder("UI Root");
		GameObject finger = TipUtil.PlayFingerMoveTip(Vector3.zero, new Vector3(0.9f, 0f, 0f));
		UISprite sprite = finger.GetComponent<UISprite>();
		EngineLoop.Run(1f);
		Assert.Equal(0f, sprite.alpha);
		EngineLoop.Run(1.2f);
		Assert.Equal(1f, sprite.alpha);
		// The tip's path runs from x 0 to 0.9, so an x between 0.2 and 0.7 means the finger is
		// partway along.
		Assert.InRange(finger.transform.position.x, 0.2f, 0.7f);

		TipUtil.StopFingerMoveTip();
		// This is checked before any step, so stopping removes the finger at once.
		Assert.True(finger == null);
		EngineLoop.Run(10f);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void SceneDataLastsUntilTheSceneIsReplacedAndUiTipsPlayOncePerRun()
	{
		Game.Start();
		DataManager.instance.SaveUserData("play[SavedLocalScale]", Vector3.one);
		TipUtil.PlayUiFingerMoveTip(Vector3.zero, "P008Scene04");
		Assert.NotNull(Program.Lookup("FingerMoveTip"));
		TipUtil.StopUiFingerMoveTip();

		SceneManager.LoadScene("p010_003", LoadSceneMode.Additive);
		// LoadScene only takes effect at the next frame, hence the Step.
		EngineLoop.Step();
		Assert.True(DataManager.instance.ContainsUserData("play[SavedLocalScale]"));

		SceneManager.LoadScene("p010_004");
		EngineLoop.Step();
		Assert.False(DataManager.instance.ContainsUserData("play[SavedLocalScale]"));
		TipUtil.PlayUiFingerMoveTip(Vector3.zero, "P008Scene04");
		// The same tip name was played once already in this run, so no second finger appears.
		Assert.Null(Program.Lookup("FingerMoveTip"));
	}

	[Fact]
	public void SavedPictureReadsBackFromTheFileThePagesLoad()
	{
		Game.Fresh();
		Texture2D cream = new Texture2D(8, 4);
		cream.SetPixel(3, 1, Color.red);
		cream.Apply();
		// An 8 by 4 texture with one red pixel is written as a PNG under the persistent data path;
		// reading it back must keep the width and that pixel.
		Assert.True(CandyUtils.SaveTextureToPersistent(ref cream, "p009_cream_1_s"));

		Assert.True(File.Exists(Application.persistentDataPath + "/p009_cream_1_s.png"));
		Texture2D back = CandyUtils.GetTextureFrom("p009_cream_1_s");
		Assert.Equal(8, back.width);
		Assert.Equal(Color.red, back.GetPixel(3, 1));
	}

	[Fact]
	public void DropCountsOnlyWhereTheTouchEndsOnTheTarget()
	{
		Game.Fresh();
		GameObject spoon = new GameObject("spoon"), bowl = new GameObject("bowl"), table = new GameObject("table");
		bowl.transform.position = new Vector3(1f, 0.5f, 0f);
		table.transform.position = new Vector3(-1f, -0.5f, 0f);
		bowl.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1f);
		bowl.SetActive(false);
		List<bool> drops = new List<bool>();
		spoon.AddComponent<NGUIEventDelegate>().OnTouchEnd += sender => drops.Add(Utility.CheckTouchPointInBound(bowl));

		TouchInput.Drag(spoon, bowl);
		TouchInput.Drag(spoon, table);
		Assert.Equal(new[] { true, false }, drops);
		// The first drop counted even though the bowl stayed inactive throughout.
		Assert.False(bowl.activeSelf);
	}
}
