/*
 * Slows game time and audio pitch until the ball is kicked, then speeds back up and removes
 * itself. Initialize aims Time.timeScale at 0.25. Each Update steps timeScale toward targetTime
 * and copies it onto the pitch of the GameAudio object's AudioSources. BallKicked moves the target
 * to 1, and reaching it calls DestroyBoost.
 */
using UnityEngine;

public class SlowMotion : MonoBehaviour {

    public BallScript ballscript;
    public GameObject gameAudio;

    public float currentTime;
    public float targetTime;
    public bool timeDown;

	// Use this for initialization
	public void Initialize(BallScript aBallScript) {

        ballscript = aBallScript;
        // Update needs an object named GameAudio to exist when Initialize runs.
        gameAudio = GameObject.Find("GameAudio");

        this.currentTime = Time.timeScale;
        this.targetTime = 0.25f;
        this.timeDown = true;
        
	}
	
	// Update is called once per frame
	void Update () {

        float currentTime = Time.timeScale;

        if (currentTime != targetTime) {
            AudioSource[] audioSources = gameAudio.GetComponents<AudioSource>();
            foreach (AudioSource s in audioSources)
            {
                s.pitch = currentTime;
            }
        }

        if (timeDown) {
            // Falls 1% per frame, clamped at the target, e.g. from 1.0 it takes 138 frames to
            // reach 0.25.
            currentTime = Mathf.Max(targetTime, currentTime * 0.99f);
            Time.timeScale = currentTime;
        }
        else {
            // Rises 8% per frame, e.g. from 0.25 it reaches 1 on the 19th frame.
            currentTime = Mathf.Min(targetTime, currentTime * 1.08f);
            Time.timeScale = currentTime;
        }

        
        // The clamp assigns targetTime exactly, so this equality test is reliable.
        if (currentTime == targetTime && !timeDown) {
            this.DestroyBoost();
        }
        
	}

    void BallKicked()
    {
        this.timeDown = false;
        targetTime = 1f;
    }

    void DestroyBoost() {

        // Restores normal time and pitch before the component is removed.
        Time.timeScale = 1f;

        AudioSource[] audioSources = gameAudio.GetComponents<AudioSource>();
        foreach (AudioSource s in audioSources)
        {
            s.pitch = 1f;
        }

        UnityEngine.Object.Destroy(this);
    }
}
