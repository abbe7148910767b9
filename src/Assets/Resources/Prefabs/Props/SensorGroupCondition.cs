/// <summary>
/// Three values: Or is 0, And is 1, AlwaysTrue is 2.
/// </summary>
public enum SensorGroupCondition { Or, And, AlwaysTrue }
