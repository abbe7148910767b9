// Ordinals index EnemyManager.mTurretPrefabs: the way the turret faces.
public enum TurretDirection { Up, Down, Left, Right }
