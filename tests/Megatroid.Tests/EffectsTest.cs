/*
 * Builds a level piece full of decoration components, adds the Climb resource's own lamp, sign and
 * ledge, and then steps frames. Each effect is checked after 1 frame, after 15 frames (0.5 s) and
 * after 45 frames (1.5 s). Everything under the piece is created between BeginLoad and EndLoad, so
 * its fields are set before the components start.
 */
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
		// Equal minimum and maximum leave one fixed flicker time of 1.2 s.
		flicker.mMinTime = flicker.mMaxTime = 1.2f;
		flicker.gameObject.AddComponent<Light>();
		MeshRenderer box = MainScene.Add<MeshRenderer>("Crate", piece);
		Material crate = box.material;
		// Starting the flash colour at black makes both the red blink and its return to black
		// visible.
		crate.SetColor("_Flash", Color.black);
		MeshRenderer label = MainScene.Add<MeshRenderer>("Label", box.transform);
		label.material.SetColor("_Color", Color.green); // a colour but no flash property
		Blinking blink = box.gameObject.AddComponent<Blinking>();
		Transform shelf = MainScene.Go("Shelf", piece).transform, up = MainScene.Go("ShelfUp", piece).transform;
		shelf.position = Vector3.up * 2;
		up.position = Vector3.up * 3;
		ClampRelative parcel = MainScene.Add<ClampRelative>("Parcel", piece); // below the shelf's plane: set back onto it
		parcel.clamps = new[] { new Clamp { mode = ClampRelative.ClampMode.PLANE, optionPlanePosition = shelf, optionPlaneToNormal = up } };
		Sway sway = MainScene.Add<Sway>("Vine", piece);
		sway.mSwayCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		Scaler fan = MainScene.Add<Scaler>("Fan", piece);
		Engine.EndLoad();
		Transform climb = ((GameObject)Object.Instantiate(Resources.Load("Climb"))).transform; // the scene's piece: its lamp, sign and ledge
		Pulsate pulse = climb.GetComponentInChildren<Pulsate>();
		TransformLerp sign = climb.GetComponentInChildren<TransformLerp>();
		Shrinking ledge = climb.GetComponentInChildren<Shrinking>();

		blink.Blink(Color.red);
		Engine.Run(1);
		Assert.Equal(Color.red, crate.GetColor("_Flash"));
		// The parcel starts at the origin, below the shelf's plane at y = 2, so one frame is
		// expected to raise it onto y = 2.
		Assert.Equal(2f, parcel.transform.position.y, 3);
		Engine.Run(14); // 0.5 s
		Assert.Equal(Color.black, crate.GetColor("_Flash"));
		Assert.Equal(Color.green, label.material.GetColor("_Color"));
		Assert.InRange(pulse.light.intensity, 0.75f, 0.85f); // a quarter of the way from 0.6 to 1.4
		Assert.InRange(fan.transform.localScale.x, 1.4f, 1.6f);
		Color c = lamp.material.GetColor("_Color");
		Assert.True(c.r > 0f && c.b > 0f && c.g == 0f); // between red and blue
		Assert.NotEqual(Vector3.zero, sway.transform.position);
		Assert.InRange(sway.transform.position.x, -1f, 1f);

		Engine.Run(30); // 1.5 s
		// By 1.5 s the sign is expected to stand exactly on its first target.
		Assert.Equal(sign.mTargets[0].position, sign.transform.position);
		// By 1.5 s the ledge is expected to be about half its height.
		Assert.InRange(ledge.transform.localScale.y, 0.45f, 0.55f);
	}
}
