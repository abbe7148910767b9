/// <summary>
/// Four values, numbered 0 to 3 in the order declared.
/// </summary>
public enum SoundType { Sounds, PlayerWeapons, EnemyWeapons, ProjectileHits }
