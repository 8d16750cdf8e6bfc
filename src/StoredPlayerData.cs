/*
 * Holds the recorded values of one shot, with local and UTC creation times stamped in the
 * constructor and every list and vector set, so a new record has no null collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoredPlayerData
{
	public string timeStamp;
	public string timeStampUTC;
	public int duration;
	public float xOffset;
	public float yOffset;
	public float effect;
	public float shotTime;
	public float totalTime;
	public int keeperCaught;
	public int hit;
	public int score;
	public List<string> boosts;
	public Vector3 force;
	public Vector3 effectForce;
	public List<int> keeperGrid;
	public List<string> cards;

	public StoredPlayerData()
	{
		// Day and month without leading zeros, then 24-hour time to the millisecond.
		timeStamp = DateTime.Now.ToString("d-M-yyyy HH:mm:ss.fff");
		timeStampUTC = DateTime.UtcNow.ToString("d-M-yyyy HH:mm:ss.fff");
		boosts = new List<string>();
		force = Vector3.zero;
		effectForce = Vector3.zero;
		keeperGrid = new List<int>();
		cards = new List<string>();
	}
}
