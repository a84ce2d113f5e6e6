/*
 * Covers the two preview level lists. Level sends each of four preview cameras L1 to L4 a
 * CreateLevel message, recorded by Receiver, and takes taps on its 3D buttons and previews.
 * LevelSC builds card children under Cells objects. Both show 8 pages of 4 levels, so levels run
 * from 0 to 31.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	// Screen points of the 3D buttons and of the previews L2 and L4 at 1920x1080.
	const float LeftX = 96, RightX = 1824, MiddleX = 960, MiddleY = 540, TopY = 1026, BottomY = 54;
	const float PreviewX = 1382, UpperY = 778, LowerY = 302;

	/// <summary>
	/// Receiver is added to each preview camera right after the scene opens, so the CreateLevel
	/// messages sent during the 0.2 s wait are recorded.
	/// </summary>
	static Receiver[] Open()
	{
		Scene.Open("Level");
		PlayerPrefs.SetFloat("RecordTime0_3", 12.5f);
		Receiver[] previews = new Receiver[4];
		for (int n = 0; n < 4; n++)
			previews[n] = GameObject.Find("L" + (n + 1) + " Camera").AddComponent<Receiver>();
		Engine.Wait(0.2f);
		return previews;
	}

	[Fact]
	public void OpeningReadsRecordsShowsButtonsSendsLevelsAndIgnoresEarlyTaps()
	{
		Receiver[] previews = Open();
		Assert.Equal(12.5f, LevelScript.RecordTime[3]);
		Assert.Equal(8, MenuScript.SelPageMax);
		for (int n = 0; n < 4; n++)
			Assert.Equal(new[] { "CreateLevel " + n }, previews[n].Got);
		foreach (string name in new[] { "left", "right", "random", "menu" })
			Assert.True(Scene.Shown("pblv_" + name + "(Clone)"));
		// At 0.2 s after opening this tap on L2 is ignored; the other tests wait a further 0.4 s
		// before tapping.
		Engine.Tap(PreviewX, UpperY);
		Assert.Equal("Level", Engine.SceneName);
	}

	[Fact]
	public void ButtonsPageLeftWrapRightStopStartRandomAndGoToMenu()
	{
		Receiver[] previews = Open();
		Engine.Wait(0.4f);
		previews[3].Got.Clear();
		Engine.Tap(LeftX, MiddleY);
		Engine.Wait(0.2f);
		Engine.Tap(RightX, MiddleY);
		// Left from page 0 wraps to page 7, so L4 gets level 7 × 4 + 3 = 31; right on the last
		// page does not move but still redraws the same level.
		Assert.Equal(new[] { "RemoveCube 3", "CreateLevel 31", "RemoveCube 3", "CreateLevel 31" }, previews[3].Got);
		Engine.Wait(0.2f);
		Engine.Tap(MiddleX, TopY);
		Assert.Equal("MainGame", Engine.SceneName);
		Assert.InRange(MenuScript.SelLevel, 0, 31);

		Open();
		Engine.Wait(0.4f);
		Engine.Tap(MiddleX, BottomY);
		Assert.Equal("Menu", Engine.SceneName);
	}

	[Fact]
	public void TapInPreviewStartsItsLevelOnThePage()
	{
		Open();
		Engine.Wait(0.4f);
		Engine.Tap(RightX, MiddleY);
		Engine.Wait(0.2f);
		Engine.Tap(PreviewX, LowerY);
		Assert.Equal("MainGame", Engine.SceneName);
		// Right moves to page 1, so the lower preview L4 starts 1 × 4 + 3 = 7.
		Assert.Equal(7, MenuScript.SelLevel);
	}

	[Fact]
	public void CardPreviewsBuildEachDigitAtItsGridPlaceAndDropThePagesEarlierCards()
	{
		Scene.Open("LevelSC");
		Engine.Wait(0.2f);
		Assert.Equal(8, MenuScript.SelPageMax);
		Transform cell = GameObject.Find("Cells00").transform;
		Assert.Equal(6, cell.childCount);
		Assert.Equal("Card01(Clone)", cell.GetChild(0).gameObject.name);
		Assert.Equal("(17.00, -6.25, 0.00)", cell.GetChild(0).localPosition.ToString());
		Assert.Equal("(25.50, -18.75, 0.00)", cell.GetChild(5).localPosition.ToString());
		Assert.Equal(10, GameObject.Find("Cells01").transform.childCount);
		Program.Button("OnButtonRight");
		Assert.Equal(28, cell.childCount);
	}

	[Fact]
	public void CardPreviewPagingWrapsLeftStopsRightAndButtonsLeave()
	{
		Scene.Open("LevelSC");
		Engine.Wait(0.2f);
		Program.Button("OnButtonLeft");
		Assert.Equal(48, GameObject.Find("Cells00").transform.childCount);
		Program.Button("OnButtonRight");
		Assert.Equal(48, GameObject.Find("Cells00").transform.childCount);
		Program.Button("OnRunGame", 2);
		Assert.Equal("MainGame", Engine.SceneName);
		// Left wrapped to page 7, so button 2 starts 7 × 4 + 2 = 30.
		Assert.Equal(30, MenuScript.SelLevel);

		Scene.Open("LevelSC");
		Engine.Wait(0.2f);
		Program.Button("OnButtonHome");
		Assert.Equal("Menu", Engine.SceneName);
	}
}
