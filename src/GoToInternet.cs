/*
 * Opens the configured URL and reports the press to analytics, ignoring further presses for half a
 * second after each accepted one.
 */
using UnityEngine;

public class GoToInternet : MonoBehaviour 
{
    public OnlineMenuButtonFlag me;
    public string URL;
    private float timer;

    public void GoOnline()
    {
        if (timer <= 0.0f)
        {
            FunnelFlagAnalytics.ReportOnlineButtonPress(me);
            timer = 0.5f;
            Application.OpenURL(URL);
        }
    }
	
	private void Update()
    {
	    if(timer > 0)
        {
            timer -= Time.deltaTime;
        }
	}
}
