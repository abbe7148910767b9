/*
 * Calls Activate on the assigned Boss19 when a Player-tagged collider enters this trigger, then
 * disables this component.
 */
using UnityEngine;

public class Boss19Activater : MonoBehaviour
{
    #region READ/WRITE
    public Boss19 mBoss;
    #endregion

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            mBoss.Activate();
            this.enabled = false;
        }
    }
}
