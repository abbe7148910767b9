/*
 * Each time the app resumes from pause while StateManager.CurrentState is -1, it asks the Android
 * review plugin to consider a rating prompt, using the launch and hour settings.
 */
using UnityEngine;

public class RatingRequester : MonoBehaviour
{
    public int mLaunchesUntilPrompt = 4;
    public int mHoursBetweenPrompts = 24;
    public string mTitle = "Rate MEGATROID!";
    public string mMessage = "^--- That.";

    public string mItunesURL = "HerpDerp";
    public string mAndroidPackageName = "HerpDerp";

    void OnApplicationPause(bool pause)
    {
        Debug.Log("MY NAME IS " + name);
        if (!pause && StateManager.CurrentState == -1)
        {
            // mHoursBetweenPrompts is passed in two argument positions.
            EtceteraAndroid.askForReview(mLaunchesUntilPrompt, mHoursBetweenPrompts, mHoursBetweenPrompts, mTitle,
               mMessage,
               mAndroidPackageName, false);
        }
    }
}
