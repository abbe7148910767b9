/// <summary>
/// Eleven values, numbered 0 to 10 in the order declared.
/// </summary>
public enum PlayerFXType { Jump, AirJump, Landing, WallLanding, WallJump, WallSlide, Dash, JetPack, IncreaseJump, ShieldBlock, TakeDamage }
