/*
 * Checks the menu: the language log and logo timing on opening, InternetExistFlag true on a local
 * network and false on carrier data, help blocking Play and Escape while open, and the help
 * dialog's centred 2:1 rectangle and busy time.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void OpeningLogsLanguagePlacesLogoOnSecondFrameAndFollowsReachability()
	{
		StartScript.Langauge = null;
		string log = Scene.Log(() =>
		{
			Scene.Open("Menu");
			Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Engine.Frame();
		});
		Assert.Contains("Lang = " + Application.systemLanguage, log);
		Assert.False(Scene.Shown("logo(Clone)"));
		Assert.True(MenuScript.InternetExistFlag);
		Engine.Frame();
		Assert.True(Scene.Shown("logo(Clone)"));

		Scene.Open("Menu");
		Engine.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Engine.Frame();
		Assert.False(MenuScript.InternetExistFlag);
	}

	[Fact]
	public void PlayLoadsLevelClassicNextFrameButNotWhileHelpIsOpen()
	{
		Scene.Open("Menu");
		Engine.Wait(0.1f);
		StartScript.BannerViewReloadFlag = false;
		Program.Button("OnButtonHelp");
		Program.Button("OnButtonPlay");
		Assert.Equal("Menu", Engine.SceneName);
		Engine.Wait(1f);
		// After a second this tap closes help, which lets Play load LevelClassic.
		Engine.Tap(10, 10);
		Program.Button("OnButtonPlay");
		Assert.True(StartScript.BannerViewReloadFlag);
		Assert.Equal("LevelClassic", Engine.SceneName);
	}

	[Fact]
	public void HelpDialogKeepsAspectAndClosesOnlyOnTapAfterBusyTime()
	{
		Scene.Open("Menu");
		Engine.Wait(0.1f);
		Program.Button("OnButtonHelp");
		// At 1920×1080 the 1440×720 rectangle keeps a 2:1 aspect and is centred: (1920 − 1440) / 2
		// = 240 and (1080 − 720) / 2 = 180.
		Assert.Equal(new[] { "button (x:240, y:180, width:1440, height:720) " }, Engine.Drawn);
		Engine.Wait(0.3f);
		Engine.Tap(960, 540);
		Assert.Single(Engine.Drawn);
		// A tap 0.3 s after help opens is ignored; by 0.8 s a tap closes it.
		Engine.Wait(0.5f);
		Engine.Tap(960, 540);
		Assert.Empty(Engine.Drawn);
	}

	[Fact]
	public void EscapeQuitsFromMainPageOnly()
	{
		Scene.Open("Menu");
		Engine.Wait(0.1f);
		Program.Button("OnButtonHelp");
		Engine.Key(KeyCode.Escape);
		Assert.False(Engine.QuitRequested);
		Engine.Wait(1f);
		Engine.Tap(10, 10);
		Engine.Key(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
	}
}
