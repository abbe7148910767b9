/*
 * Shows an OK popup once when the player enters the trigger or Trigger is called, optionally
 * pausing the game until OK is pressed.
 */
using UnityEngine;

public class OKPopupTrigger : MonoBehaviour {

    public string Title;
    public string message;
    public string OK = "OK";
    public bool PauseGame;
    private bool triggered;
    private int PlayerLayer;


	void Start () 
	{
        PlayerLayer = LayerMask.NameToLayer("Player");
		triggered = false;
	}
    public void UnPauseGame()
    {
        GUIAccess.SetPause(false);
    }
    public void DontDoAnything()
    {
    }

    public void Trigger()
    {
        if (!triggered)
        {
            if (PauseGame)
            {
                // triggered is set only when the popup call reports success, so a refused popup is
                // tried again on the next Trigger.
                if (EZGUIPopups.DisplayOKPopupST(Title, message, OK, UnPauseGame))
                {
                    GUIAccess.SetPause(true);
                    triggered = true;
                }
            }
            else
            {
                // DontDoAnything is passed as the callback because nothing needs undoing when the
                // game was not paused.
                if (EZGUIPopups.DisplayOKPopupST(Title, message, OK, DontDoAnything))
                {
                    
                    triggered = true;
                }
            }
        }
    }

    public void ResetTrigger()
    {
        triggered = false;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == PlayerLayer)
        {
            Trigger();
        }
    }

}
