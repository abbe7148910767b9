/*
 * Runs a one-shot pickup. When a collider tagged Player enters the trigger, it can mark a boss
 * reward as defeated, switch one set of objects off and another on, and play a sound. It then sets
 * mActivated, and Update counts up to mDelayToDialog seconds before firing its own copy of the
 * dialog trigger. Clearing mActivated at that point ends the countdown.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class PickUp : MonoBehaviour
{
    public GameObject[] mToDeactivate;
    public GameObject[] mToActivate;
    public GameObject[] mToInstantiate;

    public int mRewardID = -1;
    public float mDelayToDialog = 1;
    public int PickupSoundIndex = -1;
    public BossDialogTrigger mDialog;

    private bool mActivated;
    private float mDialogTimer;

    void Awake()
    {
        // Replaces the assigned reference with a new instance, so Trigger later runs on this
        // pickup's own copy and not on the referenced object.
        mDialog = Instantiate(mDialog) as BossDialogTrigger;
        // set gfx off
        for (int i = 0; i < mToActivate.Length; i++)
        {
            // The reward graphics stay hidden until the player touches the pickup. This loop does
            // not skip empty slots, so every entry must be assigned.
            mToActivate[i].active = false;
        }
    }

    void Update()
    {
        if (mActivated)
        {
            mDialogTimer += Time.deltaTime;
            // With mDelayToDialog = 1, the dialog fires on the first frame where the summed frame
            // times reach one second.
            if (mDialogTimer >= mDelayToDialog)
            {
                mActivated = false;
                mDialog.Trigger();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Stops the rewards from running again while the dialog delay is still pending.
            if (!mActivated)
            {
                // If the boss has received a reward for defeating it, Set it to defeated
                if (mRewardID >= 0)
                {
                    // A negative mRewardID, such as the default -1, means no boss reward is tied
                    // to this pickup.
                    BossRewards.BossDefeated(mRewardID);
                }

                // deactivate go's
                for (int i = 0; i < mToDeactivate.Length; i++)
                {
                    if (mToDeactivate[i] != null)
                        mToDeactivate[i].active = false;
                }

                // activate gfx go's
                for (int i = 0; i < mToActivate.Length; i++)
                {
                    if (mToActivate[i] != null)
                        mToActivate[i].active = true;
                }

                SoundManager.Play(PickupSoundIndex);
                mActivated = true;
            }
        }
    }
}
