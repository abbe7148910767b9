/*
 * On its first frame, calls Player.Lock(false), shows the player graphics, then removes itself.
 */
using UnityEngine;

public class StartBossCorridor : MonoBehaviour
{
    void Update()
    {
        Player.Lock(false);
        PlayerGFX.Show();
        Destroy(this);
    }
}
