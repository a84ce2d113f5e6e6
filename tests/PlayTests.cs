/*
 * Plays classic levels started from the level list and checks the scoreboard, sound and home
 * buttons, card taps, end dialogs, record writing and renderer visibility. Play stores records and
 * SelSound before Replay starts a level, and Replay resets PlayScript.Scores so each run begins at
 * zero.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
	// Plays a level as the level list starts it, from the given records.
	static PlayScript Play(int level, int width = 1920, int height = 1080)
	{
		Scene.Open("LevelClassic", width, height);
		PlayerPrefs.SetInt("RecordRunMax", 5);
		PlayerPrefs.SetInt("RecordScore_4", 250);
		PlayerPrefs.SetInt("RecordWins_4", 7);
		PlayerPrefs.SetInt("RecordWins_2", 999999);
		PlayerPrefs.SetInt("SelSound", 1);
		return Replay(level);
	}

	/// <summary>
	/// The list is given 0.2 s to draw before its cell is pressed, and MainGame 0.1 s before its
	/// Play object is looked up.
	/// </summary>
	static PlayScript Replay(int level)
	{
		PlayScript.Scores = 0;
		Engine.Wait(0.2f);
		Program.Button("OnRunGame", level);
		Engine.Wait(0.1f);
		return GameObject.Find("Play").GetComponent<PlayScript>();
	}

	[Fact]
	public void ScoreboardShowsLevelScoresAndRecordAndFollowsAspect()
	{
		Play(4);
		// Level index 4 is labelled 5; the other labels are the current score, the stored record
		// 250 and the win count 7.
		Assert.Contains("label (x:200, y:1, width:100, height:150) 5", Engine.Drawn);
		Assert.Contains("label (x:600, y:1, width:100, height:150) 0", Engine.Drawn);
		Assert.Contains("label (x:1000, y:1, width:100, height:150) 250", Engine.Drawn);
		Assert.Contains("label (x:1413, y:1, width:100, height:150) 7", Engine.Drawn);
		Assert.Contains("button (x:1816, y:2, width:80, height:80) ", Engine.Drawn);
		Assert.Equal(5f, Camera.main.orthographicSize);

		Play(4, 1024, 768);
		Assert.Contains("button (x:961, y:1, width:49, height:49) ", Engine.Drawn);
		Assert.Equal(180f, Camera.main.orthographicSize);
	}

	[Fact]
	public void SoundButtonFlipsSettingSavedWhenLeaving()
	{
		Play(0);
		// The stored SelSound of 1 reads as off; after the button turns sound on, leaving for the
		// list stores 0.
		Assert.False(PlayScript.SelSound);
		Scene.TapGui(1672, 2, 80, 80);
		Assert.True(PlayScript.SelSound);
		Assert.Equal(1, PlayerPrefs.GetInt("SelSound"));
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("SelSound"));
	}

	[Fact]
	public void HomeButtonAndEscapeGoToLevelList()
	{
		Play(0);
		Scene.TapGui(1816, 2, 80, 80);
		Assert.Equal("LevelClassic", Engine.SceneName);
		Replay(0);
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("LevelClassic", Engine.SceneName);
	}

	[Fact]
	public void TapOnCardSendsItsNameThenWaitsUntilTheGameEnds()
	{
		Play(0);
		Receiver cards = GameObject.Find("Scripts").AddComponent<Receiver>();
		new GameObject("F7").AddComponent<Collider>();
		new GameObject("FB1").AddComponent<Collider>().transform.position = new Vector3(3, 0, 0);
		new GameObject("X2").AddComponent<Collider>().transform.position = new Vector3(-3, 0, 0);
		// Orthographic size 5 spreads 1080 px over 10 units, 108 px each, so x = 3 is 960 + 324 =
		// 1284 and x = −3 is 636; of these taps only F7 once and FB1 twice are sent, and none
		// after FinalFlag is set.
		Engine.Tap(960, 540);
		Engine.Tap(960, 540);
		Engine.Wait(0.1f);
		Engine.Tap(1284, 540);
		Engine.Wait(0.2f);
		Engine.Tap(1284, 540);
		Engine.Wait(0.4f);
		Engine.Tap(1284, 540);
		Engine.Wait(0.6f);
		Engine.Tap(636, 540);
		PlayScript.FinalFlag = 1;
		Engine.Tap(960, 540);
		Assert.Equal(new[] { "F7", "FB1", "FB1" }, cards.Got);
	}

	[Fact]
	public void EndDialogsShowScoreOrGameOverAndLeadOn()
	{
		Play(0);
		PlayScript.Scores = 420;
		// FinalFlag 2 shows the completed dialog with the score, not before 1.4 s but by 1.6 s;
		// FinalFlag 1 later shows game over with empty text and no Light.
		PlayScript.FinalFlag = 2;
		Engine.Wait(1.4f);
		Assert.False(Scene.Shown("MenuDialog"));
		Engine.Wait(0.2f);
		Assert.Equal("420", Scene.Text("MenuDialog/Canvas/TextComplete"));
		Assert.True(Scene.Shown("Canvas/ImageComplete"));
		Assert.False(Scene.Shown("Canvas/ImageGameOver"));
		Program.Button("OnButtonAgain");
		Engine.Wait(0.1f);
		Assert.Equal("MainGame", Engine.SceneName);
		Assert.Equal(0, PlayScript.FinalFlag);
		Assert.False(Scene.Shown("MenuDialog"));

		PlayScript.FinalFlag = 1;
		Engine.Wait(1.6f);
		Assert.Equal("", Scene.Text("Canvas/TextComplete"));
		Assert.Equal(new[] { false, true, false }, new[] { Scene.Shown("Canvas/ImageComplete"), Scene.Shown("Canvas/ImageGameOver"), Scene.Shown("Canvas/Light") });
		Program.Button("OnButtonExit");
		Assert.Equal("LevelClassic", Engine.SceneName);
	}

	[Fact]
	public void WriteRecordRaisesRunMaxCountsWinsKeepsBestAndShowsInLevelList()
	{
		PlayScript play = Play(1);
		// With RecordRunMax 5, wins on level 1 keep the best score 50, and the -5 does not add to
		// the win count of 2.
		play.WriteRecord(1, 50);
		play.WriteRecord(1, 40);
		play.WriteRecord(1, -5);
		Assert.Equal(5, PlayerPrefs.GetInt("RecordRunMax"));
		Assert.Equal(50, PlayerPrefs.GetInt("RecordScore_1"));
		Assert.Equal(2, PlayerPrefs.GetInt("RecordWins_1"));

		Program.Button("OnButtonExit");
		// Winning level 5, the current one, raises RecordRunMax to 6.
		Replay(5).WriteRecord(5, 5);
		Assert.Equal(6, PlayerPrefs.GetInt("RecordRunMax"));
		Program.Button("OnButtonExit");
		Replay(5).WriteRecord(5, 2);
		Assert.Equal(2, PlayerPrefs.GetInt("RecordScore_5"));

		Program.Button("OnButtonExit");
		Replay(2).WriteRecord(2, 100);
		Assert.Equal(999999, PlayerPrefs.GetInt("RecordWins_2"));

		Program.Button("OnButtonExit");
		Engine.Wait(0.2f);
		Assert.Equal("50", Scene.Text("Cells1/TextScore"));
		Assert.Equal("(2)", Scene.Text("Cells1/TextWins"));
		Assert.Equal("(2)", Scene.Text("Cells5/TextWins"));
		// Back in the list the new RecordRunMax 6 makes Cells6 the selected current level.
		Assert.True(Scene.Shown("Cells6/ImageSelected"));
	}

	[Fact]
	public void IsVisibleFromTellsRenderersInOrAcrossTheViewFromOnesOutside()
	{
		Play(0);
		Renderer inside = new GameObject("In").AddComponent<Renderer>();
		Renderer across = new GameObject("Across").AddComponent<Renderer>();
		across.transform.position = new Vector3(9.2f, 0, 0);
		Renderer outside = new GameObject("Out").AddComponent<Renderer>();
		outside.transform.position = new Vector3(9.5f, 0, 0);
		Renderer behind = new GameObject("Behind").AddComponent<Renderer>();
		behind.transform.position = new Vector3(0, 0, -20);
		// Orthographic size 5 at 16:9 gives a half-width of 5 × 16 / 9 ≈ 8.89 units; both centres
		// at 9.2 and 9.5 lie past it, yet only the one at 9.2 is expected to overlap the view, and
		// z = −20 is expected to be outside.
		Assert.True(inside.IsVisibleFrom(Camera.main));
		Assert.True(across.IsVisibleFrom(Camera.main));
		Assert.False(outside.IsVisibleFrom(Camera.main));
		Assert.False(behind.IsVisibleFrom(Camera.main));
	}
}
