// The level's finish: the end piece's win trigger, a loot marker in the start piece,
// and the open-graph sentences for an achievement and the reached levels.
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	static partial void BuildFinish()
	{
		PieceCollection pc = Game.GetComponentInChildren<GenerationTable>().mPieceCollection;
		WinTrigger win = Add<WinTrigger>("WinTrigger", pc.mEnd.transform);
		Box(win.gameObject, Vector3.zero, new Vector3(1, 6, 2)).isTrigger = true;
		win.transform.localPosition = new Vector3(8, 1, 0);
		Engine.MakeAsset(pc.mEnd.gameObject);

		Add<LootMarker>("LootMarker", pc.mStart.transform).transform.localPosition = new Vector3(6, 1, 0);
		Engine.MakeAsset(pc.mStart.gameObject);

		OpenGraphCentral og = (OpenGraphCentral)Object.FindObjectOfType(typeof(OpenGraphCentral));
		og.mAchieveSentences = new AchievementSentence[] { new AchievementSentence { mAchieve = Achievements.FirstSteps,
			mSentence = new OpenGraphSentence { mTypeOfAction = "achieve", mTypeOfObject = "achievement", mObjectURL = "http://game.example/achievements/first-steps" } } };
		og.mLevelUpActionType = "reach";
		og.mLevelUpObjectType = "level";
		og.mLevelUpURLs = new string[Progression.LevelCap];
		for (int i = 0; i < og.mLevelUpURLs.Length; i++) og.mLevelUpURLs[i] = "http://game.example/levels/" + (i + 1);
	}
}
