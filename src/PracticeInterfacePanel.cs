/*
 * Drives the in-practice display. Every frame it redraws five ball slots from the first player's
 * results list. On enable it sets the panel state, waits 0.2 seconds, shows the options panel and
 * activates the stadium target area for the current game mode. CallResultsPanel swaps this panel
 * for the results panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PracticeInterfacePanel : MonoBehaviour
{
	GameObject balls;
	
	
	
	void Awake()
	{
		this.balls = transform.Find("Balls").gameObject;
	}
	
	// Update is called once per frame
	void Update()
	{
		List<int> results = GameData.gameMode.players[0].playerData.results;
		for (int i = 1; i <= 5; i++)
		{
		    // Slot i reads results[i - 1]. With 3 results, balls 4 and 5 are dimmed to half alpha
		    // and their icons are hidden.
		    if (i > results.Count)
			{
				this.balls.transform.Find("Ball" + i).GetComponent<UISprite>().alpha = 0.5f;
				this.balls.transform.Find("Ball" + i + "/HitIcon").GetComponent<UISprite>().enabled = false;
			}
			else
			{
				this.balls.transform.Find("Ball" + i).GetComponent<UISprite>().alpha = 1f;
				this.balls.transform.Find("Ball" + i + "/HitIcon").GetComponent<UISprite>().enabled = true;
				// A result of 1 counts as a hit, and any other value shows the miss icon.
				if (results[i - 1] == 1)
				{
					this.balls.transform.Find("Ball" + i + "/HitIcon").GetComponent<UISprite>().spriteName = "HitIcon";
				}
				else
				{
					this.balls.transform.Find("Ball" + i + "/HitIcon").GetComponent<UISprite>().spriteName = "MissIcon";
				}
			}
		}
	}
	
	void OnEnable()
	{
		StartCoroutine(this.OnPracticeInterfacePanel());
	}
	
	IEnumerator OnPracticeInterfacePanel()
	{
		InterfaceScript._panel = InterfaceScript.curPanel.PRACTICEINTERFACE;
		yield return new WaitForSeconds(0.2f);
		Scripts.interfaceScript._optionsPanel.SetActive(true);
		// Modes other than CrossBar and FreeKick activate no target area.
		switch (GameData.gameMode.gameModeAsString)
		{
			case "CrossBar":
				GameObject.Find("Stadium_Prefab").transform.Find("CrossBarTargetArea").gameObject.SetActive(true);
				break;

			case "FreeKick":
				GameObject.Find("Stadium_Prefab").transform.Find("GoalTargetArea").gameObject.SetActive(true);
				break;
		}
	}
	
	public void CallResultsPanel()
	{
		Scripts.interfaceScript.OpenPanel(new GameObject[]
		{
			Scripts.interfaceScript._practiceResultsPanel
		});
		Scripts.interfaceScript.ClosePanel(new GameObject[]
		{
			Scripts.interfaceScript._practiceInterfacePanel
		});
	}
}
