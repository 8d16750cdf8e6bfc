using UnityEngine;

/// <summary>
/// This script makes it possible for the attached camera to render to a specific part of the screen.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	/// <summary>
	/// Cache the camera.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's rectangle and orthographic size.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Viewport rect is normalized with its origin at the bottom left, so bottomRight
			// supplies y. Screen 1000x500, tl (100,400), br (600,150) gives (0.1, 0.3, 0.5, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, 
								br.y / Screen.height, 
								(br.x - tl.x) / Screen.width, 
								(tl.y - br.y) / Screen.height);
			
			// At full screen height the orthographic size equals fullSize; half the height gives
			// half the size.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
