// Stand-in for Unity's UnityEngine enums (Unity is not rebuilt here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only a subset of Unity's key codes, with Unity's numbers; unlisted keys have no named member
	/// here.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Space = 32, Escape = 27,
		A = 97, D = 100, H = 104, J = 106, K = 107, P = 112, W = 119, X = 120, Z = 122,
		UpArrow = 273, RightArrow = 275, LeftArrow = 276, ScrollLock = 302, RightShift = 303, LeftControl = 306, Menu = 319,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton3 = 333
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
}
