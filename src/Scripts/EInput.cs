/*
 * Turns keyboard, joystick and EZ-call requests into four static key states: left, right, jump and
 * shoot. Requests are buffered in mInputs, and each Update converts them into Down or Up and
 * clears the buffer. A state therefore stays Down on every frame that it is requested, not only on
 * the first. Awake must run before any accessor or EZ call.
 */
using UnityEngine;

public class EInput : MonoBehaviour {
	//index 0: left, 1:right, 2:jump, 3:shoot
	static KeyState[] mStates;
	public static KeyState Left {get{return mStates[0];}}
	public static KeyState Right {get{return mStates[1];}}
	public static KeyState Jump {get{return mStates[2];}}
	public static KeyState Shoot {get{return mStates[3];}}
	
	bool[] mInputs;
	/// <summary>
	/// The EZ methods write through this last-awakened instance.
	/// </summary>
	static EInput Local;
	
	void Awake() {
		Local = this;
		mStates = new KeyState[4];
		for(int i = 0; i < mStates.Length; i++) {
			mStates[i] = KeyState.Up;
		}
		mInputs = new bool[4];
		for(int i = 0; i < mInputs.Length; i++) {
			mInputs[i] = false;
		}
	}
	
	/// <summary>
	/// Keyboard polling runs first so that its requests and any EZ requests made since the last
	/// frame are resolved together.
	/// </summary>
	void Update() {
		ComputerControls();
		for(int i = 0; i < mInputs.Length; i++) {
			if(mInputs[i]) {
				Press(i);
				// The request is cleared so that it must be renewed every frame to keep the key
				// Down.
				mInputs[i] = false;
			} else {
				Release(i);
			}
		}
	}
	
	void Press(int index) {
		mStates[index] = KeyState.Down;
	}
	
	void Release(int index) {
		mStates[index] = KeyState.Up;
	}
	
	void ComputerControls() {
		//index 0: left, 1:right, 2:jump, 3:shoot
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
			mInputs[0] = true;
		}
		if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
			mInputs[1] = true;
		}
		if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.K) || Input.GetKey(KeyCode.X) || Input.GetKey(KeyCode.JoystickButton0)) {
			mInputs[2] = true;
		}
		if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.J) || Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.JoystickButton1) || Input.GetKey(KeyCode.JoystickButton3) || Input.GetKey(KeyCode.RightShift)) {
			mInputs[3] = true;
		}
	}
	
	/// <summary>
	/// These calls buffer a press that is applied on the next Update of this component.
	/// </summary>
	public static void EZLeft() {
		Local.mInputs[0] = true;
	}
	public static void EZRight() {
		Local.mInputs[1] = true;
	}
	public static void EZJump() {
		Local.mInputs[2] = true;
	}
	public static void EZShoot() {
		Local.mInputs[3] = true;
	}
}
