/*
 * Lets the player drag and resize the four on-screen game buttons (goLeft, goRight, jump, shoot)
 * and stores their layout in a ControlsConfig that is loaded and saved. Positions are kept as
 * fractions of the box between SMALL_BOTTOM_LEFT and SMALL_TOP_RIGHT. MakeControlsBeLikeConfig
 * turns those fractions into world positions with Lerp, and MakeConfigBeLikeControls turns button
 * positions back into fractions with InverseLerp and saves them. While editing is on, Update
 * raycasts touches or the mouse from menuCam against ButtonColliders, moves the hit collider by
 * the drag, pushes overlapping colliders apart, and copies each Button position to its Visible
 * transform. Static ST wrappers reach the instance that Awake stores in Local and do nothing while
 * it is null.
 */
using UnityEngine;

// hook this up to a gameobject with a camera
public class ControlsConfigController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the latest instance, and the static ST methods use it.
    /// </summary>
    static ControlsConfigController Local;

    void Awake()
    {
        Local = this;
    }

    public ControlsConfig phoneConfig;
    public ControlsConfig tabletConfig;
    /// <summary>
    /// Working layout, built in Start; phoneConfig and tabletConfig are only copied from, as
    /// default layouts.
    /// </summary>
    ControlsConfig currentConfig;

    //the smaller box is bottom left and top right, for small user ui controls
    //use the transforms instead of hard coded positions to auto-position for all res
    public Transform LARGE_BOTTOM_LEFT;
    public Transform LARGE_TOP_RIGHT;
    /// <summary>
    /// All placement math uses only the SMALL pair as the 0..1 box, e.g. a stored x of 0.5 puts a
    /// button halfway between SMALL_BOTTOM_LEFT.x and SMALL_TOP_RIGHT.x.
    /// </summary>
    public Transform SMALL_BOTTOM_LEFT;
    public Transform SMALL_TOP_RIGHT;

    public IngameButtonSlave goLeft;
    public IngameButtonSlave goRight;
    public IngameButtonSlave jump;
    public IngameButtonSlave shoot;

    /// <summary>
    /// Becomes the button localScale when the config is not large, and also shrinks the collider
    /// separation range in UntogetherColliders.
    /// </summary>
    public float smallScale;

    /// <summary>
    /// Gates all of Update and decides whether OnEnable shows MenuParent.
    /// </summary>
    bool editingControls;

    public UIPanel[] editBlockers;
    public GameObject MenuParent;

    public UIRadioBtn PhoneButton;
    public UIRadioBtn TabletButton;

    //colliders for moving buttons around
    //tag colliders as "Controls" to get them drawn
    public Collider[] ButtonColliders;
    public LayerMask moveMask;
    public Camera menuCam;
    /// <summary>
    /// Half the minimum centre distance that UntogetherColliders keeps between any two colliders,
    /// at large size.
    /// </summary>
    public float colliderRadius; //mind threshold

    /// <summary>
    /// Mouse position from the previous editing frame; Update uses it both as the ray origin and as
    /// the base for the drag delta.
    /// </summary>
    Vector3 prevMouse = Vector3.zero;

    void Start()
    {
        currentConfig = new ControlsConfig();

        if (!currentConfig.Load())
        {
            //we need to look at the phone controls pref to determine what type of config we have
            //this is for migration from old-style controls
            //if it is 2 or less, use the small controls, otherwise use the large ones
            //this will be fixed up in game if you're not actually playing on an ipad
            currentConfig.large = PlayerPrefs.GetInt("PhoneControls", 7) > 2;

            // A stored PhoneControls above 2, or none (default 7), gives the large layout copied
            // from phoneConfig; a stored 1 gives the small layout copied from tabletConfig.
            if (currentConfig.large)
                currentConfig.Copy(phoneConfig);
            else
                currentConfig.Copy(tabletConfig);

            MakeControlsBeLikeConfig();
            currentConfig.Save();
        }

        // Runs on both paths, so the buttons match either the loaded config or the freshly saved
        // default.
        MakeControlsBeLikeConfig();
    }

    /// <summary>
    /// Lets other code re-apply the config without holding a reference; does nothing before Awake
    /// has run.
    /// </summary>
    public static void MakeControlsBeLikeConfigST()
    {
        if(Local == null)
            return;

        Local.MakeControlsBeLikeConfig();
    }

    //position the buttons based on what the config says
    public void MakeControlsBeLikeConfig()
    {
        //place the buttons based on what the config says
        //then scale and set the buttons
        Vector3 pos = new Vector3(
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, currentConfig.goLeftPos.x),
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, currentConfig.goLeftPos.y),
            SMALL_BOTTOM_LEFT.position.z);

        // Both the Visible transform and the Button are moved, and z comes from SMALL_BOTTOM_LEFT.
        goLeft.Visible.position = pos;
        goLeft.Button.transform.position = pos;

        pos = new Vector3(
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, currentConfig.goRightPos.x),
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, currentConfig.goRightPos.y),
            SMALL_BOTTOM_LEFT.position.z);

        goRight.Visible.position = pos;
        goRight.Button.transform.position = pos;

        pos = new Vector3(
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, currentConfig.jumpPos.x),
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, currentConfig.jumpPos.y),
            SMALL_BOTTOM_LEFT.position.z);

        jump.Visible.position = pos;
        jump.Button.transform.position = pos;

        pos = new Vector3(
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, currentConfig.shootPos.x),
            Mathf.Lerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, currentConfig.shootPos.y),
            SMALL_BOTTOM_LEFT.position.z);

        shoot.Visible.position = pos;
        shoot.Button.transform.position = pos;

        // Sizing runs after placement and ends with UntogetherColliders, which can push buttons
        // away from the exact config positions.
        SizeButtons(currentConfig.large);

        SetButtons();
    }

    public static void MakeConfigBeLikeControlsST()
    {
        if (Local == null)
            return;

        Local.MakeConfigBeLikeControls();
    }

    //position the config based on where the buttons are
    public void MakeConfigBeLikeControls()
    {
        // InverseLerp clamps to 0..1, so a button dragged outside the box is stored at its edge;
        // e.g. with x from -4 to 4, a button at x 2 stores 0.75. Positions are read from Visible,
        // and z is stored as 0.
        Vector3 pos = new Vector3(
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, goLeft.Visible.position.x),
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, goLeft.Visible.position.y),
            0f);

        currentConfig.goLeftPos = pos;

        pos = new Vector3(
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, goRight.Visible.position.x),
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, goRight.Visible.position.y),
            0f);

        currentConfig.goRightPos = pos;

        pos = new Vector3(
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, jump.Visible.position.x),
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, jump.Visible.position.y),
            0f);

        currentConfig.jumpPos = pos;

        pos = new Vector3(
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.x, SMALL_TOP_RIGHT.position.x, shoot.Visible.position.x),
            Mathf.InverseLerp(SMALL_BOTTOM_LEFT.position.y, SMALL_TOP_RIGHT.position.y, shoot.Visible.position.y),
            0f);

        currentConfig.shootPos = pos;

        // Saves on every call, including each StopEditing.
        currentConfig.Save();
    }

    void SetButtons()
    {
        IngameButtonSlave[] slaves = { goLeft, goRight, jump, shoot };
        // Hands the four buttons to IngameButtonsController, in left, right, jump, shoot order.
        IngameButtonsController.SetButtons(slaves);
        IngameButtonsController.BringInIngameButtons(false);
    }

    void SizeButtons(bool large)
    {
        float scale = large ? 1f : smallScale;
        Vector3 newScale = new Vector3(scale, scale, scale);
        goLeft.Button.transform.localScale = newScale;
        goRight.Button.transform.localScale = newScale;
        jump.Button.transform.localScale = newScale;
        shoot.Button.transform.localScale = newScale;
        // Separation depends on the size, so it is redone whenever the scale changes.
        UntogetherColliders();
    }

    /// <summary>
    /// Changes only the size flag and the scale. The flag is written out by the Save in
    /// MakeConfigBeLikeControls.
    /// </summary>
    public void Large()
    {
        currentConfig.large = true;
        SizeButtons(true);
    }

    public void Small()
    {
        currentConfig.large = false;
        SizeButtons(false);
    }

    /// <summary>
    /// Picks the default layout by the current size flag, then re-applies it. Nothing is saved
    /// until MakeConfigBeLikeControls runs.
    /// </summary>
    public void Reset()
    {
        if (currentConfig.large)
            currentConfig.Copy(phoneConfig);
        else
            currentConfig.Copy(tabletConfig);

        MakeControlsBeLikeConfig();
    }

    void OnEnable()
    {
        // Keeps the edit menu's active state in step with editingControls when the object is
        // re-enabled.
        MenuParent.SetActiveRecursively(editingControls);
    }

    //ui bits and pieces
    public void StartEditing()
    {
        editingControls = true;
        MenuParent.SetActiveRecursively(true);

        // Shows the current size on the radio buttons.
        if (currentConfig.large)
            PhoneButton.Value = true;
        else
            TabletButton.Value = true;

        foreach (UIPanel blocker in editBlockers)
            blocker.BringIn();

        PauseController.DismissFieldPanelAndBlock();
    }

    public void StopEditing()
    {
        // Reads the dragged positions back into the config and saves them before edit mode is
        // turned off.
        MakeConfigBeLikeControls();

        editingControls = false;
        MenuParent.SetActiveRecursively(false);

        foreach (UIPanel blocker in editBlockers)
            blocker.Dismiss();

        PauseController.BringInFieldPanelAndBlock();
    }

    //run the update for the editor
    void Update()
    {
        // mod is world units per screen pixel for the orthographic camera, since aspect /
        // pixelWidth is 1 / pixelHeight and the view is 2 * orthographicSize tall; e.g. size 5 at
        // 1000 px high gives 0.01.
        if (editingControls)
        {
            //ortho stuff
            float mod = ((menuCam.aspect / menuCam.pixelWidth) * menuCam.orthographicSize * 2f);

            //raycasting for touching the colliders
            RaycastHit hit = new RaycastHit();

            Touch[] touches = Input.touches;
            for (int i = 0; i < touches.Length; i++)
            {
                Ray MyRay = menuCam.ScreenPointToRay(touches[i].position);
                // The ray reaches 1000 units on moveMask layers only, and each touch moves only
                // the collider it hits.
                if (Physics.Raycast(MyRay, out hit, 1000f, moveMask.value))
                {
                    for (int j = 0; j < ButtonColliders.Length; j++)
                    {
                        if (hit.collider == ButtonColliders[j])
                        {
                            Vector3 temp = ButtonColliders[j].transform.position;
                            // Touch deltas get an extra factor of 2 on top of mod; mouse deltas
                            // below do not.
                            temp.x += (touches[i].deltaPosition * mod * 2f).x;
                            temp.y += (touches[i].deltaPosition * mod * 2f).y;
                            ButtonColliders[j].transform.position = temp;
                            // Separation runs after each move, so a dragged button shoves its
                            // neighbours rather than overlapping them.
                            UntogetherColliders();
                        }
                    }
                }
            }

            //mouse pilots used for testing on the pc - will only work
            //if there are no touches on the ui
            if (Input.GetMouseButton(0) && touches.Length <= 0)
            {
                // The ray starts from last frame's mouse position, so the button grabbed is the
                // one that was under the cursor before this frame's movement.
                Ray mouseRay = menuCam.ScreenPointToRay(prevMouse);
                if (Physics.Raycast(mouseRay, out hit, 1000f, moveMask.value))
                {
                    for (int j = 0; j < ButtonColliders.Length; j++)
                    {
                        if (hit.collider == ButtonColliders[j])
                        {
                            Vector3 temp = ButtonColliders[j].transform.position;
                            temp.x += ((Input.mousePosition - prevMouse) * mod).x;
                            temp.y += ((Input.mousePosition - prevMouse) * mod).y;
                            ButtonColliders[j].transform.position = temp;
                            UntogetherColliders();
                        }
                    }
                }
            }

            // Colliders are what get dragged, so each editing frame the Button positions are
            // copied into the Visible transforms.
            goLeft.Visible.position = goLeft.Button.transform.position;
            goRight.Visible.position = goRight.Button.transform.position;
            jump.Visible.position = jump.Button.transform.position;
            shoot.Visible.position = shoot.Button.transform.position;

            prevMouse = Input.mousePosition;
        }
    }

    //move buttons away from each other until they arent touching
    void UntogetherColliders()
    {
        // At small size the range shrinks with the buttons, e.g. colliderRadius 1 and smallScale
        // 0.5 give 0.5.
        float range = currentConfig.large ? colliderRadius : colliderRadius * smallScale;

        // Each pair is checked in both orders. On overlap, j moves forward and i moves back by the
        // full overlap, so range 1 and distance 1.5 give over 0.5 and a new distance of 2.5.
        // Colliders at the same point do not move, because normalized of a zero vector is zero.
        for (int i = 0; i < ButtonColliders.Length; i++)
        {
            for (int j = 0; j < ButtonColliders.Length; j++)
            {
                if (i != j)
                {
                    //get distance between them
                    Vector3 offset = ButtonColliders[j].transform.position - ButtonColliders[i].transform.position;
                    float mag = offset.magnitude;

                    //manipulate
                    if (mag < (range * 2f))
                    {
                        float over = (range * 2f) - mag;
                        Vector3 v3;

                        v3 = ButtonColliders[j].transform.position;
                        v3 += offset.normalized * over;
                        ButtonColliders[j].transform.position = v3;

                        v3 = ButtonColliders[i].transform.position;
                        v3 -= offset.normalized * over;
                        ButtonColliders[i].transform.position = v3;
                    }
                }
            }
        }
    }
}
