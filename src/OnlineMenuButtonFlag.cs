/// <summary>
/// Four values, numbered 0 to 3 in the order declared.
/// </summary>
public enum OnlineMenuButtonFlag { Facebook, Twitter, Homepage, GameCenter }
