/*
 * Time helpers that write and parse local date strings and format second counts as hours, minutes
 * and seconds; GetSecondsPassed also checks the main user's coin timestamp against a stored
 * encoded copy before measuring.
 */
using UnityEngine;
using System;
using System.Text;

public static class TimeManager
{
	public static string GetDateTimeAsString()
	{
		return DateTime.Now.ToString();
	}

	public static float GetSecondsPassed(string aDateTimeAsString)
	{
		// If the Base64 of coinTimeStamp plus a fixed suffix differs from timeStampReferral, the
		// coin timestamp is reset and the collect-coins button is pressed.
		byte[] bytes = Encoding.UTF8.GetBytes(SELLEREXUserManager.mainUser.profile.misc.coinTimeStamp+"SALT_PLACEHOLDER");
		string vResultCode = Convert.ToBase64String(bytes);
		if( vResultCode != SELLEREXUserManager.mainUser.timeStampReferral )
		{
			Debug.Log("CHECKING. TIMESTAMPREFERRALL: "+SELLEREXUserManager.mainUser.timeStampReferral);
			SELLEREXUserManager.mainUser.SetCoinTimeStamp();
			Scripts.interfaceScript.OnButton("CollectCoinsButton");
		}
		aDateTimeAsString = aDateTimeAsString.Replace("_", " ");
		// Parsing uses the current culture, like the format GetDateTimeAsString writes;
		// underscores are turned back into spaces first.
		DateTime vPastDateTime = Convert.ToDateTime(aDateTimeAsString);
		DateTime vNow          = DateTime.Now;
		return (float)(vNow - vPastDateTime).TotalSeconds;
	}

	public static float GetMinutesPassed(string aDateTimeAsString)
	{
		aDateTimeAsString = aDateTimeAsString.Replace("_", " ");
		DateTime vPastDateTime = Convert.ToDateTime(aDateTimeAsString);
		DateTime vNow          = DateTime.Now;
		return (float)(vNow - vPastDateTime).TotalMinutes;
	}

	public static string GetFormatedStringFromSeconds(float aSeconds)
	{
		// Only the hours component is shown, so whole days drop out: 3725 seconds gives 01:02:05,
		// and 90000 seconds (one day, one hour) gives 01:00:00.
		TimeSpan timeSpan = TimeSpan.FromSeconds(aSeconds);
		string hours   = (timeSpan.Hours < 10) ? "0" + timeSpan.Hours.ToString() : timeSpan.Hours.ToString();
		string minutes = (timeSpan.Minutes < 10) ? "0" + timeSpan.Minutes.ToString() : timeSpan.Minutes.ToString();
		string seconds = (timeSpan.Seconds < 10) ? "0" + timeSpan.Seconds.ToString() : timeSpan.Seconds.ToString();
		return hours + ":" + minutes + ":" + seconds;
	}
}
