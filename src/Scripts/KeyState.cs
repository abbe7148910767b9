/// <summary>
/// Two key states; Up is zero, the default value.
/// </summary>
public enum KeyState { Up, Down }
