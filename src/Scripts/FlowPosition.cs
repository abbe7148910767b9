/// <summary>
/// Five flow points; StartGame is zero, the default value.
/// </summary>
public enum FlowPosition { StartGame, EnterStore, LevelUp, BossReady, EndScreen }
