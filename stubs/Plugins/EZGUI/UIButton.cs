// Stand-in for EZGUI's UIButton (EZGUI is not rebuilt here).

public class UIButton : AutoSpriteControlBase
{
}
