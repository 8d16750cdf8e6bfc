// Stand-in for the Chartboost ads SDK: an ad service, not rebuilt. No ad is ever available.
namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		private readonly string _name;
		private CBLocation(string name) { _name = name; }
		public static readonly CBLocation MainMenu = new CBLocation("Main Menu");
		public static readonly CBLocation GameOver = new CBLocation("Game Over");
		public static readonly CBLocation LevelComplete = new CBLocation("Level Complete");
		public override string ToString() { return _name; }
	}

	public static class Chartboost
	{
		public static bool hasInterstitial(CBLocation location) { return false; }
		public static bool hasRewardedVideo(CBLocation location) { return false; }
		public static void showInterstitial(CBLocation location) { }
		public static void showRewardedVideo(CBLocation location) { }
	}
}
