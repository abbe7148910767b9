/// <summary>
/// Four values: UP, DOWN, SAME and DISABLED, with ordinals 0 to 3.
/// </summary>
public enum StatArrowType { UP, DOWN, SAME, DISABLED }
