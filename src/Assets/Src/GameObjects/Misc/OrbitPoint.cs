using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class OrbitPoint : MonoBehaviour
{
    public Transform mOrbitPoint;
    public bool capRotation;

    public float mRotationMaxSpeed = 90;

    /********************
     * Cap Stuff
     *******************/
    public bool mMultiRotation;
    public float mChangeTimer = 5;
    public float mCapLeft = 270;
    public float mCapRight = 90;
    private float changeRotDirTimer = 0.2f;

    public Transform Point { get; private set; }

    private Vector3 mRotation;
    private Transform mTrans;
    private float mRotSpeed;
    private float mRotChangeTimer; //The countdown to the thing, that I am now not calling a countdown

    void Awake()
    {
        Point = mOrbitPoint;
        mTrans = transform;
        mRotChangeTimer = 0;
    }

    void Start()
    {
        // so orbitpoint can be freely used with scaled parents
        mTrans.parent = GenerationTable.Root;
    }

    void Update()
    {
        mRotChangeTimer -= Time.deltaTime;
        if (mRotChangeTimer <= 0)
        {
            mRotChangeTimer = mChangeTimer + Random.Range(0, mChangeTimer);

            if (mMultiRotation)
            {
                mRotation = new Vector3(Random.Range(-mRotationMaxSpeed, mRotationMaxSpeed),
                    Random.Range(-mRotationMaxSpeed, mRotationMaxSpeed), Random.Range(-mRotationMaxSpeed, mRotationMaxSpeed));
            }
            else
            {
                mRotSpeed = Random.Range(-mRotationMaxSpeed, mRotationMaxSpeed);
            }
        }

        if (mMultiRotation)
        {
            mTrans.Rotate(mRotation * Time.deltaTime);
            return;
        }

        if (capRotation)
        {
            if (changeRotDirTimer > 0) changeRotDirTimer -= Time.deltaTime;

            // if our rotation falls outside our cap surpess any rotation change, ie stay pinned to our cap
            Vector3 angs = mTrans.rotation.eulerAngles;
            if ((angs.z > mCapLeft && angs.z < 361)
                || (angs.z < mCapRight && angs.z >= -1))
            {
                mTrans.Rotate(Vector3.back*Time.deltaTime*mRotSpeed);
            }
            else
            {
                // make sure we are not snapping by clamping to our cap
                if (angs.z > 179 && angs.z <= mCapLeft)
                {
                    angs.z = mCapLeft + 1;
                }
                else if (angs.z >= mCapRight && angs.z <= 180)
                {
                    angs.z = mCapRight - 1;
                }
                mTrans.rotation = Quaternion.Euler(angs);

                // if enough time has passed change our rotation direction
                if (changeRotDirTimer <= 0)
                {
                    mRotSpeed = -mRotSpeed;
                    mRotChangeTimer = mChangeTimer;
                    changeRotDirTimer = 0.02f;
                }

            }
        }
        else
        {
            mTrans.Rotate(Vector3.back*Time.deltaTime*mRotSpeed);
        }
    }
}
