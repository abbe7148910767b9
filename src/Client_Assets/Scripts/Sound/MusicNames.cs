// Jingles in SoundManager's sound lists, played with SoundManager.Play(int).
public static class MusicNames {
	public const int ReachedLevel = 16;
}
