using UnityEngine;
 
/// <summary>
/// Keeps this sprite over the current ball by mapping the ball's world position into NGUI local
/// space every frame.
/// </summary>
public class Floater : MonoBehaviour {
	
	
	public Transform targetTransform; //The target transform to which this script must point
	public Camera displayCamera; //The camera to which this script must point
	public Rect displayCameraRect; //The normalized rect of the displayCamera
	public Vector2 displayCameraResolution; //The actual resolution of the displayCamera
	
	public Vector3 screenPos; //The NGUI local position corresponding to the place where the floater must be displayed
	public Vector3 factorVector; //A Vector3 that has the normalized width and height of the displayCamera on x and y, and 1 on z, to be applied to screenPos
	public Vector3 correctedScreenPos;  //As screenPos, but compensated for the deviation that results form the normalized with and height of the cameraDisplay that is different from ("1, 1, 1")
	public UISprite sprite; //A reference to the sprite component of the floater object
	
	void Awake()
	{
		displayCamera = CameraManager.activeCamera.GetComponent<Camera>();
		displayCameraRect = displayCamera.rect;
		// The camera rect is normalized. A rect 0.5 wide on a 1280 px screen gives 640 px.
		displayCameraResolution = new Vector2(Screen.width * displayCameraRect.width, Screen.height * displayCameraRect.height);
		screenPos = Vector3.zero;
		factorVector = Vector3.one;
		correctedScreenPos = Vector3.zero;
		
		sprite = transform.GetComponent<UISprite>();
	}
	
	void Update () 
	{
		// Read again every frame, so changes to the viewport rect are followed.
		displayCameraRect = displayCamera.rect;
		displayCameraResolution = new Vector2(Screen.width * displayCameraRect.width, Screen.height * displayCameraRect.height);
		
		if (GameModeFunctions.currentBall != null)
		{
			targetTransform = GameModeFunctions.currentBall.transform;
			UpdatePosition();
		}
		else
		{
			Debug.LogWarning("[Floater] Target transform is NULL on Awake.");
		}
	}
	
	void UpdatePosition()
	{
		//Get the correspondent position in NGUI for the ball, as if that position was in displayCamera
		screenPos = NGUIMath.WorldToLocalPoint(targetTransform.position, displayCamera, Scripts.interfaceScript.interfaceCamera, transform.parent);
		
		factorVector.x = displayCamera.rect.width;
		factorVector.y = displayCamera.rect.height;
		factorVector.z = Scripts.interfaceScript.transform.localScale.z;
		
		// Scaled by the viewport's normalized size. A camera at full width and half height halves
		// y and leaves x unchanged.
		correctedScreenPos = new Vector3(screenPos.x*factorVector.x, screenPos.y*factorVector.y, screenPos.z*factorVector.z);
		
		transform.localPosition = correctedScreenPos;
		
		
		// A z of zero or below hides the sprite without moving it.
		if (transform.localPosition.z > 0f)
			sprite.enabled = true;
		else
			sprite.enabled = false;
	}
}
