/*
 * Tints the screen by coloring a button on a panel, through static calls that act on the most
 * recently awakened instance; instant changes move the panel, while timed ones animate the color
 * with the chosen easing.
 */
using UnityEngine;

public class EZGUIFade : MonoBehaviour
{
    public UIPanel FadePanel;
    public UIButton Fader;
    public EZAnimation.EASING_TYPE easeType;
    private FadeSprite ani;
    private static EZGUIFade Local;
    
    private void Awake()
    {
        ani = new FadeSprite();
        // A later Awake replaces this reference, so only the newest instance receives FadeTo and
        // Fading.
        Local = this;
    }
    
    public static void FadeTo(Color color, float time)
    {
        if(Local == null)
            return;
            
        if(time <= 0)
        {
            // An alpha above 0.001 counts as visible and puts the panel at the origin; otherwise
            // the panel is shifted 34 units down.
            if(color.a > 0.001f)
            {
                Local.FadePanel.transform.localPosition = Vector3.zero;
                Local.Fader.SetColor(color);
            }
            else
            {
                Local.FadePanel.transform.localPosition = Vector3.down * 34;
                Local.Fader.SetColor(color);
            }
        }
        else
        {
            Local.FadePanel.BringIn();
            // When fading to near-transparent, RemovePanel is passed as the completion callback,
            // so the panel is dismissed once the animation ends.
            if(color.a <= 0.001f)
            {
                Local.ani = FadeSprite.Do(Local.Fader, EZAnimation.ANIM_MODE.To, color, EZAnimation.GetInterpolator(Local.easeType), time, 0, null, Local.RemovePanel);
            }
            else
            {
                Local.ani = FadeSprite.Do(Local.Fader, EZAnimation.ANIM_MODE.To, color, EZAnimation.GetInterpolator(Local.easeType), time, 0, null, null);
            }
        }
    }
    
    public static bool Fading()
    {
        return Local != null && Local.ani.running;
    }
    
    private void RemovePanel(EZAnimation ani)
    {
        FadePanel.Dismiss();
    }
}
