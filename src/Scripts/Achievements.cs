// Order = GameCenter ids 948850.. (AchievementSystem); ordinals are the PlayerPrefs keys Achievement_<int>.
public enum Achievements {
	/// <summary>
	/// Members may only be appended. Inserting or reordering shifts every later ordinal, so values
	/// already stored under an ordinal would attach to a different achievement.
	/// </summary>
	CrawlWalkRun, WeStartSmall, Tool, EndOfTheBeginning, FirstSteps, Survivor, Ninja, CloseEnough, Samurai, MakeDue,
	HonorBound, Looter, Greedy, Pacifist, LeaveNoWitnesses, JustCheckingItOut, HxC, OohShinies, BigSpender, SmoothSailing,
	Underground, SecondHand, DraugerValuedCostumer, RengricValuedCostumer, MaqwuianValuedCostumer, OrbusValuedCostumer,
	GalagicValuedCostumer, Reroll, Collector, WalkInCloset, SaveState, BodyBackup, TTP, OrbitalLaserCannon, TreasureHunter,
	SenseOfClass, SenseOfStyle, Augmentation
}
