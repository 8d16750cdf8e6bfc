/*
 * Adds a colored particle trail to a ball. Initialize loads the trail effect, parents it to this
 * object with emission off, and colors it by a percentage. Update switches emission on while the
 * component is active, and DeactivateBoost turns it off for good.
 */
using UnityEngine;

public class DefaultTrail : MonoBehaviour {

    public BallScript ballscript;
    public GameObject effect;

    bool isActive = true;

	// Use this for initialization
	public void Initialize(BallScript aBallScript, float aPerc) {

        ballscript = aBallScript;

        this.effect = Loader.LoadGameObject("Shared", "Effects/FootballTrail_PS");
        this.effect.transform.parent = this.gameObject.transform;
        this.effect.transform.Reset();

        // Emission starts off; the first Update after Initialize turns it on.
        this.effect.GetComponent<ParticleSystem>().enableEmission = false;

        Color color = new Color(246f / 255f, 232f / 255f, 112f / 255f);

        // Later tests override earlier ones: below 0.45 the first color stays, 0.45 up to 0.70
        // gives orange, and 0.70 or more gives red; e.g. 0.8 passes both tests and ends red.
        if (aPerc >= 0.45f) color = new Color(255f / 255f, 115f / 255f, 0f / 255f);
        if (aPerc >= 0.70f) color = new Color(255f / 255f, 20f / 255f, 0f / 255f);

        this.effect.GetComponent<ParticleSystem>().startColor = color;


	}
	
	// Update is called once per frame
	void Update () {

        // Once DeactivateBoost clears isActive, Update never turns emission back on.
        if (!isActive) return;

        if (!effect.GetComponent<ParticleSystem>().enableEmission) {
            effect.GetComponent<ParticleSystem>().enableEmission = true;
        }
        

	}

    void DeactivateBoost() {
        this.effect.GetComponent<ParticleSystem>().enableEmission = false;
        this.isActive = false;
    }

    void Destroy() {

    }

    



}
