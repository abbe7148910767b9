/// <summary>
/// Three values: Single is 0, Spread 1, Burst 2.
/// </summary>
public enum ProjectileDispersal { Single, Spread, Burst }
