/*
 * Drives the classic level list after Open stores the records: cell states against RecordRunMax,
 * paging over 24 pages of 15 levels, which levels may start, and leaving for Menu.
 */
using UnityEngine;
using Xunit;

public class LevelClassicTests
{
	static void Open(int runMax)
	{
		Scene.Open("LevelClassic");
		PlayerPrefs.SetInt("RecordRunMax", runMax);
		PlayerPrefs.SetInt("RecordScore_0", 150);
		PlayerPrefs.SetInt("RecordWins_0", 3);
		PlayerPrefs.SetInt("RecordScore_1", -4);
		Engine.Wait(0.2f);
	}

	[Fact]
	public void CellsShowPlayedCurrentAndLockedLevels()
	{
		// With RecordRunMax 2, level indices below it show as opened, index 2 as the selected
		// current level and higher ones as locked, while the stored -4 of Cells1 is shown as 0.
		Open(2);
		Assert.Equal(24, MenuScript.SelPageMax);
		Assert.Equal("1", Scene.Text("Cells0/TextLevel"));
		Assert.Equal("150", Scene.Text("Cells0/TextScore"));
		Assert.Equal("(3)", Scene.Text("Cells0/TextWins"));
		Assert.Equal("0", Scene.Text("Cells1/TextScore"));
		Assert.Equal(new[] { true, false, false }, new[] { Scene.Shown("Cells0/ImageOpened"), Scene.Shown("Cells0/ImageSelected"), Scene.Shown("Cells0/ImageLocked") });
		Assert.Equal(new[] { false, true, false }, new[] { Scene.Shown("Cells2/ImageOpened"), Scene.Shown("Cells2/ImageSelected"), Scene.Shown("Cells2/ImageLocked") });
		Assert.Equal("3", Scene.Text("Cells2/TextLevel"));
		Assert.Equal("", Scene.Text("Cells2/TextScore"));
		Assert.Equal(new[] { false, false, true }, new[] { Scene.Shown("Cells3/ImageOpened"), Scene.Shown("Cells3/ImageSelected"), Scene.Shown("Cells3/ImageLocked") });
		Assert.Equal("", Scene.Text("Cells3/TextWins"));
	}

	[Fact]
	public void PagingWrapsBothWaysAndRedraws()
	{
		Open(0);
		Program.Button("OnButtonLeft");
		// Left from page 0 wraps to the last page, 23, whose first cell is 23 × 15 + 1 = 346 and
		// whose Cells14 is 360.
		Assert.Equal("346", Scene.Text("Cells0/TextLevel"));
		Assert.Equal("360", Scene.Text("Cells14/TextLevel"));
		Program.Button("OnButtonRight");
		Assert.Equal("1", Scene.Text("Cells0/TextLevel"));
	}

	[Fact]
	public void RunGameStartsUnlockedLevelsOnly()
	{
		Open(16);
		StartScript.InterstitialShowFlag = false;
		Program.Button("OnButtonRight");
		// SelLevel is page × 15 + cell, so on page 1 cell 2 is 17, above RecordRunMax 16, and
		// nothing starts, while cell 1 is 16 and does.
		Program.Button("OnRunGame", 2);
		Assert.Equal("LevelClassic", Engine.SceneName);
		Program.Button("OnRunGame", 1);
		Assert.Equal("MainGame", Engine.SceneName);
		Assert.Equal(16, MenuScript.SelLevel);
		Assert.Equal(1, MenuScript.SelPage);
		Assert.True(StartScript.InterstitialShowFlag);
	}

	[Fact]
	public void HomeAndEscapeGoToMenu()
	{
		Open(0);
		Program.Button("OnButtonHome");
		Assert.Equal("Menu", Engine.SceneName);
		Open(0);
		Engine.Key(KeyCode.Escape);
		Assert.Equal("Menu", Engine.SceneName);
	}
}
