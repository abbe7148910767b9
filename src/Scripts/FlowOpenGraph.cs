/// <summary>
/// Two open-graph choices; DefeatBoss is zero, the default value.
/// </summary>
public enum FlowOpenGraph { DefeatBoss, CompleteChapter }
