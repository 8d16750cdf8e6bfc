/*
 * Shows a fire effect on a kicked ball. Initialize loads the effect with every child particle
 * system silent, and Update moves it to this object's position each frame without parenting it.
 * BallKicked starts all emitters, and DestroyBoost stops them and removes both effect and
 * component.
 */
using UnityEngine;

public class PowerShot : MonoBehaviour {

    public BallScript ballscript;
    public GameObject effect;
    

    // Use this for initialization
    public void Initialize(BallScript aBallScript) {

        ballscript = aBallScript;

        this.effect = Loader.LoadGameObject("Shared", "Effects/FootBallFire_PS"); ;

        foreach (ParticleSystem p in effect.GetComponentsInChildren<ParticleSystem>())
        {
            p.enableEmission = false;
        }

	}
	
	// Update is called once per frame
	void Update () {

        effect.transform.position = this.gameObject.transform.position;        

	}

    void BallKicked() {


        foreach (ParticleSystem p in effect.GetComponentsInChildren<ParticleSystem>())
        {
            p.enableEmission = true;
        }

    }

    void DestroyBoost() {

        foreach (ParticleSystem p in effect.GetComponentsInChildren<ParticleSystem>())
        {
            p.enableEmission = false;
        }

        // The effect object is destroyed 2 seconds later so particles already emitted can finish,
        // while the component goes at once.
        UnityEngine.Object.Destroy(this.effect, 2f);
        UnityEngine.Object.Destroy(this);
    }


}
