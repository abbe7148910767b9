/// <summary>
/// Three level lengths; Short is zero, the default value.
/// </summary>
public enum LevelLengths { Short, Medium, Long }
