/*
 * Copies this component's enabled state onto a list of other objects, so enabling or disabling it
 * turns each listed object on or off, either alone or with all its children.
 */
using UnityEngine;

[System.Serializable]
public class OtherActive
{
    public GameObject other = null;
    public bool recursively = false;
}

public class ActiveWithMe : MonoBehaviour
{
    public OtherActive[] others = null;

    void OnEnable()
    {
        // others must not be null; entries with no object are skipped.
        for (int i = 0; i < others.Length; ++i)
        {
            if (others[i].other != null)
            {
                // recursively also sets every child; otherwise only the object's own flag changes.
                if (others[i].recursively)
                {
                    others[i].other.SetActiveRecursively(true);
                }
                else
                {
                    others[i].other.active = true;
                }
            }
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < others.Length; ++i)
        {
            if (others[i].other != null)
            {
                if (others[i].recursively)
                {
                    others[i].other.SetActiveRecursively(false);
                }
                else
                {
                    others[i].other.active = false;
                }
            }
        }
    }
}
