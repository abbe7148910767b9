/*
 * Shows a blocking processing message by bringing in two panels together, then ends it when a
 * timer counted down in Update runs out or when StopProcessing is called; both ways run the stored
 * callback and dismiss both panels. Static methods act on the instance stored by Awake, and a new
 * request is ignored while one is active.
 */
using UnityEngine;

public class ProcessingPopup : MonoBehaviour {
	
	public UIPanel ProcessPanel;
	public UIPanel CockblockPanel;
	public SpriteText Message;
	private bool processing = false;
	private bool indefinite = false;
	private float timeLeft = 0f;
	private EZGUIPopups.PopupFunction endfunc = null;
	
	private static ProcessingPopup Local;
	
	void Awake(){
		
		Local = this;
	}
	
	public static void Process(string message, float time, EZGUIPopups.PopupFunction func){ 
		if(!Local.processing){
			Local.Message.Text = message;
			Local.timeLeft = time;
			Local.endfunc = func;
		
			Local.ProcessPanel.BringIn();
			Local.CockblockPanel.BringIn();
			Local.processing = true;
			Local.indefinite = false;
		}
	}
	
	public static void ProcessIndefinitely(string message, EZGUIPopups.PopupFunction func){ 
		if(!Local.processing){
			Local.Message.Text = message;
			Local.timeLeft = 0f;
			Local.endfunc = func;
		
			Local.ProcessPanel.BringIn();
			Local.CockblockPanel.BringIn();
			Local.processing = true;
			Local.indefinite = true;
		}
	}
	
	public static void StopProcessing()
	{ 
		if(Local.endfunc != null)
		{
			Local.endfunc();
        }
		
		Local.ProcessPanel.Dismiss();
		Local.CockblockPanel.Dismiss();
		Local.processing = false;
	}
	
	void Update(){
		
		// Only timed requests count down; with time 2 the popup ends after about 2 seconds, and
		// with 0 or less it ends on the next frame.
		if(processing && !indefinite){
			
			timeLeft -= Time.deltaTime;
			
			if(timeLeft <= 0f){
				
				if(endfunc != null)
				{
					endfunc();
                }
				
				ProcessPanel.Dismiss();
				CockblockPanel.Dismiss();
				processing = false;
			}
		}
	}
}
