/// <summary>
/// Three values; All is 0 and so is the default.
/// </summary>
public enum WeaponDifficulty { All, Easy, Hard }
