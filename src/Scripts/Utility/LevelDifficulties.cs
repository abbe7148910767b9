// Casual play is set as Moderate (OptionsController.gosoft) and read as Easy (TurretSlot, EnemySlot, WeaponHandler, AchievementSystem): one value. Hardcore is Hard.
public enum LevelDifficulties { Easy, Moderate = Easy, Hard }
