/*
 * A static front through which GUI code drives and reads the game, and nearly every member hands
 * straight off to another subsystem. Controls go to EInput, player stats to Player, level flow to
 * GlobalAccess and StateManager, and experience to Progression. Gear and currency go to the
 * equipment, generator and factory classes, and the rest to the display port, ghost, sound and
 * quality code. A few static auto-properties, such as the end-of-level results and boss HP, only
 * hold values for the GUI to read. Every member is static, so callers never need an instance of
 * this MonoBehaviour.
 */
using UnityEngine;

/// <summary>
/// Single access point for the GUI to read and change the game's state.
/// </summary>
public class GUIAccess : MonoBehaviour {
	// Controls
	public static void CMove(float move) {
		// Only the sign of move counts: 0.3 or 5 both call EZRight, -0.1 calls EZLeft, and exactly
		// 0 sends nothing.
		if (move > 0)
			EInput.EZRight();
		else if (move < 0)
			EInput.EZLeft();
	}
	
	public static void CJump() {
		EInput.EZJump();
	}
	
	public static void CShoot() {
		EInput.EZShoot();
	}
	
	// Player state
	public static float CHP() {
		return Player.HPRatio;
	}
	
	public static float CEnergy() {
		return Player.EnergyRatio;
	}
	
	/// <summary>
	/// Whether the GUI may shoot is read straight from Player.OnWall.
	/// </summary>
	public static bool CanShoot() {
		return Player.OnWall;
	}
	
	public static float LevelProgression {
		get {
			// Float division of the player's x by the win position, e.g. x 50 with WinX 200 gives
			// 0.25. Nothing clamps it, so a position past WinX gives more than 1, and a WinX of 0
			// yields infinity or NaN rather than an exception.
			return Player.Position.x / GlobalAccess.WinX;
		}
	}
	
	public static float TimePlayed {
		get {
			return Player.mWinTimer;
		}
	}
	
	// Game flow
	public static void SetPause(bool pause) {
		GlobalAccess.SetPause(pause);
	}
	
	public static void GoToNewLevel() {
		// This shares its steps with GoToMainMenu and differs only in SetState's second argument
		// (1 here, 0 there). Pause is cleared and the new-level flag set before the state switch.
		GlobalAccess.SetPause(false);
		GlobalAccess.SetNewLevel(true);
		StateManager.SetState(0, 1);
	}
	
	public static void GoToMainMenu() {
		GlobalAccess.SetPause(false);
		GlobalAccess.SetNewLevel(true);
		StateManager.SetState(0, 0);
	}
	
	public static bool CreateLevel() {
		// Each CreateLevel overload does nothing and returns false until AsyncGameLoad reports
		// done, so the GUI can call it again later.
		if (!AsyncGameLoad.IsDone)
			return false;
		
		StateManager.SetState(1, 0);
		return true;
	}
	
	public static bool CreateLevel(string id) {
		if (!AsyncGameLoad.IsDone)
			return false;
		
		GlobalAccess.SetLevelName(id);
		StateManager.SetState(1, 0);
		return true;
	}
	
	public static bool CreateLevel(string id, int virtualLevel) {
		if (!AsyncGameLoad.IsDone)
			return false;
		
		GlobalAccess.SetLevelName(id);
		// The level name and virtual level are stored before SetState so they are already in place
		// when the state changes.
		StateManager.VirtualLevel = virtualLevel;
		StateManager.SetState(1, 0);
		return true;
	}
	
	public static bool CreateBossLevel(string id) {
		if (!AsyncGameLoad.IsDone)
			return false;
		
		GlobalAccess.BossName = id;
		// Boss levels go through state 3 with the id stored in BossName, not through SetLevelName.
		StateManager.SetState(3, 0);
		return true;
	}
	
	public static bool DoesBossExist(string id) {
		// A boss or level counts as existing when PremadeLevels returns a non-null entry for the
		// id.
		return PremadeLevels.GetBoss(id) != null;
	}
	
	public static bool DoesLevelExist(string id) {
		return PremadeLevels.Get(id) != null;
	}
	
	public static bool WasBoss { get; set; }
	
	// Progression
	public static int PlayerLevel {
		get {
			return Progression.Level;
		}
	}
	
	public static float ExpToLevelRatio {
		get {
			return Progression.ExpToLevelRatio;
		}
	}
	
	public static void AddExp(float exp) {
		Progression.AddExp(exp);
	}
	
	public static void CommitExp() {
		Progression.CommitExp();
	}
	
	// End of level results
	public static string LevelName { get; set; }
	/// <summary>
	/// These result properties have no logic, and the GUI reads whatever was last assigned until
	/// they are set again.
	/// </summary>
	public static LevelDifficulties LevelDifficulty { get; set; }
	public static LevelLengths LevelLength { get; set; }
	public static float ClearTime { get; set; }
	public static int Deaths { get; set; }
	public static int Lives { get; set; }
	public static LootResult EndLoot { get; set; }
	public static ExperienceResult EndExp { get; set; }
	public static int EnemiesKilled { get; set; }
	public static float Accuracy { get; set; }
	
	// Input layout
	public static float LeftKeyPos {
		get {
			return GlobalAccess.LeftKey;
		}
	}
	
	public static float RightKeyPos {
		get {
			return GlobalAccess.RightKey;
		}
	}
	
	public static bool JSHorizontal {
		get {
			return GlobalAccess.JSHorizontal;
		}
	}
	
	public static bool JSLeft {
		get {
			return GlobalAccess.JSLeft;
		}
	}
	
	// Sound
	public static bool MuteSFX {
		get {
			return SoundManager.GetMute();
		}
		set {
			SoundManager.SetMute(value);
		}
	}
	
	public static bool MuteMusic {
		get {
			return MusicManager.GetMute();
		}
		set {
			MusicManager.SetMute(value);
		}
	}
	
	// Equipment
	public static void SetArmor(Equipment armor) {
		EquipPlayer.SetArmor(armor);
	}
	
	public static Equipment GetEquipment() {
		return EquipPlayer.GetArmor();
	}
	
	public static void SetWeapon(Weapon weapon, bool isRandom) {
		EquipPlayer.SetWeapon(weapon);
	}
	
	public static Weapon GetWeapon() {
		return EquipPlayer.GetWeapon();
	}
	
	public static EquipList GetList(int index) {
		return EquipPlayer.GetList(index);
	}
	
	// Currency
	public static int SpaceDollars {
		get {
			// The balance lives in PlayerPrefs under the key "Troid", with 0 when the key is
			// absent. Every get and set goes to PlayerPrefs, so the value persists between
			// sessions.
			return PlayerPrefs.GetInt("Troid", 0);
		}
		set {
			PlayerPrefs.SetInt("Troid", value);
		}
	}
	
	public static int PremiumCash {
		get {
			return PlayerPrefs.GetInt("PremiumCash", 0);
		}
		set {
			PlayerPrefs.SetInt("PremiumCash", value);
		}
	}
	
	// Random weapons and armors
	public static Weapon[] GetCurrentRandomWeapons() {
		return GeneratedWeaponManager.GetCurrentRandomWeapons();
	}
	
	public static void CreateNewRandomWeapons(int amount) {
		GeneratedWeaponManager.CreateNewRandomWeapons(amount);
	}
	
	public static Weapon[] GetOwnedRandomWeapons() {
		return GeneratedWeaponManager.GetOwnedWeapons();
	}
	
	public static Weapon AddOwnedRandomWeapon(Weapon weapon) {
		return GeneratedWeaponManager.AddOwned(weapon);
	}
	
	public static Equipment[] GetCurrentRandomArmors() {
		return GeneratedArmorManager.GetCurrentRandomArmors();
	}
	
	public static void CreateNewRandomArmors(int amount) {
		GeneratedArmorManager.CreateNewRandomArmors(amount);
	}
	
	public static Equipment[] GetOwnedRandomArmors() {
		return GeneratedArmorManager.GetOwnedArmors();
	}
	
	public static Equipment AddOwnedRandomArmor(Equipment equipment) {
		return GeneratedArmorManager.AddOwned(equipment);
	}
	
	public static int RerollCost {
		get {
			return WeaponFactory.GetRerollCost();
		}
	}
	
	public static bool AffordsReroll() {
		// The reroll cost is re-read from WeaponFactory on each call and is not cached.
		return SpaceDollars >= RerollCost;
	}
	
	public static bool BuyReroll(int numOfWeapons, int numOfArmors) {
		if (!AffordsReroll())
			return false;
		
		// Only currency changes here, e.g. 120 with a cost of 50 stores 70. No weapons or armors
		// are generated by this method.
		SpaceDollars -= RerollCost;
		return true;
	}
	
	public static void EquipRandomWeapon() {
		WeaponFactory.EquipRandom();
	}
	
	public static void EquipRandomArmor() {
		ArmorFactory.EquipRandom();
	}
	
	// Display port
	public static void DisplayWeapon(Weapon weapon, Equipment armor) {
		DisplayPortController.DisplayWeapon(weapon, armor);
	}
	
	public static void DisplayArmor(Equipment armor, Weapon weapon) {
		DisplayPortController.DisplayArmor(armor, weapon);
	}
	
	public static void DisableDisplayPort() {
		DisplayPortController.Disable();
	}
	
	// Ghosts
	public static MetaGhost[] GetGhosts() {
		return GhostManager.GetGhosts();
	}
	
	public static void SaveGhost() {
		GhostRecorder.Save();
	}
	
	public static bool PlayGhost(int index) {
		return GhostManager.PlayGhost(index);
	}
	
	public static void RemoveGhost(int index) {
		GhostManager.RemoveGhost(index);
	}
	
	public static string[] SpecialModesList() {
		return SpecialModes.GetModeList();
	}
	
	public static bool IsGameLoaded() {
		return AsyncGameLoad.IsDone;
	}
	
	// Boss
	public static float BossMainHP { get; set; }
	/// <summary>
	/// Boss HP values are plain storage with no link to Boss here.
	/// </summary>
	public static float[] BossSubHP { get; set; }
	
	public static bool BossInProgress {
		get {
			return Boss.BossInProgress;
		}
	}
	
	// Quality
	public static bool IsLowQuality {
		get {
			return GlobalAccess.LowQuality;
		}
		set {
			// Writes go straight to GlobalAccess.LowQuality.
			GlobalAccess.LowQuality = value;
		}
	}
}
