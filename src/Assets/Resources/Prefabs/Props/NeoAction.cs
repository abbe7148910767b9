/*
 * Base for state-machine actions: a state calls BeginAction on entry, UpdateAction while active
 * and EndAction on exit, and the base only plays a SoundManager sound chosen by mSoundType.
 */
using UnityEngine;

public class NeoAction : MonoBehaviour
{
	public SoundType mSoundType = SoundType.Sounds;
	public string mName = string.Empty;
	public int mSoundIndex = -1;
	
	public virtual void BeginAction ()
	{
		// An index of -1 means no sound; any other index is passed on.
		if (mSoundIndex != -1)
		{
			switch (mSoundType)
			{
				case SoundType.Sounds: SoundManager.Play(mSoundIndex); break;
				case SoundType.PlayerWeapons: SoundManager.PlayPW(mSoundIndex); break;
				case SoundType.EnemyWeapons: SoundManager.PlayEW(mSoundIndex); break;
				case SoundType.ProjectileHits: SoundManager.PlayHit(mSoundIndex); break;
			}
		}
	}
	
	public virtual void EndAction ()
	{
		
	}
	
	public virtual bool UpdateAction ()
	{
		return false;
	}
	
	public virtual void AddAction ()
	{
		
	}
}
