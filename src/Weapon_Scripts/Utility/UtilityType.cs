/// <summary>
/// Six utility kinds; Dash is zero, the default value.
/// </summary>
public enum UtilityType { Dash, Drone, HealthUpgrade, Jetpack, Shield, TroidMagnet }
