using UnityEngine;

public static class Pause
{
	/// <summary>
	/// Freezes or unfreezes the game: the time scale and the listener volume, where pausing is
	/// allowed.
	/// </summary>
	public static void SetState(bool aState)
	{
		if (!Data.pausingAllowed) return;

		Data.pause = aState;
		Time.timeScale = aState ? 0.0f : 1.0f;
		AudioListener.volume = aState ? 0.0f : 1.0f;
		Debug.Log("[Pause] SetState(). Paused: " + aState);
	}
}
