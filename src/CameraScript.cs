using UnityEngine;

/// <summary>
/// Drives the game camera. In MIMIC it takes the pose of mimic.target every frame, aims at
/// mimic.lookAt when one is set, and copies the target camera's settings while mimicComponent is
/// on. With mouse input allowed, the mouse turns the view on top of that pose.
/// </summary>
public class CameraScript : MonoBehaviour
{
	public enum States { MIMIC }
	public States state = States.MIMIC;

	public class Mimic
	{
		public GameObject target;
		public GameObject lookAt;
		public bool mimicComponent = true;
	}

	public class Follow
	{
		public string currentSet;
		public bool parentToTarget;
		public bool rayCasting;
		public GameObject cameraTarget;
		public Transform target;
		public Transform lookAt;
		public Transform position;
		public Vector3 targetOffset;
		public Vector3 lookAtOffset;
		public Vector3 positionOffset;
	}

	public class MouseInput
	{
		public bool mouseLookX;
		public bool mouseLookY;
		public bool invertMouse;
		public Vector2 mouseLookYLimit = new Vector2(-60f, 60f);
		public Vector2 mouseSensitivity = new Vector2(5f, 5f);
	}

	public Mimic mimic = new Mimic();
	public Follow follow = new Follow();
	public MouseInput mouseInput = new MouseInput();
	public bool allowMouseInput = false;
	public int cameraNumber;

	private Vector2 mouseLook;
	private Vector3 lastMousePosition;

	public void Initialize(int aCameraNumber)
	{
		cameraNumber = aCameraNumber;
		follow.cameraTarget = new GameObject("CameraTarget" + aCameraNumber);
		Debug.Log("[CameraScript] Initialize(). Camera " + aCameraNumber);
	}

	private void LateUpdate()
	{
		if (state == States.MIMIC)
			UpdateMimic();
	}

	/// <summary>
	/// Snaps the camera to the mimic target now.
	/// </summary>
	public void UpdateMimic()
	{
		if (mimic.target == null)
			return;

		transform.position = mimic.target.transform.position;
		transform.rotation = mimic.target.transform.rotation;

		if (mimic.lookAt != null)
			transform.LookAt(mimic.lookAt.transform.position);

		if (mimic.mimicComponent)
		{
			Camera source = mimic.target.GetComponent<Camera>();
			Camera own = GetComponent<Camera>();
			if (source != null && own != null)
				own.fieldOfView = source.fieldOfView;
		}

		if (allowMouseInput)
		{
			Vector3 delta = Input.mousePosition - lastMousePosition;
			if (mouseInput.mouseLookX)
				mouseLook.x += delta.x * mouseInput.mouseSensitivity.x * Time.deltaTime;
			if (mouseInput.mouseLookY)
				mouseLook.y = Mathf.Clamp(mouseLook.y + (mouseInput.invertMouse ? delta.y : -delta.y) * mouseInput.mouseSensitivity.y * Time.deltaTime, mouseInput.mouseLookYLimit.x, mouseInput.mouseLookYLimit.y);
			transform.rotation = transform.rotation * Quaternion.Euler(mouseLook.y, mouseLook.x, 0f);
		}
		lastMousePosition = Input.mousePosition;
	}

	public void ResetMouseInput()
	{
		mouseLook = Vector2.zero;
		lastMousePosition = Input.mousePosition;
	}
}
