/*
 * Gives a wall defender a body collider and an idle animation, then reacts when the ball strikes
 * it. OnCollisionEnter converts the contact to local space, and HitDefender picks a head, torso or
 * groin clip by height and sets the shared PlayerManager.defenderHit flag, so later strikes are
 * ignored while that flag stays true. Update counts the hit clip down and fades back to a random
 * idle. With the cheat flag and explodingHead, a head hit also shrinks the neck bone and spawns an
 * effect that LateUpdate keeps at the neck.
 */
using UnityEngine;

public class DefenderScript : MonoBehaviour {

    public string gender;
    public int defender;

    //Animations
    public string currentAnimation;
    public float animationLength;
    public bool hit;
    public bool explodingHead;

    public Transform neck;
    public GameObject guts;
    public bool headHit;

    public bool hitAnimations = true;
	
    /*
     * 
     * INITIALIZE FUNCTIONS
     * 
     */

    public void Initialize(string aGender)
    {
        gender = aGender;
        defender = PlayerManager.defenders.Count + 1;

        // The capsule is 1.8 tall and centred at 0.9, so it runs from local y 0 up to 1.8, which
        // the height bands in HitDefender are measured against.
        gameObject.AddComponent<CapsuleCollider>().center = new Vector3(0, .9f, 0);
        gameObject.GetComponent<CapsuleCollider>().radius = .22f;
        gameObject.GetComponent<CapsuleCollider>().height = 1.8f;

        // Random.Range with ints excludes the upper bound, so this picks DefenderIdle1, 2 or 3.
        PlayAnimation("DefenderIdle" + Random.Range(1, 4));
    }

    /*
     * 
     * UPDATE FUNCTIONS
     * 
     */ 

    void Update()
    {
        //Animations
        if (hit)
        {
            animationLength -= Time.deltaTime;

            // The fade back to idle starts when 0.05 s of the recorded clip length remains, which
            // matches the 0.05 s crossfade time.
            if (animationLength - .05f <= 0)
            {
                CrossFadeAnimation("DefenderIdle" + Random.Range(1, 4), .05f);
                hit = false;
            }
        }
    }

    void LateUpdate()
    {
        //Animations
        if (headHit)
        {
            // LateUpdate runs after the animation has been applied for the frame, so the scale set
            // here overrides the animated neck scale every frame and the head stays hidden.
            neck.transform.localScale = new Vector3(.01f, .01f, .01f);

            if (guts != null)
            {
                guts.transform.position = neck.transform.position;
            }
        }
    }

    /*
     *
     * ANIMATION FUNCTIONS
     * 
     */ 

    // Basic animation methods.
    public void PlayAnimation(string anAnimation)
    {
        PlayAnimation(anAnimation, 0);
    }

    public void PlayAnimation(string anAnimation, float anOffset)
    {
        //We always request a single animation without gender prefixed, because this is faster, and easier to change.
        currentAnimation = gender + anAnimation;
        animationLength = GetComponent<Animation>()[currentAnimation].length;
        GetComponent<Animation>().Play(currentAnimation);
        // Setting time after Play starts the clip that many seconds in, while animationLength
        // still holds the full clip length.
        GetComponent<Animation>()[currentAnimation].time = anOffset;
    }

    public void CrossFadeAnimation(string anAnimation)
    {
        CrossFadeAnimation(anAnimation, .1f);
    }

    public void CrossFadeAnimation(string anAnimation, float aFadeTime)
    {
        currentAnimation = gender + anAnimation;
        animationLength = GetComponent<Animation>()[currentAnimation].length;
        GetComponent<Animation>().CrossFade(currentAnimation, aFadeTime);
    }

    void OnCollisionEnter(Collision collision)
    {
        Vector3 hitPoint = collision.contacts[0].point;
        Vector3 localHitPoint = gameObject.transform.InverseTransformPoint(hitPoint);

        if (hitAnimations && !PlayerManager.defenderHit)
        {
            float ballSpeed = GameModeFunctions.currentBall.GetComponent<Rigidbody>().velocity.magnitude;

            Debug.Log(defender + " - " + ballSpeed);
            HitDefender(localHitPoint);
        }
    }

    /// <summary>
    /// The bands use local y: 1.5 and above is the head, 1 to 1.5 the torso, and 0.7 to 1 the
    /// groin. A hit below 0.7, such as y 0.4, plays no clip but still sets both flags, so Update
    /// counts down whatever animationLength was last recorded before it fades to idle.
    /// </summary>
    void HitDefender(Vector3 hitPoint)
    {
        //Check where ball has hit the defender.
        if (hitPoint.y >= 1.5f)
        {
            PlayAnimation("DefenderHitHead", .08f);

            if (explodingHead && Data.cheats)
            {
                ExplodeHead();
            }
        }
        else if (hitPoint.y >= 1f)
        {
            PlayAnimation("DefenderHitTorso", .04f);
        }
        else if (hitPoint.y >= .7f && hitPoint.y < 1)
        {
            PlayAnimation("DefenderHitGroin", .05f);
        }

        PlayerManager.defenderHit = true;
        hit = true;
    }

    void ExplodeHead()
    {
        headHit = true;

        if (gender == "Male")
        {
            neck = GenericFunctions.Search(transform, "SoccerPlayerNeck");
        }
        else
        {
            neck = GenericFunctions.Search(transform, "FemaleSoccerPlayerNeck");
        }

        neck.transform.localScale = new Vector3(.01f, .01f, .01f);

        guts = Loader.LoadGameObject("Shared", "Effects/BloodGib1_PS");
        Destroy(guts, 2);
    }
}
