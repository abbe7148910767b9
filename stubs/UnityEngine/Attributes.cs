// Stand-in for Unity's attributes HideInInspector and ExecuteInEditMode (Unity is not rebuilt here).
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed partial class HideInInspector : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed partial class ExecuteInEditMode : System.Attribute { }
}
