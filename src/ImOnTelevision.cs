using UnityEngine;



public class ImOnTelevision : MonoBehaviour 
{
    public Camera GUICam;
    public Camera OrthoGUI;
    public GameObject[] makeSpritesResize;
    public GameObject[] makeGameObjectsResize;
    private float change_y_ratio;

    private void Start()
    {
        float GUIPixelWidthRatio = GUICam.pixelWidth / (float)OrthoGUI.pixelWidth;
        float GUIPixelHeightRatio = GUICam.pixelHeight / (float)OrthoGUI.pixelHeight;

        // this is the adjustment factor for an orthographic camera that displays a virtual resolution on the user's device
        // Since we want a skewed orthographic screen, we can just adjust the y scale for the conversion
        // and the output values (SIZE) will be skewed as well    
        change_y_ratio = GUIPixelWidthRatio / GUIPixelHeightRatio;
  
        for (int x = 0; x < makeSpritesResize.Length; x++)
        {
            UIButton[] things = makeSpritesResize[x].GetComponentsInChildren<UIButton>();
            
            for (int y = 0; y < things.Length; y++)
            {
                Vector3 newVec = things[y].transform.localScale;
                newVec.y *= change_y_ratio;
                things[y].transform.localScale = newVec;
            }
        }

        for (int x = 0; x < makeGameObjectsResize.Length; x++)
        {
            if (makeGameObjectsResize[x] == null) continue;
            Vector3 newVec = makeGameObjectsResize[x].transform.localScale;
            newVec.y *= change_y_ratio;
            makeGameObjectsResize[x].transform.localScale = newVec;
        }
    }
}
