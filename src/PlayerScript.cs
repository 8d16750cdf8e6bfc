using UnityEngine;

/// <summary>
/// The kicker model's animations, by gender: the kick, the reaction to a result, idle and the
/// end of the game.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public string gender = "Male";

	/// <summary>
	/// aMode 1, 2 or 3 by the height of the shot.
	/// </summary>
	public void KickAnimation(int aMode)
	{
		Play("PlayerKick" + aMode);
	}

	/// <summary>
	/// aResult is "HIT", "MISS" or "TIMEOUT".
	/// </summary>
	public void ResultAnimation(string aResult)
	{
		Play(aResult == "HIT" ? "PlayerCheer" : "PlayerDisappointed");
	}

	public void IdleAnimation()
	{
		Play("PlayerIdle" + Random.Range(1, 4));
	}

	public void EndGameAnimation(bool aWon, bool aTournament)
	{
		if (!aWon)
			Play("PlayerLose");
		else
			Play(aTournament ? "PlayerTournamentWin" : "PlayerWin");
	}

	private void Play(string anAnimation)
	{
		GetComponent<Animation>().Play(gender + anAnimation);
	}
}
