using UnityEngine;
using Xunit;

public class PiecesTest : GameTest
{
	static Collider Body { get { return MainScene.GamePlayer.collider; } }

	static Collision Touch(Collider c) { return new Collision { collider = c, contacts = new ContactPoint[] { new ContactPoint { point = c.transform.position, normal = Vector3.up } } }; }

	/// <summary>Holds D on the floor, as the physics engine would report it, until the player passes x.</summary>
	static void WalkTo(float x)
	{
		Collider floor = GenerationTable.Root.Find("Start(Clone)/Floor").collider;
		Input.SetKeyForHost(KeyCode.D, true);
		for (int i = 0; i < 900 && Player.Position.x < x && !Player.Local.mWinGUI; i++)
		{
			if (MainScene.GamePlayer.gameObject.active) MainScene.GamePlayer.gameObject.SendMessage("OnCollisionStay", Touch(floor));
			Engine.Step(1f / 30f);
		}
		Input.SetKeyForHost(KeyCode.D, false);
		Engine.Run(1);
		Assert.True(Player.Position.x >= x || Player.Local.mWinGUI);
	}

	static T In<T>(string piece) where T : Component
	{
		foreach (Transform t in GenerationTable.Root) if (t.name == piece + "(Clone)") return t.GetComponentsInChildren<T>(true)[0];
		return null;
	}

	[Fact]
	public void LevelEffectsDimLightTintAndFlashAsThePlayerWalksThrough()
	{
		Boot();
		MainScene.Tap("OKButton");
		LevelTest.Play("Beta");
		Light sun = GameObject.Find("Sun").light;
		Assert.Equal(0.8f, sun.intensity, 3);
		Material sky = Camera.main.transform.Find("Sky").renderer.material;
		Assert.Equal(new Color(0.3f, 0.4f, 0.6f, 1f), sky.GetColor("_Color"));

		DarkZone dz = In<DarkZone>("Drop");
		Light lamp = dz.transform.parent.Find("DarkLamp").light;
		WalkTo(dz.transform.position.x);
		Assert.Equal(2f, lamp.intensity, 3);
		dz.gameObject.SendMessage("OnTriggerStay", Body);
		Engine.Run(1);
		Assert.Equal(0.4f, lamp.intensity, 3);
		dz.gameObject.SendMessage("OnTriggerExit", Body);
		Engine.Run(1);
		Assert.Equal(2f, lamp.intensity, 3);

		Checkpoint cp = In<Checkpoint>("CheckPoint");
		WalkTo(cp.transform.position.x);
		Transform holo = cp.mHologram.mModel;
		Assert.False(holo.renderer.enabled);
		cp.gameObject.SendMessage("OnTriggerEnter", Body);
		Engine.Run(1);
		Assert.True(holo.renderer.enabled);
		Assert.NotEqual(Quaternion.identity, holo.localRotation);
		Assert.NotEqual(Vector2.zero, sky.mainTextureOffset);

		float exit = GlobalAccess.WinX;
		WalkTo(exit - 6f);
		Assert.InRange(sun.intensity, 0.2f, 0.6f); // the exit's glow outshines the sun
		Light gun = GameObject.Find("GunLight").light;
		Assert.False(gun.enabled);
		WalkTo(exit + 1f);
		Assert.True(Player.Local.mWinGUI);
		Assert.Equal(0f, sun.intensity);
		Assert.True(gun.enabled); // the portal's flash
		Assert.Equal(Color.cyan, gun.color);
		Assert.InRange(gun.intensity, 0.1f, 6f);
		Engine.Run(30);
		Assert.False(gun.enabled);
	}
}
