// Stand-in for the Google Mobile Ads SDK: the types its interface files name; an ad service, not rebuilt.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest { }
	public class AdSize { }
	public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
	public class CustomNativeEventArgs : EventArgs { }
}
