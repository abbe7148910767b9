using UnityEngine;

// A screen rect drawn as a unit quad (local -0.5..0.5) with a piece of the KSGUI atlas, in front of the GUI camera.
public class KSButton : MonoBehaviour {
	public GameObject mGameObject;
	public KSEventHandler mEventHandler;
	public Rect mRect;
	public Rect mNormalTex, mInactiveTex;
	public int Z { get; private set; }
	protected int mID = -1;
	protected Transform mTransform;
	private Mesh mMesh;
	private Vector2 mScale = Vector2.one;
	private bool mLocked = false;
	
	public bool Locked {
		get { return mLocked; }
		set {
			mLocked = value;
			if(mInactiveTex.width > 0) {
				SetTexture(mLocked ? mInactiveTex : mNormalTex);
			}
		}
	}
	
	public void Create(int id) {
		mID = id;
		mGameObject = gameObject;
		mTransform = transform;
		mEventHandler = new KSEventHandler(this);
		mMesh = new Mesh();
		mMesh.name = "KSQuad";
		mMesh.vertices = new Vector3[] { new Vector3(-0.5F, 0.5F, 0), new Vector3(0.5F, 0.5F, 0), new Vector3(-0.5F, -0.5F, 0), new Vector3(0.5F, -0.5F, 0) };
		mMesh.uv = new Vector2[4];
		mMesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		MeshFilter filter = GetComponent<MeshFilter>();
		if(filter != null) {
			filter.sharedMesh = mMesh;
		}
	}
	
	// rect is in GUI pixels (y from the top); cam, when given, becomes the parent
	public void SetRect(Rect rect, Transform cam) {
		mRect = rect;
		if(cam != null) {
			mTransform.parent = cam;
		}
		float cx = (rect.x + rect.width / 2) / Screen.width, cy = (rect.y + rect.height / 2) / Screen.height;
		mTransform.position = new Vector3(KSGUI.StartPoint.x + cx * KSGUI.TotalScreen.x, KSGUI.StartPoint.y + cy * KSGUI.TotalScreen.y, Z * 0.01F);
		mTransform.localScale = new Vector3(Mathf.Abs(rect.width * mScale.x / Screen.width * KSGUI.TotalScreen.x), Mathf.Abs(rect.height * mScale.y / Screen.height * KSGUI.TotalScreen.y), 1);
	}
	
	// lower Z lies nearer the camera and wins a touch
	public void SetZ(int z) {
		Z = z;
		Vector3 pos = mTransform.position;
		pos.z = z * 0.01F;
		mTransform.position = pos;
	}
	
	public void Rescale(Vector2 scale) {
		mScale = scale;
		SetRect(mRect, null);
	}
	
	public void SetMaterial(Material material) {
		renderer.material = material;
	}
	
	// texRect is in atlas pixels (y from the top)
	public void SetTexture(Rect texRect) {
		if(mMesh == null || KSGUI.TextureWidth <= 0 || KSGUI.TextureHeight <= 0) {
			return;
		}
		float u0 = texRect.x / KSGUI.TextureWidth, u1 = (texRect.x + texRect.width) / KSGUI.TextureWidth;
		float v0 = 1 - (texRect.y + texRect.height) / KSGUI.TextureHeight, v1 = 1 - texRect.y / KSGUI.TextureHeight;
		mMesh.uv = new Vector2[] { new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u0, v0), new Vector2(u1, v0) };
	}
	
	// a press lasts until KSGUI's next LateUpdate
	public virtual void Press() {
		mEventHandler.Bool = true;
		KSGUI.RegisterUpdate(mID);
	}
	
	public virtual void Deactivate() {
		mEventHandler.Bool = false;
	}
	
	// called by KSGUI each frame while registered; false unregisters
	public virtual bool KSUpdate() {
		Deactivate();
		return false;
	}
	
	public virtual void StringChanged(string text) {
	}
}
