// The developer tools that ship in the code: the Android lion's cheat and restart buttons (Menu key), the lion drive, the ID
// button, the trailer's turntable, the EZGUI debug log, and the editor helpers that act only when the inspector asks (OnDrawGizmos).
using UnityEngine;

public static partial class MainScene
{
	static partial void BuildDevTools()
	{
		Transform dev = Go("DevTools", Managers.transform).transform;
		AndroidLionController lion = Add<AndroidLionController>("AndroidLionController", dev);
		lion.mLion = Add<AndroidLion>("AndroidLion", dev).gameObject;
		lion.mLion.AddComponent<RestartLevel>();
		lion.mLion.active = false;
		Add<LionDrive>("LionDrive", dev);
		Add<UniqueIDTester>("UniqueIDTester", dev);
		HaliTrailerDisplay trailer = Add<HaliTrailerDisplay>("TrailerDisplay", dev); // the trailer's turntable, switched on by a developer
		trailer.mHali = Add<SkinnedMeshRenderer>("TrailerHali", trailer.transform).transform;
		trailer.mArmors = new Equipment[0];
		trailer.mWeapons = new Weapon[0];
		trailer.gameObject.active = false;

		EZGUIDebugLog log = Add<EZGUIDebugLog>("DebugLog", GUI.transform);
		log.mPanel = Panel("DebugPanel", log.transform);
		log.mDebugList = Add<UIScrollList>("DebugList", log.mPanel.transform);
		log.mDebugTemplate = Add<UIListItemContainer>("DebugItem");
		Engine.MakeAsset(log.mDebugTemplate.gameObject);
		Control<UIButton>("DebugShow", log.transform, log, "ShowDebug");
		Control<UIButton>("DebugHide", log.mPanel.transform, log, "HideDebug");
		Control<UIButton>("DebugClear", log.mPanel.transform, log, "ClearDebug");
		log.mPanel.gameObject.SetActiveRecursively(false);

		Transform tools = Go("EditorTools", dev).transform;
		Add<LethalFixer>("LethalFixer", tools).mGobs = new GameObject[0];
		Add<MeshReplacer>("MeshReplacer", tools).mSettings = new MeshReplaceSetting[0];
		Add<TextureEditorLoader>("TextureEditorLoader", tools);
		HeatMapSettings heat = Add<HeatMapSettings>("HeatMapSettings", tools);
		heat.mAuthString = "megatroid";
		heat.mEmitterPrefab = Add<ParticleEmitter>("HeatMapEmitter");
		Engine.MakeAsset(heat.mEmitterPrefab.gameObject);
	}
}
