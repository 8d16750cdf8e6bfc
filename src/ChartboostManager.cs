/*
 * Registers itself as Scripts.chartboost on Awake and polls the SDK every frame so
 * hasRewardedVideo reflects whether a GameOver rewarded video is ready. The show methods ask the
 * SDK for availability first and log instead of showing when nothing is loaded.
 */
using ChartboostSDK;
using UnityEngine;

/// <summary>
/// The game's side of the Chartboost ads: interstitials and the rewarded video.
/// </summary>
public class ChartboostManager : MonoBehaviour
{
	public bool forceShowInterstitial = false;
	public bool hasRewardedVideo = false;

	private void Awake()
	{
		Scripts.chartboost = this;
	}

	private void Update()
	{
		hasRewardedVideo = Chartboost.hasRewardedVideo(CBLocation.GameOver);
	}

	public void ShowInterstitial(CBLocation aLocation)
	{
		if (Chartboost.hasInterstitial(aLocation))
			Chartboost.showInterstitial(aLocation);
		else
			Debug.Log("[ChartboostManager] ShowInterstitial(). No interstitial at " + aLocation);
	}

	public void ShowVideo()
	{
		if (Chartboost.hasRewardedVideo(CBLocation.GameOver))
			Chartboost.showRewardedVideo(CBLocation.GameOver);
		else
			Debug.Log("[ChartboostManager] ShowVideo(). No rewarded video.");
	}
}
