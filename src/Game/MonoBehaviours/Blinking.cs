/*
 * Briefly recolours a set of materials to a flash colour and back. Awake collects per-renderer
 * material instances from the first non-empty source and records each one's starting _Flash or
 * _Color value. Blink arms the effect, Update steps it one frame at a time, and OnDisable writes
 * the starting colours back. Materials with neither property are skipped whenever colours are
 * written.
 */
using UnityEngine;

/// <summary>
/// Render must not share materials!
/// </summary>
public class Blinking : MonoBehaviour {
	/// <summary>
	/// Material instances that the colour writes go to, index-aligned with mStartColors.
	/// </summary>
	Material[] mBlinks;
	Color[] mStartColors;
	
	public float mBlinkTime = 0.3f;
	public Color mBlinkColor = Color.black;
	public SkinnedMeshRenderer[] mRends = new SkinnedMeshRenderer[0];
	public MeshRenderer[] mMeshRends = new MeshRenderer[0];
	public ParticleRenderer[] mPartRends = new ParticleRenderer[0];
	public bool mOneLousyBlink = true;
	
	/// <summary>
	/// Picks the renderers by priority: the particle, skinned and mesh arrays set in the inspector,
	/// then any Renderer under this transform.
	/// </summary>
	void Awake()
	{
		if(mPartRends != null && mPartRends.Length > 0)
		{
			InitiateP(mPartRends, mBlinkColor);
		} else if(mRends != null && mRends.Length > 0)
		{
			InitiateS(mRends, mBlinkColor);
		} else if(mMeshRends != null && mMeshRends.Length > 0)
		{
			Initiate(mMeshRends, mBlinkColor);
		} else if(!Initiate(transform.GetComponentsInChildren<Renderer>(), mBlinkColor))
		{
			InitiateS(transform.GetComponentsInChildren<SkinnedMeshRenderer>(), mBlinkColor);
		}
	}
	
	/// <summary>
	/// Reading .material gives each renderer its own material instance, so the flash does not
	/// spread to other objects using the same asset. An empty array returns false and leaves the
	/// earlier state as it was.
	/// </summary>
	public bool Initiate(Renderer[] rends, Color blinkCol)
	{
		if(rends.Length == 0)
			return false;
		mBlinkColor = blinkCol;
		mBlinks = new Material[rends.Length];
		for(int i = 0; i < rends.Length; ++i)
		{
			mBlinks[i] = rends[i].material;
		}
		mStartColors = new Color[mBlinks.Length];
		for(int i = 0; i < mStartColors.Length; ++i)
		{
			// _Flash takes priority over _Color, and Update and OnDisable use the same order, so
			// each material is restored through the property it was read from.
			if(mBlinks[i].HasProperty("_Flash"))
			{
				mStartColors[i] = mBlinks[i].GetColor("_Flash");
			} else if(mBlinks[i].HasProperty("_Color"))
			{
				mStartColors[i] = mBlinks[i].GetColor("_Color");
			}
		}
		return true;
	}
	public bool InitiateS(SkinnedMeshRenderer[] rends, Color blinkCol)
	{
		if(rends.Length == 0)
			return false;
		mBlinkColor = blinkCol;
		mBlinks = new Material[rends.Length];
		for(int i = 0; i < rends.Length; ++i)
		{
			mBlinks[i] = rends[i].material;
		}
		mStartColors = new Color[mBlinks.Length];
		for(int i = 0; i < mStartColors.Length; ++i)
		{
			if(mBlinks[i].HasProperty("_Flash"))
			{
				mStartColors[i] = mBlinks[i].GetColor("_Flash");
			} else if(mBlinks[i].HasProperty("_Color"))
			{
				mStartColors[i] = mBlinks[i].GetColor("_Color");
			}
		}
		return true;
	}
	/// <summary>
	/// Particle materials record only _Color.
	/// </summary>
	public bool InitiateP(ParticleRenderer[] rends, Color blinkCol)
	{
		if(rends.Length == 0)
			return false;
		mBlinkColor = blinkCol;
		mBlinks = new Material[rends.Length];
		for(int i = 0; i < rends.Length; ++i)
		{
			mBlinks[i] = rends[i].material;
		}
		mStartColors = new Color[mBlinks.Length];
		for(int i = 0; i < mStartColors.Length; ++i)
		{
			if(mBlinks[i].HasProperty("_Color"))
			{
				mStartColors[i] = mBlinks[i].GetColor("_Color");
			}
		}
		return true;
	}
	
	float mTime;
	int mFlashCount;
	void Update()
	{
		// mTime is above zero only between Blink and the end of the effect, so idle frames do no
		// work.
		if(mTime <= 0f)
			return;
		
		// Repeating mode runs until mBlinkTime seconds pass. Counting from Blink's -2, the frames
		// at -1 and 0 show the flash colour, 1 to 4 show the start colours, and 5 resets the count
		// to -2 without writing. The cycle is therefore seven frames long whatever the frame rate.
		if(!mOneLousyBlink)
		{
			mTime -= Time.deltaTime;
			if(mTime <= 0f)
			{
				for(int i = 0; i < mBlinks.Length; ++i)
				{
					if(mBlinks[i].HasProperty("_Flash"))
					{
						mBlinks[i].SetColor("_Flash", mStartColors[i]);
					} else if(mBlinks[i].HasProperty("_Color"))
					{
						mBlinks[i].SetColor("_Color", mStartColors[i]);
					}
				}
				return;
			}
			mFlashCount++;
			if(mFlashCount <= 0)
			{
				for(int i = 0; i < mBlinks.Length; ++i)
				{
					if(mBlinks[i].HasProperty("_Flash"))
					{
						mBlinks[i].SetColor("_Flash", mBlinkColor);
					} else if(mBlinks[i].HasProperty("_Color"))
					{
						mBlinks[i].SetColor("_Color", mBlinkColor);
					}
				}
			} else if(mFlashCount <= 4)
			{
				for(int i = 0; i < mBlinks.Length; ++i)
				{
					if(mBlinks[i].HasProperty("_Flash"))
					{
						mBlinks[i].SetColor("_Flash", mStartColors[i]);
					} else if(mBlinks[i].HasProperty("_Color"))
					{
						mBlinks[i].SetColor("_Color", mStartColors[i]);
					}
				}
			} else
			{
				mFlashCount = -2;
			}
		} else
		{
			// Single-blink mode never counts mTime down. The flash is written once at -2, and the
			// count then runs -1, 0, 1, 2 with the flash showing. At 3, on the fifth frame, the
			// start colours return and mTime is zeroed.
			if(mFlashCount == -2)
			{
				for(int i = 0; i < mBlinks.Length; ++i)
				{
					if(mBlinks[i].HasProperty("_Flash"))
					{
						mBlinks[i].SetColor("_Flash", mBlinkColor);
					} else if(mBlinks[i].HasProperty("_Color"))
					{
						mBlinks[i].SetColor("_Color", mBlinkColor);
					}
				}
			}
			mFlashCount++;
			if(mFlashCount >= 3)
			{
				for(int i = 0; i < mBlinks.Length; ++i)
				{
					if(mBlinks[i].HasProperty("_Flash"))
					{
						mBlinks[i].SetColor("_Flash", mStartColors[i]);
					} else if(mBlinks[i].HasProperty("_Color"))
					{
						mBlinks[i].SetColor("_Color", mStartColors[i]);
					}
				}
				mTime = 0f;
			}
		}
	}
	
	/// <summary>
	/// Restarts the effect from its first frame. If mBlinkTime is zero or less, Update stays idle
	/// and nothing shows.
	/// </summary>
	public void Blink(Color color)
	{
		mTime = mBlinkTime;
		mFlashCount = -2;
		mBlinkColor = color;
	}
	
	/// <summary>
	/// Restores the recorded colours so a disabled object is not left mid-flash. This is skipped
	/// when no renderers were found.
	/// </summary>
	void OnDisable()
	{
		if(mBlinks == null)
			return;
		for(int i = 0; i < mBlinks.Length; ++i)
		{
			if(mBlinks[i].HasProperty("_Flash"))
			{
				mBlinks[i].SetColor("_Flash", mStartColors[i]);
			} else if(mBlinks[i].HasProperty("_Color"))
			{
				mBlinks[i].SetColor("_Color", mStartColors[i]);
			}
		}
	}
}
