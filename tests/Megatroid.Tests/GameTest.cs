// Each test starts from the main scene on a clean PlayerPrefs file and the game's static state as at start-up.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own prefs file.
	/// </summary>
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "megatroid-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected GameTest()
	{
		// Set before ResetGame, so the reload reads this file, which does not yet exist.
		Environment.SetEnvironmentVariable("MEGATROID_PREFS", PrefsFile);
		ResetGame();
		Engine.ThrowOnError = true;
	}

	/// <summary>The prefs as the file holds them and the game's statics as at start-up, as a fresh process has them.</summary>
	protected static void ResetGame()
	{
		PlayerPrefs.ReloadForHost();
		// A fixed seed makes random level content repeat from run to run.
		UnityEngine.Random.seed = 0;
		ResetStatics(typeof(StateManager).Assembly);
		ResetStatics(typeof(SwrveComponent).Assembly);
	}

	/// <summary>Quits the game and starts it again on the same prefs file.</summary>
	protected static void Restart(int frames = 10)
	{
		Engine.Quit();
		ResetGame();
		Boot(frames);
	}

	/// <summary>Sets every static field back to its default and reruns the static initialisers, as a fresh process would.</summary>
	static void ResetStatics(Assembly asm)
	{
		foreach (Type t in asm.GetTypes())
		{
			// Static fields of an open generic definition can't be set.
			if (t.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			// The runtime runs a type initialiser only once, so it is called here as a plain
			// method. Using the type's module and skipping visibility lets the private initialiser
			// be reached.
			DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)rerun.CreateDelegate(typeof(Action)))();
		}
	}

	/// <summary>Builds the main scene and runs its first frames, as the start does.</summary>
	protected static void Boot(int frames = 10)
	{
		MainScene.Build();
		Engine.Run(frames);
	}

	public void Dispose()
	{
		// Switched off so that errors logged during teardown or by later code do not throw.
		Engine.ThrowOnError = false;
		if (File.Exists(PrefsFile)) File.Delete(PrefsFile);
	}
}
