/*
 * Tests the developer tools. A Menu key toggles a cheat panel. Inspector-only helpers run when
 * their OnDrawGizmos is sent directly with a flag set. A debug log overlay, a restart button and a
 * heatmap download are checked too, the download against a local HTTP server. Click and MenuKey
 * each take two frames, press then release, so a GUI or key handler sees both edges.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class DevToolsTest : GameTest
{
	// A GUI.Button click: mouse button 0 pressed and released over the GUI point (GUI space has y downwards).
	static void Click(float x, float y)
	{
		// GUI space counts y from the top and the screen from the bottom. For example, GUI y = h -
		// h/12 becomes screen y = h/12, near the bottom.
		Vector3 pos = new Vector3(x, Screen.height - y, 0);
		Input.SetMouseForHost(0, true, pos);
		Engine.Step(1f / 30f);
		Input.SetMouseForHost(0, false, pos);
		Engine.Step(1f / 30f);
	}

	static void MenuKey()
	{
		Input.SetKeyForHost(KeyCode.Menu, true);
		Engine.Step(1f / 30f);
		Input.SetKeyForHost(KeyCode.Menu, false);
		Engine.Step(1f / 30f);
	}

	[Fact]
	public void TheMenuKeyTogglesTheLionWhoseCheatsChangeLevelAndCredits()
	{
		Boot();
		MainScene.Tap("OKButton");
		// The cheat buttons sit in a grid of columns at w/6, w/2 and 5w/6, with rows `bottom` and
		// `above`.
		float w = Screen.width, h = Screen.height, bottom = h - h / 12f, above = h - h / 4f;
		int credits = GUIAccess.SpaceDollars, premium = GUIAccess.PremiumCash;
		Click(w / 6f, bottom); // the lion is hidden: nothing happens
		Assert.Equal(1, Progression.Level);

		MenuKey();
		Click(w / 6f, bottom); // Level++
		Click(w / 6f, bottom);
		Click(w / 2f, bottom); // Level--
		// Starting from 1: two increments and one decrement give 2.
		Assert.Equal(2, Progression.Level);
		Click(w / 6f, above); // Exp++
		// One Exp++ press stores exactly 1 in PExp.
		Assert.Equal(1f, PlayerPrefs.GetFloat("PExp"));
		Click(5f * w / 6f, bottom); // Cash+=1000
		Click(5f * w / 6f, above); // PremiumCash+=1000
		Assert.Equal(credits + 1000, GUIAccess.SpaceDollars);
		Assert.Equal(premium + 1000, GUIAccess.PremiumCash);
		Click(w / 2f, above); // GivePortal
		Assert.Equal(1, PlayerPrefs.GetInt("textfieldOFF"));

		MenuKey();
		Assert.False(GameObject.Find("AndroidLionController").GetComponent<AndroidLionController>().mLion.active);
	}

	[Fact]
	public void LionDriveSetsTheLevelItsUnlocksAndTheCashWhenTheInspectorAsks()
	{
		Boot();
		LionDrive drive = GameObject.Find("LionDrive").GetComponent<LionDrive>();
		drive.mLevel = 5;
		drive.ACTIVATE_LION_DRIVE = true;
		drive.ACQUIRE_CURRENCY = 300;
		drive.DISREGARD_FEMALE = true;
		drive.SendMessage("OnDrawGizmos");
		Assert.Equal(5, Progression.Level);
		// Compared as one array, so a failure shows all four prefs together.
		Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { PlayerPrefs.GetInt("textfieldOFF"), PlayerPrefs.GetInt("BossScreenOFF"), PlayerPrefs.GetInt("Spakk2"), PlayerPrefs.GetInt("Jetpack1") });
		Assert.Equal(300, GUIAccess.SpaceDollars);
		Assert.False(drive.ACTIVATE_LION_DRIVE || drive.DISREGARD_FEMALE);
	}

	[Fact]
	public void ParticleQualityApplierStripsTheDisablersButTheBoostersWhenTheInspectorAsks()
	{
		Boot();
		// Only a disabler whose object is named like a booster is expected to survive.
		GameObject stars = MainScene.Add<QualityDisabler>("Stars").gameObject, glow = MainScene.Add<QualityDisabler>("BoostGlow").gameObject;
		ParticleQualityApplier applier = MainScene.Add<ParticleQualityApplier>("ParticleQualityApplier");
		applier.mRun = true;
		applier.SendMessage("OnDrawGizmos"); // the editor draws gizmos with no frame running on
		Assert.Null(stars.GetComponent<QualityDisabler>());
		Assert.NotNull(glow.GetComponent<QualityDisabler>());
	}

	[Fact]
	public void DebugOverlaysShowLogAndGoAway()
	{
		Boot();
		MainScene.Tap("OKButton");
		MainScene.Tap("DebugShow");
		Engine.Run(1);
		EZGUIDebugLog.Log("hello");
		UIScrollList list = GameObject.Find("DebugList").GetComponent<UIScrollList>();
		Assert.Equal("hello", list.GetItem(0).Text);
		MainScene.Tap("DebugClear");
		Engine.Run(1);
		Assert.Equal(0, list.Count);

		// The unique ID tester is expected to be removed when tapped, and to return after the
		// restart below.
		Click(Screen.width - 200, 150); // the unique ID button goes away when tapped
		Assert.Null(GameObject.Find("UniqueIDTester"));
		MenuKey();
		// Written just before the restart, so the reloaded menu must read prefs afresh to show
		// LVL:3.
		PlayerPrefs.SetInt("PLevel", 3);
		Click(75, 25); // Restart, beside the lion's cheats: the main scene loads again, on the same prefs
		Engine.Run(5);
		Assert.NotNull(GameObject.Find("UniqueIDTester"));
		Assert.True(StateManager.InMainMenu);
		Assert.Equal("LVL:3", GameObject.Find("Level").GetComponent<SpriteText>().Text);
		Assert.False(MainScene.Controller.eZPOP.OKPanel.gameObject.active); // the welcome was seen

		HaliTrailerDisplay trailer = MainScene.Managers.GetComponentsInChildren<HaliTrailerDisplay>(true)[0]; // the trailer's turntable spins Hali
		trailer.gameObject.active = true;
		Engine.Run(15);
		// Fifteen steps of 1/30 s are half a second; the test expects about a quarter turn by
		// then.
		Assert.InRange(trailer.mHali.eulerAngles.y, 85f, 95f);
	}

	[Fact]
	public void EditorHelpersFixLayersReplaceMeshesAndFetchTheHeatmapOnLoopback()
	{
		Boot();
		GameObject lethal = MainScene.Go("Spikes");
		lethal.tag = "Lethal";
		MeshFilter rock = MainScene.Add<MeshFilter>("Rock");
		rock.sharedMesh = MainScene.Blank<Mesh>("Rock Instance");
		MeshReplacer replacer = GameObject.Find("MeshReplacer").GetComponent<MeshReplacer>();
		replacer.mSettings = new[] { new MeshReplaceSetting { mReplacement = MainScene.Blank<Mesh>("Rock"), mOverrideName = false } };
		replacer.mReplace = true;
		GameObject.Find("LethalFixer").GetComponent<LethalFixer>().mDoIt = true;
		// One broadcast runs every inspector hook in the scene, here both the lethal fixer and the
		// mesh replacer.
		Engine.Broadcast("OnDrawGizmos");
		Assert.Equal(LayerMask.NameToLayer("Lethal Bits"), lethal.layer);
		Assert.Same(replacer.mSettings[0].mReplacement, rock.sharedMesh);

		// Port 0 lets the OS pick a free port; the listener stops straight away, and only the
		// number is reused for the HTTP server.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		string asked = null;
		// Serves one request: records the path and query, then answers with an empty JSON array.
		server.BeginGetContext(r => { HttpListenerContext c = server.EndGetContext(r); asked = c.Request.Url.PathAndQuery; c.Response.OutputStream.Write(new byte[] { (byte)'[', (byte)']' }); c.Response.Close(); }, null);
		string hosts = Environment.GetEnvironmentVariable("MEGATROID_HOSTS");
		// MEGATROID_HOSTS maps the heatmap host to the loopback server. The old value is saved and
		// restored in finally so later tests see it unchanged.
		Environment.SetEnvironmentVariable("MEGATROID_HOSTS", "data.playtomic.com=127.0.0.1:" + port);
		try
		{
			Piece piece = MainScene.Add<Piece>("Piece07");
			piece.mLoadHeatmap = true;
			piece.SendMessage("OnDrawGizmos");
			// The reply arrives on another thread, so frames are stepped with short sleeps: at
			// most 100 rounds of about 10 ms before the assert.
			for (int i = 0; i < 100 && asked == null; i++) { Engine.Step(1f / 30f); System.Threading.Thread.Sleep(10); }
			Assert.Equal("/v1/megatroid/heatmap?metric=Piece07_Death&output=json", asked);
			Transform filler = piece.transform.Find("HeatMapFiller");
			// Even an empty heatmap is expected to leave a particle emitter under HeatMapFiller.
			Assert.NotNull(filler.GetComponentInChildren<ParticleEmitter>());
		}
		finally { Environment.SetEnvironmentVariable("MEGATROID_HOSTS", hosts); }
	}
}
