/*
 * Spawns a glove effect on the ball the first time a collider whose name contains PlayerPelvis
 * enters this object's trigger, and removes both effect and component when DestroyBoost runs.
 */
using UnityEngine;

public class WetGloves : MonoBehaviour {

    public BallScript ballscript;

    public bool effectActivated;
    public GameObject boostEffect;

    

	// Use this for initialization
	public void Initialize(BallScript aBallScript) {

        ballscript = aBallScript;

	}
	
	// Update is called once per frame
	void Update () {

    
	}

    void BallKicked()
    {
        
    }

    void DestroyBoost()
    {
        
        // boostEffect is still null if the trigger never fired.
        UnityEngine.Object.Destroy(this.boostEffect);
        UnityEngine.Object.Destroy(this);
    }

    void OnTriggerEnter(Collider collider)
    {
        Debug.Log(collider.name);
        // effectActivated makes the effect spawn only once, and names match by substring.
        if (collider.name.Contains("PlayerPelvis") && !this.effectActivated)
        {
            
            this.effectActivated = true;
            this.boostEffect = Loader.LoadGameObject("Shared", "Effects/PlayerBoostWetGloves_PS");
            this.boostEffect.transform.ResetTo(this.ballscript.gameObject);
        }
    }

}
