/// <summary>
/// Eight values, numbered 0 to 7 in the order declared.
/// </summary>
public enum ProjectileType { Forward, Spinner, Beam, Limp, Homing, Melee, Returning, Continous }
