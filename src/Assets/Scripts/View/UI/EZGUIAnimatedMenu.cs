/*
 * interface helpers to pull all the animating stuff together
 * 
 * how-tos (rotate this, move this, etc) and showing or hiding
 * the menus they belong to
 * 
 */

using UnityEngine;

public class EZGUIAnimatedMenu : MonoBehaviour
{
    //anything that gets set is typically in the inspector
    //these are the pieces of the 'hud' equipped with arrows that need to move (the ui is only active in one direction)
    public GameObject BottomMenu;
    public Vector3 BottomMenuOutRot;
    public Vector3 BottomMenuInRot;
    public EZAnimation.EASING_TYPE BottomMenuEaseType;
    public float BottomMenuEaseTime;

    public GameObject TopMenu;
    public Vector3 TopMenuOutRot;
    public Vector3 TopMenuInRot;
    public EZAnimation.EASING_TYPE TopMenuEaseType;
    public float TopMenuEaseTime;

    //the text display that should move with the top menu
    public GameObject TextField;
    public Vector3 TextFieldOutPos;
    public Vector3 TextFieldInPos;
    public EZAnimation.EASING_TYPE TextFieldEaseType;
    public float TextFieldEaseTime;

    public GameObject HPProgress;
    public GameObject HPPHP;
    public Vector3 HPPHPOutRot;
    public Vector3 HPPHPInRot;
    public EZAnimation.EASING_TYPE HPPHPEaseType;
    public float HPPHPEaseTime;

    public GameObject HPENG;
    public Vector3 HPENGOutRot;
    public Vector3 HPENGInRot;
    public EZAnimation.EASING_TYPE HPENGEaseType;
    public float HPENGEaseTime;

    public Transform ProgressStart;
    public Transform ProgressEnd;
    public GameObject ProgressIndicator;

    public GameObject Popup;
    public UIPanel PopupPanel;

    //special stuff for the space-dock menu
    public GameObject Sidebar;
    public Vector3 SidebarOutPos;
    public Vector3 SidebarInPos;
    public EZAnimation.EASING_TYPE SidebarEaseType;
    public float SidebarEaseTime;

    //only requires that this script reside on a gameobject parent of the entire GUI
    public static EZGUIAnimatedMenu Local;

    void Awake()
    {
        Local = this;
    }

    // Use this for initialization
    void Start()
    {
    
    }
	
	// Update is called once per frame
	void Update()
    {
	
	}

    //move it wherever up is
    public static void MoveBottomMenu(bool up)
    {
        AnimateRotation.Do(Local.BottomMenu, EZAnimation.ANIM_MODE.To, up ? Local.BottomMenuInRot : Local.BottomMenuOutRot, EZAnimation.GetInterpolator(Local.BottomMenuEaseType), Local.BottomMenuEaseTime, 0f, null, null);
    }
    
    //active?
    public static void ShowBottomMenu(bool activate)
    {
        Local.BottomMenu.SetActiveRecursively(activate);
    }

    public static void MoveTopMenu(bool up)
    {
        AnimateRotation.Do(Local.TopMenu, EZAnimation.ANIM_MODE.To, up ? Local.TopMenuInRot : Local.TopMenuOutRot, EZAnimation.GetInterpolator(Local.TopMenuEaseType), Local.TopMenuEaseTime, 0f, null, null);
    }

    public static void ShowTopMenu(bool activate)
    {
        Local.TopMenu.SetActiveRecursively(activate);
    }

    public static void MoveTextField(bool up)
    {
        AnimatePosition.Do(Local.TextField, EZAnimation.ANIM_MODE.To, up ? Local.TextFieldInPos : Local.TextFieldOutPos, EZAnimation.GetInterpolator(Local.TextFieldEaseType), Local.TextFieldEaseTime, 0f, null, null);
    }

    public static void ShowTextField(bool activate)
    {
        Local.TextField.SetActiveRecursively(activate);
    }

    public static void ShowHPProgress(bool activate)
    {
        Local.HPProgress.SetActiveRecursively(activate);
    }
    
    public static void MoveHPPHP(bool up)
    {
        AnimateRotation.Do(Local.HPPHP, EZAnimation.ANIM_MODE.To, up ? Local.HPPHPInRot : Local.HPPHPOutRot, EZAnimation.GetInterpolator(Local.HPPHPEaseType), Local.HPPHPEaseTime, 0f, null, null);
    }

    public static void ShowHPPHP(bool activate)
    {
        Local.HPPHP.SetActiveRecursively(activate);
    }

    public static void MoveHPENG(bool up)
    {
        AnimateRotation.Do(Local.HPENG, EZAnimation.ANIM_MODE.To, up ? Local.HPENGInRot : Local.HPENGOutRot, EZAnimation.GetInterpolator(Local.HPENGEaseType), Local.HPENGEaseTime, 0f, null, null);
    }

    public static void ShowHPENG(bool activate)
    {
        Local.HPENG.SetActiveRecursively(activate);
    }

    public static void MoveSidebar(bool up)
    {
        AnimatePosition.Do(Local.Sidebar, EZAnimation.ANIM_MODE.To, up ? Local.SidebarInPos : Local.SidebarOutPos, EZAnimation.GetInterpolator(Local.SidebarEaseType), Local.SidebarEaseTime, 0f, null, null);
    }

    //active?
    public static void ShowSidebar(bool activate)
    {
        Local.Sidebar.SetActiveRecursively(activate);
    }
}
