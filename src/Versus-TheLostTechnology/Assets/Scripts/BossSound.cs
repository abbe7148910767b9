/*
 * Plays a sound or starts music when activated. mType chooses the sound manager's general,
 * player-weapon or enemy-weapon list, or a named music track.
 */
using UnityEngine;

public class BossSound : BossResource
{
	public enum bossSoundType
	{
		SoundList,
		PlayerWeaponSound,
		EnemyWeaponsound,
		Music
	}

	public BossSound.bossSoundType mType;

	public int mSoundIndex = -1;

	public string mMusicName;

	public float mMusicVolume = -1f;

	public override void Activate()
	{
		switch (this.mType)
		{
		case BossSound.bossSoundType.SoundList:
			SoundManager.Play(this.mSoundIndex);
			break;
		case BossSound.bossSoundType.PlayerWeaponSound:
			SoundManager.PlayPW(this.mSoundIndex);
			break;
		case BossSound.bossSoundType.EnemyWeaponsound:
			SoundManager.PlayEW(this.mSoundIndex);
			break;
		case BossSound.bossSoundType.Music:
			// Music is skipped entirely while music is muted.
			if (!GUIAccess.MuteMusic)
			{
				if (this.mMusicName == null)
				{
					UnityEngine.Debug.Log("Trying to play Boss Music but the name is missing");
				}
				else
				{
					MusicManager.ResetMusicVolume();
					MusicManager.LoadMusic(this.mMusicName);
					MusicManager.PlayMusic();
					// The default of -1 keeps the volume set by ResetMusicVolume; only positive
					// values override it.
					if (this.mMusicVolume > 0f)
					{
						MusicManager.SetMusicVolume(this.mMusicVolume);
					}
				}
			}
			break;
		}
	}

	public override void Deactivate()
	{
		// Only music is stopped here; one-shot sounds are left alone.
		if (this.mType == BossSound.bossSoundType.Music)
		{
			MusicManager.StopMusicAndUnload();
		}
	}
}
