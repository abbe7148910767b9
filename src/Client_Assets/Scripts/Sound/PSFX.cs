// Ordinals match PlayerSFX's mCapTimers slots.
public enum PSFX { Jump, AirJump, Landing, WallLanding, Die, Respawn, Boost, Jetpack }
