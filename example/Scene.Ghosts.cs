// The ghosts: the recorder beside the player, the manager with its Ghost prefab, the ghost list under the level-name field.
using UnityEngine;

public static partial class MainScene
{
	static readonly string[] GhostClips = { "Run", "Jump", "AirJump", "Fall", "Up", "Idle" };

	static partial void BuildGhosts()
	{
		Add<GhostRecorder>("GhostRecorder", GamePlayer.transform);
		GhostManager manager = Add<GhostManager>("GhostManager", Game.transform);
		manager.mEZ = Controller;

		// the ghost's model has the player's clips, as many as the player's animation speeds that a ghost file holds
		Ghost ghost = manager.mGhostPrefab = Add<Ghost>("Ghost");
		ghost.mAnimation = ghost.gameObject.AddComponent<Animation>();
		ghost.mAnimation.ClipsForHost = new AnimationClip[GamePlayer.GetComponentInChildren<AnimationHandler>().mAnimSpeeds.Length];
		for (int i = 0; i < ghost.mAnimation.ClipsForHost.Length; i++) ghost.mAnimation.ClipsForHost[i] = Blank<AnimationClip>(GhostClips[i]);
		ghost.mGhostCurveX = new AnimationCurve();
		ghost.mGhostCurveY = new AnimationCurve();
		Engine.MakeAsset(ghost.gameObject);

		GameObject list = Go("GhostList", Controller.TextField.transform);
		for (int i = 0; i < 3; i++)
		{
			UIButton b = Control<UIButton>("Ghost" + i, list.transform);
			GhostGUIController item = b.gameObject.AddComponent<GhostGUIController>();
			item.mGhostIndex = i;
			item.mEZ = Controller;
			b.scriptWithMethodToInvoke = item;
			b.methodToInvoke = "Activate";
		}
		list.SetActiveRecursively(Controller.TextField.active);
	}
}
