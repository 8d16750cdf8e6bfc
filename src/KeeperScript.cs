/*
 * Drives a goalkeeper that predicts where a shot crosses the goal and dives for it. Initialize
 * builds a 5 by 3 table of dive clips with their tuning data, adds a pelvis body collider and a
 * separate trigger plane at the spawn point, and restores the spawn pose. ActivateKeeper caches
 * the ball and enters THINKING. CalculateTrajectory finds where the flight meets the plane and
 * maps that point to a grid cell. Think waits until the hit is near, picks a cell and enters
 * DIVING, where Interpolate slides the body toward the hit point and CheckBallCatch parents the
 * ball to a hand.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeeperScript : MonoBehaviour {

    //Public Variables
    public string gender;
    public bool keeperOverride;
    public List<int> grid;

    //Trajectory
    public GameObject trajectory;
    public bool trajectoryDebug;

    //Private Variables
    private int xSquare;
    private int ySquare;
    private int randomCatchChance;

    /// <summary>
    /// These flags are set by AddBoost and cleared by ActivateKeeper. alwaysCatch skips the random
    /// roll in Think, noCatchOverride then removes the catch, and alwaysMiss keeps the computed
    /// cell instead of choosing a miss cell when the roll fails.
    /// </summary>
    private bool alwaysCatch;
    private bool noCatchOverride;
    private bool alwaysMiss;

    private BoxCollider boxCollider;
    private bool keeperInterpolate;
    private bool keeperUseLeftHand;
    private bool keeperCatch;
    private bool ballCaught;

    //Hands
    private Transform keeperRightHand;
    private Transform keeperLeftHand;

    //Current Ball & Animation
    private GameObject currentBall;
    private BallScript currentBallScript;
    private string currentAnimation;

    //Colliders
    private GameObject colliderHolder;
    private BoxCollider otherCollider;

    //Data
    private string[,] animationList = new string[5, 3];
    /// <summary>
    /// Each cell holds: [0] move toward the hit point, [1] allow a catch, [2] catch with the left
    /// hand, [3] the lerp factor used by Interpolate, and [4] the base catch chance used by
    /// RandomCatch. The values are boxed, so each reader casts to exactly bool or float.
    /// </summary>
    private List<System.Object>[,] animationDataList = new List<System.Object>[5, 3];

    //Enum
    public enum State
    {
        IDLE,
        PRE_THINK,
        THINKING,
        DIVING,
        DONE
    }

    public State state;
    /// <summary>
    /// This is the fraction of the chosen clip's length that Think uses as its reaction window.
    /// ActivateKeeper resets it to .26, and PowerShot lowers it to .1.
    /// </summary>
    public float thinkTime = .26f;
    /// <summary>
    /// This amount is subtracted from every catch chance in RandomCatch. Practice mode raises it to
    /// .6 in Initialize.
    /// </summary>
    public float stupify = .27f;

    //Spawn position & rotation
    Vector3 sourcePosition = Vector3.zero;
    Quaternion sourceRotation = Quaternion.identity;

    [System.Serializable]
    public class TrajectoryData
    {
        /// <summary>
        /// Holds the prediction result: whether the flight meets the goal plane, the time and path
        /// length to reach it, and the world point where it does.
        /// </summary>
        public bool hit;
        public float timeToHit;
        public float distanceToHit;
        public Vector3 hitPosition = Vector3.zero;
    }

    public TrajectoryData trajectoryData = new TrajectoryData();
    Vector3 targetPosition;

    public void Initialize(string aGender, GameObject aDummy)
    {
        gender = aGender;
        sourcePosition = aDummy.transform.position;
        sourceRotation = aDummy.transform.rotation;

        state = State.IDLE;

        // Set up the animation list.
        animationList[0, 0] = gender + "KeeperDiveRightLow";
        animationList[0, 1] = gender + "KeeperDiveRightMedium";
        animationList[0, 2] = gender + "KeeperDiveRightHigh";
        animationList[1, 0] = gender + "KeeperCatchRightLow";
        animationList[1, 1] = gender + "KeeperCatchRightMedium";
        animationList[1, 2] = gender + "KeeperCatchRightHigh";
        animationList[2, 0] = gender + "KeeperHoldLow";
        animationList[2, 1] = gender + "KeeperHoldMedium";
        animationList[2, 2] = gender + "KeeperHoldHigh";
        animationList[3, 0] = gender + "KeeperCatchLeftLow";
        animationList[3, 1] = gender + "KeeperCatchLeftMedium";
        animationList[3, 2] = gender + "KeeperCatchLeftHigh";
        animationList[4, 0] = gender + "KeeperDiveLeftLow";
        animationList[4, 1] = gender + "KeeperDiveLeftMedium";
        animationList[4, 2] = gender + "KeeperDiveLeftHigh";

        // Set up the animation data for each animation. Timing values range from 0.0 -> 1.0
        animationDataList[0, 0] = new List<System.Object>() { true, false, false, .3f, .8f };
        animationDataList[0, 1] = new List<System.Object>() { true, false, false, .3f, .75f };
        animationDataList[0, 2] = new List<System.Object>() { true, false, false, .3f, .7f };
        animationDataList[1, 0] = new List<System.Object>() { true, true, false, .2f, .95f };
        animationDataList[1, 1] = new List<System.Object>() { true, true, false, .2f, .9f };
        animationDataList[1, 2] = new List<System.Object>() { true, true, false, .2f, .85f };
        animationDataList[2, 0] = new List<System.Object>() { true, true, false, .1f, 1.0f };
        animationDataList[2, 1] = new List<System.Object>() { true, true, false, .1f, 1.0f };
        animationDataList[2, 2] = new List<System.Object>() { true, true, false, .1f, 1.0f };
        animationDataList[3, 0] = new List<System.Object>() { true, true, true, .2f, .95f };
        animationDataList[3, 1] = new List<System.Object>() { true, true, true, .2f, .9f };
        animationDataList[3, 2] = new List<System.Object>() { true, true, true, .2f, .85f };
        animationDataList[4, 0] = new List<System.Object>() { true, false, true, .3f, .8f };
        animationDataList[4, 1] = new List<System.Object>() { true, false, true, .3f, .75f };
        animationDataList[4, 2] = new List<System.Object>() { true, false, true, .3f, .7f };

        keeperInterpolate = false;
        keeperCatch = false;

        // Get the hands.
        if (gender == "Female")
        {
            keeperRightHand = GenericFunctions.Search(transform, "FemaleSoccerPlayerRDigit31");
            keeperLeftHand = GenericFunctions.Search(transform, "FemaleSoccerPlayerLDigit31");
        }
        else
        {
            keeperRightHand = GenericFunctions.Search(transform, "SoccerPlayerRDigit31");
            keeperLeftHand = GenericFunctions.Search(transform, "SoccerPlayerLDigit31");
        }

        // We have to be able to directly specify the animations...
        foreach (string currentAnim in animationList)
        {
            // WrapMode.Once makes each of the 15 dive, catch and hold clips play a single time
            // instead of looping.
            GetComponent<Animation>()[currentAnim].wrapMode = WrapMode.Once;
        }

        // Get the actual catch collider..
        if (gender == "Female")
        {
            boxCollider = GenericFunctions.Search(transform, "FemaleSoccerPlayerPelvis").gameObject.AddComponent<BoxCollider>();
        }
        else
        {
            // AddBoost turns this solid pelvis box into a trigger. While it is a trigger, Think
            // never allows a catch.
            boxCollider = GenericFunctions.Search(transform, "SoccerPlayerPelvis").gameObject.AddComponent<BoxCollider>();
        }

        // Specify it's size and leave it as a collider..
        boxCollider.size = new Vector3(2.0f, 1.0f, 1.0f);

        //Hold our other collider within an object, so we don't collide with that.
        colliderHolder = new GameObject("KeeperColliderHolder");
        // The plane is 10 wide, 4 tall and 0.05 deep. With its centre raised by 2, it spans local
        // y 0 to 4. CalculateTrajectory raycasts only against this collider, and Interpolate uses
        // its transform as the goal's local frame.
        colliderHolder.AddComponent<BoxCollider>().size = new Vector3(10.0f, 4.0f, 0.05f);
        otherCollider = colliderHolder.GetComponent<BoxCollider>();
        otherCollider.center = new Vector3(0.0f, 2.0f, 0.0f);
        otherCollider.isTrigger = true;

        // Create the colliderHolder and others at current world position..
        otherCollider.transform.position = sourcePosition;

        //Set up Trajectory Data
        trajectoryData = new TrajectoryData();

        //Practice Mode
        if (GameData.gameMode.practice)
        {
            stupify = .6f;
        }

        // Reset the position.
        Reset();
    }

    void Update()
    {
        switch (state)
        {
            case State.IDLE:
                break;

            case State.PRE_THINK:
                CalculateTrajectory();
                state = State.THINKING;
                break;

            case State.THINKING:
                Think();
                break;

            case State.DIVING:

                if (keeperInterpolate)
                {
                    Interpolate();
                }

                if (keeperCatch)
                {
                    // A catch is only attempted while the shot has no result yet.
                    if (GameModeFunctions.currentBallScript.result == BallScript.Result.UNKNOWN)
                    {
                        CheckBallCatch();
                    }
                }

                break;

            case State.DONE:
                break;
        }
    }

    public void CalculateTrajectory()
    {
        // A fresh TrajectoryData clears any hit left over from the previous shot, so Think waits
        // until this run finds a new hit.
        trajectoryData = new TrajectoryData();

        //Render a line from the ball to the hit point.
        LineRenderer trajLine = new LineRenderer();
        int trajLength = 150;

        if (trajectoryDebug)
        {
            trajectory = new GameObject("Trajectory");
            trajectory.transform.position = currentBall.transform.position;
            trajectory.AddComponent<LineRenderer>();
            Destroy(trajectory, 2);


            trajLine = trajectory.GetComponent<LineRenderer>();
            trajLine.SetVertexCount(trajLength);
            trajLine.useWorldSpace = true;
            trajLine.SetWidth(.1f, .1f);
        }
         

        //Physics simulation
        Vector3 position = currentBall.transform.position;
        Vector3 velocity = currentBall.GetComponent<Rigidbody>().velocity;
        Vector3 vectorForce = currentBallScript.effectForce;
        Vector3 vectorAdd = vectorForce * Time.fixedDeltaTime;
        Vector3 gravity = Physics.gravity;
        float distance = 0;
        float time = 0;

        // The flight is stepped 150 times at the fixed physics step, which covers 3 s with Unity's
        // default of 0.02 s. Each step adds the curve force and gravity to the velocity and moves
        // the point. The height is floored at 0.1, and the curve force decays by 0.5 percent.
        for (int i = 0; i < trajLength; i++)
        {
            Vector3 lastPos = position;

            //Line Rendering
            if (trajectoryDebug)
            {
                trajLine.SetPosition(i, new Vector3(position.x, position.y, position.z));
            }

            velocity = velocity + vectorAdd + (gravity) * Time.fixedDeltaTime;
            position = position + velocity * Time.fixedDeltaTime;

            if (position.y < 0.1f)
            {
                position.y = 0.1f;
            }

            distance = distance + Vector3.Distance(lastPos, position);
            time = time + Time.fixedDeltaTime;

            //Simulate gravity etc.
            vectorForce *= 0.995f;

            vectorAdd = vectorForce * Time.fixedDeltaTime;

            Vector3 heading = position - lastPos;
            heading.Normalize();
            Ray ray = new Ray(lastPos, heading);
            RaycastHit hit = new RaycastHit();

            //We need to see if the ray collides with the keeper/their collider to make sure we aren't hitting anything else. 
            //Raycast returns false if we haven't provided a ray..
            bool rayCollide;

            if (heading.magnitude == 0)
            { 
                rayCollide = false;
            }
            else
            {
                // Collider.Raycast tests only this plane and reaches velocity.magnitude units from
                // the previous point. Every colliding step overwrites the hit data, so the stored
                // values come from the last of the 150 steps that reaches the plane.
                rayCollide = otherCollider.Raycast(ray, out hit, velocity.magnitude);
            }

            //Decide if there is a hit or not.
            if (rayCollide)
            {
                trajectoryData.hit = true;
                trajectoryData.timeToHit = time;
                trajectoryData.distanceToHit = distance;
                trajectoryData.hitPosition = hit.point;
            }
        }

        if (trajectoryData.hit)
        {
            if (trajectoryDebug)
            {
                //Create a sphere to act as the marker for the hitpoint.
                GameObject hitMarker = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                hitMarker.GetComponent<Collider>().enabled = false;
                hitMarker.transform.position = trajectoryData.hitPosition;
                hitMarker.transform.localScale = Vector3.one * 0.2f;
                Destroy(hitMarker, 2);
            }

            //Get the hit point of the ball in local space
            Vector3 localHitPoint = colliderHolder.transform.InverseTransformPoint(trajectoryData.hitPosition);

            //Modify to our needs
            float center = 0.4f;
            // With center at 0.4, outerEdges is (3.5 - 0.4) / 2 = 1.55, which puts the column
            // edges at 1.55, 0.4, -0.4 and -1.55. For example, xo 1.0 gives column 3, xo -0.2
            // gives column 2 and xo -2 gives column 0.
            float outerEdges = (3.5f - center) / 2;

            float xo = localHitPoint.x;

            if (xo >= outerEdges)
            {
                xSquare = 4;
            }
            else if (xo >= center)
            {
                xSquare = 3;
            }
            else if (xo >= -center)
            {
                xSquare = 2;
            }
            else if (xo >= -outerEdges)
            {
                xSquare = 1;
            }
            else
            {
                xSquare = 0;
            }

            // Clamp the range to integer values between 0-2.
            ySquare = Mathf.Clamp((int)localHitPoint.y, 0, 2);
        }
    }

    void Think()
    {
        if (currentBall == null)
        {
            return;
        }

        // Only AI shots and replays of stored data are handled here. For any other shot the keeper
        // stays in THINKING and never dives.
        if (!GameModeFunctions.currentBallScript.player.isAI && !GameModeFunctions.currentBallScript.isStoredData)
            return;

        if (!trajectoryData.hit)
        { 
            return;
        }

            bool randomChance = false;

        keeperInterpolate = false;
        keeperCatch = false;

        keeperUseLeftHand = false;

        //Let's find a suitable animation.
        string anim = animationList[xSquare, ySquare];

        //Get the length of the animation..
        float animLength = GetComponent<Animation>()[anim].length;

        // timeToHit counts down by frame time from the predicted flight time. The dive starts once
        // the remaining time is at most thinkTime times the clip length. For a 2 s clip with
        // thinkTime .26, that is 0.52 s before the predicted hit.
        trajectoryData.timeToHit -= Time.deltaTime;

        // When the ball is "in-range".. animate!
        if (trajectoryData.timeToHit <= animLength * thinkTime)
        {
            //Do we already have concrete data?
            if (keeperOverride)
            {
                // With stored data, a keeperCaught value of 1 keeps the computed cell and its
                // movement, while any other value swaps in the stored cell with no movement. The
                // catch and hand flags then come from whichever cell is used. If keeperGrid does
                // not hold exactly two values, all flags stay false and the computed cell's clip
                // plays.
                if (GameData.gameMode.currentPlayer.storedPlayerData.keeperGrid.Count == 2)
                {
                    //0 = not caught, 1 = caught...
                    if (GameData.gameMode.currentPlayer.storedPlayerData.keeperCaught == 1)
                    {
                        keeperInterpolate = (bool)animationDataList[xSquare, ySquare][0];
                    }
                    else
                    {
                        xSquare = (int)GameData.gameMode.currentPlayer.storedPlayerData.keeperGrid[0];
                        ySquare = (int)GameData.gameMode.currentPlayer.storedPlayerData.keeperGrid[1];

                        keeperInterpolate = false;
                    }

                    keeperCatch = (bool)animationDataList[xSquare, ySquare][1];
                    keeperUseLeftHand = (bool)animationDataList[xSquare, ySquare][2];
                }
            }
            else
            {
                // The roll decides whether the keeper goes for the computed cell with its table
                // flags.
                randomChance = RandomCatch();

                // Set the interpolation and catching information.
                if (randomChance || alwaysCatch)
                {
                    keeperInterpolate = (bool)animationDataList[xSquare, ySquare][0];
                    keeperCatch = (bool)animationDataList[xSquare, ySquare][1];

                    //Somehow this fixes things...
                    if (noCatchOverride)
                    {
                        keeperCatch = false;
                    }

                    //Check Collider, should we still be 'can catch'?
                    if (boxCollider.isTrigger)
                    {
                        // This applies even after a successful roll.
                        keeperCatch = false;
                    }

                    keeperUseLeftHand = (bool)animationDataList[xSquare, ySquare][2];
                }
                else
                {
                    //Don't create miss animations in pass gamemode
                    if (alwaysMiss == false)
                    {
                        // Have to build a custom list
                        List<int> missSquares = new List<int>() { 0, 1, 3, 4 };

                        // The hold column 2 is left out, so x is 0, 1, 3 or 4 and y is 0, 1 or 2.
                        // A catch column (1 or 3) that lands on row 0 is moved to row 1 or 2.
                        xSquare = missSquares[Random.Range(0, 4)];
                        ySquare = Random.Range(0, 3);

                        // There's NO way to catch missed middle/high input...
                        if (xSquare == 1 || xSquare == 3)
                        {
                            if (ySquare == 0)
                            {
                                ySquare = Random.Range(1, 3);
                            }
                        }
                    }
                }

                // The chosen cell is saved in the two-value form that the override branch reads
                // back, whether the shot is a catch or a miss.
                GameData.gameMode.currentPlayer.storedPlayerData.keeperGrid = new List<int>() { xSquare, ySquare };
            }

            anim = animationList[xSquare, ySquare];
            currentAnimation = anim;
            GetComponent<Animation>().Play(currentAnimation);
            GetComponent<Animation>().animatePhysics = true;
            // This restores the spawn facing that ActivateKeeper changed with LookAt.
            gameObject.transform.rotation = sourceRotation;

            // Update the state.
            state = State.DIVING;
        }
    }

    void Interpolate()
    {
        if (currentBall == null)
        {
            return;
        }

        if (!GameModeFunctions.currentBallScript.player.isAI && !GameModeFunctions.currentBallScript.isStoredData)
            return;

        if (!trajectoryData.hit)
        {
            return;
        }

        // Dynamically interpolate towards the appropriate target position.
        Vector3 relativeHands = keeperRightHand.position;

        if (keeperUseLeftHand)
        {
            relativeHands = keeperLeftHand.position;
        }

        // This is the offset from the keeper's root to the active hand. Subtracting it from the
        // target puts the hand, not the root, on the hit point.
        Vector3 relativeHandPosition = relativeHands - gameObject.transform.position;
        Vector3 velocity = currentBall.GetComponent<Rigidbody>().velocity;
        Vector3 heading = velocity.normalized;
        float magnitude = velocity.magnitude;

        Debug.DrawRay(currentBall.transform.position, heading * velocity.magnitude, Color.red);

        if (magnitude == 0.0f)
        {
            heading = Vector3.forward;
            magnitude = 0.01f;
        }

        // With these defaults the Lerp target is the current position, so the keeper holds still
        // until a branch below sets a target.
        Vector3 targetPosition = gameObject.transform.position;
        float lerpSpeed = Time.deltaTime;

        // Modify these values to alter the timing of normal animations.
        //Some sort of playback timing... delays keeper, while ball is moving
        float localRange = GetComponent<Animation>()[currentAnimation].time;
    
        // currentAnimation's playback time is in seconds. From 0.33 s, while the shot is
        // unresolved, the target is the hit point clamped to x between -3 and 3 and y between 0
        // and 2 in the plane's frame, at the plane's depth.
        if (localRange >= 0.33f && GameModeFunctions.currentBallScript.result == BallScript.Result.UNKNOWN && ballCaught == false)
        {   
            // Calculate the localPosition of the ball's collision against our animation.
            Vector3 localHitPoint = colliderHolder.transform.InverseTransformPoint(trajectoryData.hitPosition);

            // Clamp the x-axis to not move off the goalpost.
            localHitPoint.x = Mathf.Clamp(localHitPoint.x, -3.0f, 3.0f);

            // Clamp the y-axis to not go off the top.
            localHitPoint.y = Mathf.Clamp(localHitPoint.y, 0.0f, 2.0f);

            // Transform it back relative to the goal.
            localHitPoint = colliderHolder.transform.TransformPoint(localHitPoint);

            // Maintain depth.
            localHitPoint.z = colliderHolder.transform.position.z;

            // Subtract offset - towards middle!
            targetPosition = localHitPoint - relativeHandPosition;
            targetPosition.y = Mathf.Max(0.0f, targetPosition.y);

            // This factor is taken per frame from the cell's tuning value, for example .3 for a
            // dive or .1 for a hold, and is not scaled by frame time.
            lerpSpeed = (float)animationDataList[xSquare, ySquare][3];
        }

        // Modify these values to change end animation interpolation.
        //End animation.
        if (localRange > 1.0f || GameModeFunctions.currentBallScript.result != BallScript.Result.UNKNOWN || ballCaught == true)
        {
            // Past 1 s, or once the shot resolves or the ball is caught, the keeper settles to
            // ground level at its current x and z. The factor becomes 8 times the previous value.
            // Lerp clamps anything above 1, so 8 × .3 = 2.4 snaps the keeper at once.
            targetPosition = gameObject.transform.position;
            targetPosition.y = 0;
            lerpSpeed *= 8.0f;
        }

        // Interpolate to the target position.
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, targetPosition, lerpSpeed);
    }

    void CheckBallCatch()
    {
        if (currentBall == null)
        {
            return;
        }

        if (!GameModeFunctions.currentBallScript.player.isAI && !GameModeFunctions.currentBallScript.isStoredData)
            return;

        Vector3 relativeHands = keeperRightHand.position;

        if (keeperUseLeftHand)
        {
            relativeHands = keeperLeftHand.position;
        }

        float ballDistance = (relativeHands - currentBall.transform.position).magnitude;

        // Modify this value to determine the maximum distance that the ball can be caught from.
        if (ballDistance <= 0.55f)
        {
            // Nullify it's velocity.
            currentBall.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Making the ball kinematic stops physics from moving it while it rides with the hand.
            currentBall.GetComponent<Rigidbody>().isKinematic = true;

            // Set it to relative.
            if (keeperUseLeftHand)
            {
                currentBall.transform.parent = keeperLeftHand;
            }
            else
            {
                currentBall.transform.parent = keeperRightHand;
            }

            currentBall.transform.ResetExcludeScale();

            if (keeperUseLeftHand)
            {
                currentBall.transform.localPosition = new Vector3(-0.1f, -0.15f, -0.01f);
            }
            else
            {
                currentBall.transform.localPosition = new Vector3(-0.05f, -0.11f, 0.1f);
            }

            // Signal to the ball that it has been caught.
            GameModeFunctions.currentBallScript.BallCaught();
            // Setting ballCaught stops Interpolate from tracking the hit point and switches it to
            // its settling branch.
            ballCaught = true;
        }
    }

    /// <summary>
    /// ActivateKeeper clears every boost and restores thinkTime, so AddBoost must be called after
    /// it for a boost to last the shot. Pass mode does this itself. It also sets THINKING, and
    /// Think does nothing until CalculateTrajectory records a hit.
    /// </summary>
    public void ActivateKeeper()
    {
        //Reset!
        alwaysCatch = false;
        alwaysMiss = false;
        noCatchOverride = false;
        ballCaught = false;
        thinkTime = .26f;

        boxCollider.isTrigger = false;

        // Cache data.
        currentBall = GameModeFunctions.currentBall;
        currentBallScript = GameModeFunctions.currentBallScript;

        // Perform intial state actions.
        currentAnimation = gender + "KeeperGetReady";
        GetComponent<Animation>().Play(gender + "KeeperGetReady");

        if (GameData.gameMode.gameModeAsString != "Pass")
        {
            gameObject.transform.LookAt(currentBall.transform.position);
            // The keeper first looks at the ball, then turns half a turn about its vertical axis,
            // so its forward axis points away from the ball.
            gameObject.transform.Rotate(0.0f, 180.0f, 0.0f);
        }

        if (GameData.gameMode.gameModeAsString == "Pass")
        {
            AddBoost("PassHack");
        }

        // Begin logic.
        state = State.THINKING;
    }

    /// <summary>
    /// Returns true with a chance equal to the cell's base value, minus half the ball's
    /// curvePercentage, minus stupify, floored at 0. For a base of .9 and curvePercentage of .2,
    /// that is .9 - .1 - .27 = .53, or about 53 rolls in 100. With the practice stupify of .6, it
    /// falls to about 20.
    /// </summary>
    bool RandomCatch()
    {
        // Calculate a percentage chance / check for curve.
        float additionalNumber = 0.5f * currentBallScript.curvePercentage;

        if (additionalNumber > 0)
        {
            Debug.Log("We're adjusting the catchpercentage (-) with a float bonus of: " + additionalNumber);
        }

        float percentage = (float)animationDataList[xSquare, ySquare][4] - additionalNumber;

        // Let's stupify the keeper
        percentage = Mathf.Max(0.0f, percentage - stupify);

        int percentageValue = (int)(percentage * 100);

        int randomValue = Random.Range(1, 101);

        // A roll of 1 to 100 catches at or under percentageValue, so 0 never catches and 100 always does.
        if (randomValue <= percentageValue)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// All three boosts make the pelvis box a trigger and forbid a catch. PowerShot and WetGloves
    /// skip the roll, so the keeper still tracks the hit point, and PowerShot also shortens the
    /// reaction window. Unknown names change nothing.
    /// </summary>
    public void AddBoost(string aBoost)
    {
        switch (aBoost)
        {
            case "PowerShot":
                alwaysCatch = true;
                noCatchOverride = true;
                boxCollider.isTrigger = true;
                thinkTime = .1f;
                break;

            case "WetGloves":
                alwaysCatch = true;
                noCatchOverride = true;
                boxCollider.isTrigger = true;
                break;

            case "PassHack":
                alwaysMiss = true;
                noCatchOverride = true;
                boxCollider.isTrigger = true;
                break;
        }
    }

    public void DeactivateKeeper()
    {
        // Just set the state to done.
        state = State.DONE;
    }

    public void PlayResultAnimation(string aResult)
    {
    }

    /// <summary>
    /// Clearing keeperOverride means replay data must be requested again after each reset. The
    /// keeper also returns to its spawn pose in the idle clip.
    /// </summary>
    public void Reset()
    {
        keeperOverride = false;
        currentAnimation = gender + "KeeperIdle";
        GetComponent<Animation>().Play(gender + "KeeperIdle");
        transform.position = sourcePosition;
        transform.rotation = sourceRotation;
    }

    /// <summary>
    /// The collider holder is a separate root object, so it is destroyed here.
    /// </summary>
    public void DestroySpecifics()
    {
        Destroy(colliderHolder);
    }
}
