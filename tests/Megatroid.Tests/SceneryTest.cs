using UnityEngine;
using Xunit;

public class SceneryTest : GameTest
{
	[Fact]
	public void SpakkWandersGreetsOnATapAndIsHappyOnTheNext()
	{
		Boot();
		MainScene.Tap("OKButton"); // the welcome popup holds the game's time
		Engine.Run(5);
		GameObject spakk = GameObject.Find("MenuSpakk");
		Vector3 orbitPoint = GameObject.Find("SpakkOrbitPoint").transform.position;
		// Before any tap it heads for its orbit point; a dot above 0.9 means within about 26°.
		Assert.True(Vector3.Dot(spakk.rigidbody.velocity.normalized, (orbitPoint - spakk.transform.position).normalized) > 0.9f);

		Vector3 facing = spakk.transform.forward;
		MainScene.Tap("Spakk"); // first tap: it comes to greet at its first point of interest, turning a little each frame
		for (int i = 0; i < 30; i++, facing = spakk.transform.forward)
		{
			Engine.Run(1);
			// Under about 14° of turn per frame, since cos 14° ≈ 0.97.
			Assert.True(Vector3.Dot(spakk.transform.forward, facing) > 0.97f);
		}
		Vector3 toInterest = (GameObject.Find("SpakkInterestPlay").transform.position - spakk.transform.position).normalized;
		// Heading within about 8° of the point of interest.
		Assert.True(Vector3.Dot(spakk.rigidbody.velocity.normalized, toInterest) > 0.99f);
		Assert.Equal("SpakkNormal", spakk.transform.Find("SpakkFace").renderer.sharedMaterial.name);

		MainScene.Tap("Spakk"); // next tap: a happy (or, now and then, derpy) spin, then back to normal
		Engine.Run(2);
		Assert.Contains(spakk.transform.Find("SpakkFace").renderer.sharedMaterial.name, new[] { "SpakkHappy", "SpakkDerp" });
		// The spin is over within 70 frames.
		Engine.Run(70);
		Assert.Equal("SpakkNormal", spakk.transform.Find("SpakkFace").renderer.sharedMaterial.name);
	}

	[Fact]
	public void HoloHaliWalksBetweenItsNodesPlayingEachNodesAnimations()
	{
		Boot();
		MainScene.Tap("OKButton");
		Transform gfx = GameObject.Find("HoloHaliGFX").transform;
		Animation anim = gfx.GetComponent<Animation>();
		Engine.Run(6); // 0.2 s into the first node's 1 s leg
		Assert.True(gfx.position.x > -3f && gfx.position.x < 0f);
		Assert.True(anim.IsPlaying("Walk"));
		Engine.Run(18); // 0.8 s: the node's second animation
		Assert.True(anim.IsPlaying("Idle") && !anim.IsPlaying("Walk"));
		Engine.Run(12); // into the second leg
		Assert.True(gfx.position.x > 0f && gfx.position.x < 3f);
	}
}
