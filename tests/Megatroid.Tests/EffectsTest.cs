using UnityEngine;
using Xunit;

public class EffectsTest : GameTest
{
	[Fact]
	public void LevelDecorationsMoveScaleLightAndTintWhatTheyHold()
	{
		Boot();
		MainScene.Tap("OKButton"); // the welcome popup holds the game's time
		Engine.BeginLoad(); // a level piece's tree, wired before it wakes
		Transform piece = MainScene.Go("DecorPiece").transform;
		Flicker flicker = MainScene.Add<Flicker>("Lamp", piece);
		MeshRenderer lamp = flicker.gameObject.AddComponent<MeshRenderer>();
		flicker.mColors = new[] { Color.red, Color.blue };
		flicker.mMinTime = flicker.mMaxTime = 1.2f;
		flicker.gameObject.AddComponent<Light>();
		Pulsate pulse = flicker.gameObject.AddComponent<Pulsate>();
		pulse.mMax = 2f;
		pulse.mSpeed = 1f;
		MeshRenderer box = MainScene.Add<MeshRenderer>("Crate", piece);
		Material crate = box.material;
		crate.SetColor("_Flash", Color.black);
		Blinking blink = box.gameObject.AddComponent<Blinking>();
		Sway sway = MainScene.Add<Sway>("Vine", piece);
		sway.mSwayCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		Scaler fan = MainScene.Add<Scaler>("Fan", piece);
		TransformLerp lift = MainScene.Add<TransformLerp>("Lift", piece);
		lift.mTargets = new[] { MainScene.Go("LiftTop", piece).transform };
		lift.mTargets[0].position = new Vector3(0, 5, 0);
		lift.mTimeBetween = 0.5f;
		Shrinking debris = MainScene.Add<Shrinking>("Debris", piece);
		Engine.EndLoad();

		blink.Blink(Color.red);
		Engine.Run(1);
		Assert.Equal(Color.red, crate.GetColor("_Flash"));
		Engine.Run(14); // 0.5 s
		Assert.Equal(Color.black, crate.GetColor("_Flash"));
		Assert.InRange(pulse.light.intensity, 0.9f, 1.1f);
		Assert.InRange(fan.transform.localScale.x, 1.4f, 1.6f);
		Color c = lamp.material.GetColor("_Color");
		Assert.True(c.r > 0f && c.b > 0f && c.g == 0f); // between red and blue
		Assert.NotEqual(Vector3.zero, sway.transform.position);
		Assert.InRange(sway.transform.position.x, -1f, 1f);

		Engine.Run(30); // 1.5 s
		Assert.Equal(new Vector3(0, 5, 0), lift.transform.position);
		Assert.InRange(debris.transform.localScale.y, 0.45f, 0.55f);
	}
}
