// Remote tuning: ExternalVars fetches Playtomic's GameVars into GV_ prefs and hands them to the manipulators.
using UnityEngine;

public static partial class MainScene
{
	static partial void BuildTuning()
	{
		ExternalVars vars = Add<ExternalVars>("ExternalVars", Managers.transform);
		ProgressionManipulator progression = vars.gameObject.AddComponent<ProgressionManipulator>();
		progression.mProgression = Managers.GetComponentInChildren<Progression>();
		vars.mManipulators = new ExternalManipulator[] { progression };
	}
}
