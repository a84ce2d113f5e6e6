/*
 * Checks the special-effects singleton: after MainGame starts it reports no duplicate, puts its
 * fire renderer on the Galaxy layer at order -50, places an explosion copy at the given point,
 * removes it between 0.9 and 1.1 seconds, and logs an error once a second instance appears.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
	[Fact]
	public void ExplosionPlacesACopyRemovedAfterItsLifetime()
	{
		string log = Scene.Log(() =>
		{
			Scene.Open("MainGame");
			Engine.Frame();
			Program.Button("OnButtonAgain");
			Engine.Frame();
		});
		Assert.DoesNotContain("Multiple instances", log);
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

		log = Scene.Log(() =>
		{
			new GameObject("Second").AddComponent<SpecialEffectsScript>().fireEffect = effects.fireEffect;
			Engine.Frame();
		});
		Assert.Contains("Error: Multiple instances", log);
	}
}
