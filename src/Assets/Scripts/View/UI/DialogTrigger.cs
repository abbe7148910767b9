/*
 * Dialogue event trigger
 * 
 * no coroutines here because we also want to use this for a collision
 * after a timer, etc, etc
 * 
 * attach this as a component to a gameobject where you want the dialog "event" to occur
 * 
 * that's all you need to do, it will Just Work
 */

using UnityEngine;

public class DialogTrigger : MonoBehaviour
{
    //which dialog to do for this trigger
	public EZGUIPopups.DialogItem[] Lines;

    //commence a freeze of the simulation
    public bool PauseGame;

    //should this cover the onstart event or be triggerable
    public bool AutoTrigger;

    //internal representation of the dialog
	EZGUIPopups.DialogSet ds;

    //whether or not we have been activated
	bool triggered;

    int PlayerLayer;

	// Use this for initialization
	void Start ()
    {
        // NameToLayer gives -1 if no "Player" layer exists, so no collider ever matches.
        PlayerLayer = LayerMask.NameToLayer("Player");

        triggered = false;
        ds.items = Lines;
        
        if (PauseGame)
            ds.callWhenFinish = new EZGUIPopups.DialogFunction(UnPauseGame);
        else
            ds.callWhenFinish = new EZGUIPopups.DialogFunction(DontDoAnything);

        // This fires only after ds is filled above.
        if (AutoTrigger)
            Trigger();
    }

    public void UnPauseGame()
    {
        GUIAccess.SetPause(false);
    }

    public void DontDoAnything()
    {
        ;
    }

    public void Trigger()
    {
        // triggered is set only when the dialog set actually starts, so a refused start retries on
        // the next call. After that, calls are ignored until ResetTrigger.
        if (!triggered && EZGUIPopups.StartDialogSetST(ds))
        {
            if (PauseGame)
                GUIAccess.SetPause(true);

            triggered = true;
        }
    }

    public void ResetTrigger()
    {
        triggered = false;
    }

    //simple fire event on entry
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == PlayerLayer)
        {
            Trigger();
        }
    }
}
