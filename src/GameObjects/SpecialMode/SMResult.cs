/// <summary>
/// Five values, numbered 0 to 4; Normal is 0.
/// </summary>
public enum SMResult { Normal, NoCheckpoints, HalfLength, DoubleLength, ExtraLong }
