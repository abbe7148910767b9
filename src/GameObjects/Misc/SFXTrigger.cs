/*
 * Plays one sound the first time a collider tagged Player enters its trigger.
 */
using UnityEngine;

public class SFXTrigger : MonoBehaviour
{
    public int mSoundIndex;

    bool mTriggered = false;

    void OnTriggerEnter(Collider other)
    {
        // After the first play, later entries are ignored.
        if (mTriggered)
        {
            return;
        }

        if (other.CompareTag("Player"))
        {
            SoundManager.Play(mSoundIndex);
            mTriggered = true;
        }
    }
}
