/*
 * Pulls a ball into the target it is heading for. Initialize picks targets and a capture radius
 * from the game mode; for FreeKick it builds a grid of node objects over the goal, each with its
 * own radius. FixedUpdate damps the ball near a target and locks a target once the ball is inside
 * its radius. While locked and slow, it pushes the ball along the last computed direction and
 * shows the magnet particles. BallKicked narrows AirTarget and LongBall to one predicted target,
 * DeactivateBoost stops the pull and may freeze the ball, and DestroyBoost removes nodes, effect
 * and component.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetMagnet : MonoBehaviour {

    public BallScript ballscript;
    public GameObject effect;
    public GameObject dummies;
    public List<GameObject> targets;
    public float radiusMultiplier = 3;
    /// <summary>
    /// Scales the pull: impulse size = radius × magnetMultiplier.
    /// </summary>
    public float magnetMultiplier = 7;
    /// <summary>
    /// Capture distance, with twice this as the slow-down zone; the euroVision path overwrites it
    /// with each node's own radius as it loops.
    /// </summary>
    public float radius;
    public bool magnetActive = true;
    public GameObject currentTarget;
    public bool slowDown = false;
    /// <summary>
    /// Maps each node object to its capture radius; filled only by BuildTargetNodes.
    /// </summary>
    Dictionary<GameObject, float> targetNodes;
    GameObject activeCamera;

	// Use this for initialization
	public void Initialize(BallScript aBallScript) {

        ballscript = aBallScript;
        targets = new List<GameObject>();
        // Taken once here; PredictClosestTarget projects targets through this camera.
        activeCamera = CameraManager.GetActiveCamera();

        // Any mode not listed leaves targets empty and radius 0.
        switch (GameData.gameMode.gameModeAsString) {
            case "AirTarget":
            case "LongBall":
                dummies = GameData.gameMode.gameModeScript.dummies;
                for (int i = 1; i <= 3; i++) {
                    // Expects children Target1Dummy to Target3Dummy under the mode's dummies
                    // object, each with a first child holding the renderer.
                    GameObject t = dummies.transform.Find("Target" + i + "Dummy").transform.GetChild(0).gameObject;
                    targets.Add(t);
                }
                // Radius is the length of the first target's bounds half-size vector, scaled by
                // mode: AirTarget ×2.5, LongBall ×1, Pass ×1.2, CrossBar ×1.05.
                radius = (targets[0].GetComponent<Renderer>().bounds.extents.magnitude);
                if (GameData.gameMode.gameModeAsString == "AirTarget") radius = (radius * 2.5f);
                else radius = (radius * 1f);
                break;

            case "Pass":
                targets.Add(GameObject.Find("PassTarget_Prefab"));
                radius = (targets[0].GetComponent<Renderer>().bounds.extents.magnitude);
                radius = (radius * 1.2f);
                break;
            case "CrossBar":
                targets.Add(GameObject.Find("CrossBar"));
                radius = (targets[0].GetComponent<Renderer>().bounds.extents.magnitude);
                radius = (radius * 1.05f);
                break;
            case "FreeKick":
                this.BuildTargetNodes();
                break;

        }

        this.effect = Loader.LoadGameObject("Shared", "Effects/FootBallMagnet_PS");
        // Particles stay off until a target is locked.
        ParticleEmission(false);
        
        

	}

    void FixedUpdate()
    {

        // The effect is not parented, so it is moved to the ball every physics step, even after
        // the magnet stops.
        this.effect.transform.position = this.gameObject.transform.position;

        if (!magnetActive) return;

        Vector3 endVector = Vector3.zero;
        Vector3 direction = Vector3.zero;
        float magnitude = 0;
        bool isValid = false;

        // This path needs targetNodes, which only BuildTargetNodes creates; it searches only until
        // a node is locked and never clears currentTarget.
        if (GameData.euroVision)
        {

            if (currentTarget == null)
            {
                
                foreach (KeyValuePair<GameObject, float> node in targetNodes)
                {

                    endVector = node.Key.transform.position;
                    radius = node.Value;

                    direction = endVector - this.gameObject.transform.position;
                    magnitude = direction.magnitude;

                    // A node counts only while the ball's velocity points toward it, meaning the
                    // dot product is positive.
                    isValid = Vector3.Dot(this.gameObject.GetComponent<Rigidbody>().velocity.normalized, direction.normalized) > 0;

                    if (!isValid) continue;
                    
                    // slowDown ends up reflecting the last node that passed the direction test.
                    if (magnitude <= radius * 2)
                    {
                        slowDown = true;
                    }
                    else
                    {
                        slowDown = false;
                    }
                    if (magnitude <= radius)
                    {
                        currentTarget = node.Key;
                        // Locking zeroes velocity, so the impulse below starts from rest.
                        this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                        break;
                    }


                }

                
                
            }

        }
        else
        {
            foreach (GameObject t in this.targets)
            {

                endVector = t.transform.position;
                if (GameData.gameMode.gameModeAsString == "CrossBar")
                {
                    // For the crossbar, the nearest point on its collider bounds is used instead
                    // of the object's position.
                    endVector = (t.GetComponent<Collider>().ClosestPointOnBounds(this.gameObject.transform.position));
                }

                direction = endVector - this.gameObject.transform.position;
                magnitude = direction.magnitude;

                isValid = (Vector3.Dot(this.gameObject.GetComponent<Rigidbody>().velocity.normalized, direction.normalized) > 0);

                if (!isValid) continue;

                if (magnitude <= radius * 2)
                {
                    slowDown = true;
                }
                else
                {
                    slowDown = false;
                }
                if (magnitude <= radius)
                {
                    currentTarget = t;
                    this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    break;
                }
                else
                {
                    // If the last target in the list is checked and lies outside its radius, the
                    // lock is dropped.
                    if (this.targets.IndexOf(t) == this.targets.Count - 1)
                    {
                        currentTarget = null;
                    }
                }


            }
        }

        if (slowDown) {
            // Damps velocity by 1% per physics step while in the slow-down zone.
            this.gameObject.GetComponent<Rigidbody>().velocity *= 0.99f;
        }

        Vector3 force = Vector3.zero;
        float ballVelocity = this.ballscript.gameObject.GetComponent<Rigidbody>().velocity.magnitude;
        
        // No push while the ball's speed is 30 or more; otherwise, e.g. with radius 0.5 and
        // multiplier 7, an impulse of 3.5 per step toward the last computed direction.
        if (currentTarget != null && ballVelocity < 30f) {
            force = direction.normalized * radius * magnetMultiplier;
            this.gameObject.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
            ParticleEmission(true);
        }
        else {
            ParticleEmission(false);
        }

        // Any result other than UNKNOWN switches the magnet off after this step.
        if (this.ballscript.result != BallScript.Result.UNKNOWN) magnetActive = false;
    }

    void ParticleEmission(bool aState)
    {
        foreach (ParticleSystem p in effect.GetComponentsInChildren<ParticleSystem>())
        {
            p.enableEmission = aState;
        }
    }

    void PredictClosestTarget() {

        float distance = 9999;
        float projectedDistance = 0f;

        Vector3 endVector = ballscript.endPosition;

        GameObject closestTarget = targets[targets.Count - 1];

        foreach (GameObject t in this.targets)
        {
            // endPosition is measured against the target's screen point (pixel x and y, depth in
            // z), so it must be in that same space.
            projectedDistance = Vector3.Distance(endVector, activeCamera.GetComponent<Camera>().WorldToScreenPoint(t.transform.position));

            Debug.Log(endVector + " - " + activeCamera.GetComponent<Camera>().WorldToScreenPoint(t.transform.position) + " - " + projectedDistance + " - " + t.name + " - " + distance);

            // With <= a later target wins ties, and the last target is also the starting choice.
            if (projectedDistance <= distance)
            {
                distance = projectedDistance;
                closestTarget = t;
            }
        }

        // From here on only that single target is tracked.
        targets = new List<GameObject>() { closestTarget };
    }

    void BallKicked() {

        // Only AirTarget and LongBall narrow their targets; other modes keep their lists.
        switch (GameData.gameMode.gameModeAsString) {
            case "AirTarget":
            case "LongBall":
                PredictClosestTarget();
                break;

            case "Pass":

                break;
            case "CrossBar":

                break;
        }
    }

    void DeactivateBoost() {

 


        Debug.Log("DeactivateBoost");

        this.magnetActive = false;

        // In Pass mode, or when the result is not HIT, the ball keeps its motion; otherwise it is
        // stopped and made kinematic so physics no longer moves it.
        if (GameData.gameMode.gameModeAsString == "Pass") return;

        if (this.ballscript.result != BallScript.Result.HIT) return;

        this.ballscript.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.ballscript.gameObject.GetComponent<Rigidbody>().isKinematic = true;

    }

    void BuildTargetNodes() {

        GameObject goal = GameObject.Find("GoalNet");

        Vector3 center = goal.transform.position;

        float nodeSize = 1.22f;

        // 1.22 m nodes over a 7.32 × 2.44 goal mouth give 6 columns and 2 rows; nodeMultiplier has
        // one entry per column, so nodeColumn must stay at most 6.
        int nodeColumn = Mathf.RoundToInt(7.32f / nodeSize);
        int nodeRow = Mathf.RoundToInt(2.44f / nodeSize);

        float nodeOffset = nodeSize * 0.5f;

        // Starts at the centre of the leftmost column, 3.66 − 0.61 = 3.05 m left of the goal's
        // position; offsets use world axes, not the goal's local axes.
        Vector3 newPos = center - new Vector3((7.32f / 2) - nodeOffset, 0, 0);

        targetNodes = new Dictionary<GameObject, float>();

        // Half-diagonal of a node: √(0.61² + 0.61²) ≈ 0.863.
        radius = Mathf.Sqrt(Mathf.Pow(nodeOffset, 2) + Mathf.Pow(nodeOffset, 2));
        GameObject child;

        int startX = (int)(-nodeColumn * 0.5f);

        Debug.Log(startX);
        float[] nodeMultiplier = new float[] { 3, 2, 1, 1, 2, 3 };

        for (int y = 0; y < nodeRow; y++) {
            for (int x = 0; x < nodeColumn; x++) {
                child = new GameObject("Node" + (y + 1) + "_" + (x + 1));
                // Row centres sit 0.61 and 1.83 above the goal's position.
                child.transform.position = newPos + new Vector3(nodeSize * x, nodeOffset + (y * nodeSize), 0);
                // Outer columns get 3×, the next ones 2×, and the middle two 1×, i.e. about 2.59,
                // 1.73 and 0.86.
                float r = radius * nodeMultiplier[x];
                targetNodes[child] = r;

            }
        }

        // The shared radius becomes 3 × 0.863 ≈ 2.59.
        radius *= 3;


    }

    /// <summary>
    /// Editor view of the nodes: the locked node is drawn solid and the others as wire spheres
    /// sized to their radius.
    /// </summary>
    void OnDrawGizmos()
    {
        if (targetNodes == null) return;

        foreach (KeyValuePair<GameObject, float> node in targetNodes) {

            if (currentTarget == node.Key)
            {
                Gizmos.DrawSphere(node.Key.transform.position, node.Value);
            }
            else
            {
                Gizmos.DrawWireSphere(node.Key.transform.position, node.Value);
            }

            
        }
    }

    void DestroyBoost() {


        if (GameData.euroVision)
        {
            // Node objects are destroyed only in the euroVision case, by iterating over a copy of
            // the keys.
            var keys = new List<GameObject>(targetNodes.Keys);
            foreach (GameObject g in keys) {
                Object.Destroy(g);
            }
        }

        Object.Destroy(this.effect);
        Object.Destroy(this);

        

    }


}
