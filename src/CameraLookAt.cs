/*
 * Aims the active camera at the ball once it is shot. Initialize places an empty LookAtTarget one
 * unit ahead and turns off the mimic's mimicComponent. LateUpdate makes that object the mimic's
 * lookAt, and Destroy undoes both.
 */
using UnityEngine;

public class CameraLookAt : MonoBehaviour
{
    private Vector3 sourcePosition;
    private float sourceFieldOfView;

    private GameObject target;
    public GameObject ball;
    public BallScript ballScript;

    public void Initialize()
    {
        sourceFieldOfView = GetComponent<Camera>().fieldOfView;
        target = new GameObject();
        target.name = "LookAtTarget";
        target.transform.position = gameObject.transform.position + gameObject.transform.forward * 1.0f;
        sourcePosition = target.transform.position;
        CameraManager.activeCameraScript.mimic.mimicComponent = false;
    }

    void LateUpdate()
    {
        ball = GameData.gameMode.currentPlayer.ball;
        if (ball == null)
        {
            return;
        }

        CameraManager.activeCameraScript.mimic.lookAt = target;

        ballScript = GameData.gameMode.currentPlayer.ballScript;

        if (ballScript.shot)
        {
            Vector3 aDifference = ball.transform.position;
            // Stay Horizontal
            aDifference.y = gameObject.transform.position.y;
            // Each frame the target moves 30% of the remaining way to the ball, held at camera
            // height so the view stays level.
            target.transform.position = Vector3.Lerp(target.transform.position, aDifference, 0.3f);

            float aDistance = (ball.transform.position - gameObject.transform.position).magnitude;
            float aPercent = Mathf.Min(25.0f, aDistance) / 25.0f;

            // Zooms in as the ball travels, with distance capped at 25. With a 60-degree source,
            // the goal is 50 at 12.5 units and 40 from 25 units on, eased 20% per frame.
            float aTarget = sourceFieldOfView - (aPercent * 20.0f);
            GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, aTarget, 0.2f);
        }
        else
        {
            target.transform.position = sourcePosition;
            GetComponent<Camera>().fieldOfView = sourceFieldOfView;
        }
    }

    public void Destroy()
    {
        Destroy(target);
        CameraManager.activeCameraScript.mimic.lookAt = null;
        CameraManager.activeCameraScript.mimic.mimicComponent = true;
        Destroy(this);
    }
}
