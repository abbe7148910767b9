// The level's finish: the end piece's win trigger, credit loot on a marker in the start piece, the boosters the win uses up,
// and the open-graph sentences for an achievement and the reached levels.
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	static partial void BuildFinish()
	{
		PieceCollection pc = Game.GetComponentInChildren<GenerationTable>().mPieceCollection;
		WinTrigger win = Add<WinTrigger>("WinTrigger", pc.mEnd.transform);
		win.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		win.transform.localPosition = new Vector3(8, 1, 0);
		Engine.MakeAsset(pc.mEnd.gameObject);

		Add<LootMarker>("LootMarker", pc.mStart.transform).transform.localPosition = new Vector3(6, 1, 0);
		Engine.MakeAsset(pc.mStart.gameObject);
		LootList loot = Game.GetComponentInChildren<LootList>();
		if (loot.mLootTables[0].mLoot.Length == 0)
		{
			Loot chip = Add<Loot>("Credit Chip");
			chip.mLootValue = 20;
			chip.mDeathEffects = new EnemyDeathEffect[0];
			chip.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			Engine.MakeAsset(chip.gameObject);
			loot.mLootTables[0].mLoot = loot.mJackpot = new Loot[] { chip };
			loot.mLootTables[0].mRatios = new int[] { 1 };
		}

		if (Object.FindObjectOfType(typeof(BoostManager)) == null) Add<BoostManager>("Boosts", Managers.transform);
		OpenGraphCentral og = (OpenGraphCentral)Object.FindObjectOfType(typeof(OpenGraphCentral));
		if (og == null) return;
		og.mAchieveSentences = new AchievementSentence[] { new AchievementSentence { mAchieve = Achievements.FirstSteps,
			mSentence = new OpenGraphSentence { mTypeOfAction = "achieve", mTypeOfObject = "achievement", mObjectURL = "http://game.example/achievements/first-steps" } } };
		og.mLevelUpActionType = "reach";
		og.mLevelUpObjectType = "level";
		og.mLevelUpURLs = new string[Progression.LevelCap];
		for (int i = 0; i < og.mLevelUpURLs.Length; i++) og.mLevelUpURLs[i] = "http://game.example/levels/" + (i + 1);
	}
}
