using UnityEngine;

/// <summary>
/// Holds what the Menu scene shares with the other scenes and the ad display: the device language,
/// and the flags that ask for a banner reload and for an interstitial.
/// </summary>
public class StartScript : MonoBehaviour
{
	public static string Langauge;
	public static bool BannerViewReloadFlag;
	public static bool InterstitialShowFlag;

	// Runs in Awake so the language is set before MenuScript.Start reads it.
	void Awake()
	{
		Langauge = Application.systemLanguage.ToString();
	}
}
