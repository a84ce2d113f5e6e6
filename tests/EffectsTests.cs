using System;
using System.IO;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	[Fact]
	public void ExplosionPlacesACopyRemovedAfterItsLifetime()
	{
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		Scene.Open("MainGame");
		Engine.Frame();
		Program.Button("OnButtonAgain");
		Engine.Frame();
		Console.SetOut(stdout);
		Assert.DoesNotContain("Multiple instances", log.ToString());
		SpecialEffectsScript effects = SpecialEffectsScript.Instance;
		Renderer renderer = effects.fireEffect.GetComponent<Renderer>();
		Assert.Equal("Galaxy", renderer.sortingLayerName);
		Assert.Equal(-50, renderer.sortingOrder);

		effects.Explosion(new Vector3(1, 2, 0));
		Assert.Equal("(1.00, 2.00, 0.00)", GameObject.Find("Explosion(Clone)").transform.position.ToString());
		Engine.Wait(0.9f);
		Assert.True(Scene.Shown("Explosion(Clone)"));
		Engine.Wait(0.2f);
		Assert.False(Scene.Shown("Explosion(Clone)"));

		Console.SetOut(log);
		new GameObject("Second").AddComponent<SpecialEffectsScript>().fireEffect = effects.fireEffect;
		Engine.Frame();
		Console.SetOut(stdout);
		Assert.Contains("Error: Multiple instances", log.ToString());
	}
}
