/*
 * Switches an animated model between two poses. WeaponDisplay plays ShootStand and places the
 * transform at a fixed local position, scale and world rotation. ArmorDisplay plays Idle at the
 * armor position and scale. Each call stops every other clip and sets mArmorShow, which Update
 * reads to decide whether to spin the model.
 */
using UnityEngine;

public class DPAnimation : MonoBehaviour
{
    #region READ/WRITE
    public Renderer mRenderer;	
	public Vector3 mWeaponPos = new Vector3(-2.5f, -0.76f, 0);
	public Vector3 mWeaponScale = Vector3.one * 1.75f;
	public Vector3 mWeaponRot = new Vector3(0, 90, 0);
	public Vector3 mArmorPos = new Vector3(0, 0, 0);
	public Vector3 mArmorScale = Vector3.one * 2.5f;
	public float mArmorRotSpeed = 90;
    #endregion

    #region READ ONLY
    private Animation mAnimation;
    private Transform mAnimTrans;

    /// <summary>
    /// True only after ArmorDisplay; WeaponDisplay clears it, which stops the spinning.
    /// </summary>
    private bool mArmorShow;
    #endregion

    void Awake()
    {
        mAnimation = animation;
        mAnimTrans = mAnimation.transform;
    }

    public void WeaponDisplay()
    {
        mAnimation.Play("ShootStand", PlayMode.StopAll);
		mAnimTrans.localScale = mWeaponScale;
		mAnimTrans.localPosition = mWeaponPos;
		mAnimTrans.rotation = Quaternion.Euler(mWeaponRot);
        mArmorShow = false;
    }

    public void ArmorDisplay()
    {
        mAnimation.Play("Idle", PlayMode.StopAll);
		mAnimTrans.localScale = mArmorScale;
		mAnimTrans.localPosition = mArmorPos;		
        mArmorShow = true;
    }

    void Update()
    {
        if (mArmorShow)
        {
            // mArmorRotSpeed is degrees per second about the model's own up axis, so at 90 it
            // makes a quarter turn each second.
            mAnimTrans.Rotate(Vector3.up, mArmorRotSpeed * Time.deltaTime);
        }
    }
}
