/*
 * After waitTime seconds, removes the EZScreenPlacement component from this object once. If the
 * component is absent, the check repeats every frame.
 */
using UnityEngine;

public class MoveControlsUp_iPad : MonoBehaviour {
    public float y_change;
    public float size_mult;
    public float waitTime;
    private float waitTimer;
    private bool removed;

	void Start () {
	}
	
	void Update () {
        if (!removed)
        {
            waitTimer += Time.deltaTime;
            if (waitTimer >= waitTime)
            {

                EZScreenPlacement placement = this.GetComponent<EZScreenPlacement>();
                
                if( placement != null)
                {
                    Destroy(placement);
                    removed = true;
                }
            }
        }
	}
}
