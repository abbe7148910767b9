/*
 * Calls Activate on the assigned BossCamera the first time a Player-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class BossCamTrigger : MonoBehaviour
{
    #region READ/WRITE
    public BossCamera mBossCam;
    #endregion

    #region READ ONLY
    private bool mDone;
    #endregion

    void OnTriggerEnter(Collider other)
    {
        // mDone is set before activating, so later trigger entries skip the call.
        if (!mDone && other.CompareTag("Player"))
        {
            mDone = true;
            mBossCam.Activate();
            this.enabled = false;
        }
    }
}
