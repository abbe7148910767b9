// Stand-in for Unity's UnityEngine.Camera (Unity is not rebuilt here; nothing is rendered): screen points map orthographically onto the camera's view.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		float mAspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get { return mAspect > 0f ? mAspect : (float)pixelWidth / pixelHeight; } set { mAspect = value; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Unlike Unity, fieldOfView never applies here: every camera maps as orthographic, and
			// position.z is only an offset along the camera's forward axis.
			float x = (position.x / pixelWidth * 2f - 1f) * orthographicSize * aspect;
			float y = (position.y / pixelHeight * 2f - 1f) * orthographicSize;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
		}

		public void Render() { }
	}
}
