/*
 * Gives an icon the random look of an opponent once, at Start. It sets a team background, a female
 * or male head variant and a shirt number. When the parent has NameLabel and LevelLabel children,
 * it also sets the name Opponent and a random level.
 */
using UnityEngine;

public class RandomIcon : MonoBehaviour
{
	private UISprite background;

	private UISprite avatar;

	private UILabel number;

	private UILabel nameLabel;

	private UILabel levelLabel;

	
	void Awake()
	{
		this.background = transform.Find("Background").GetComponent<UISprite>();
		this.avatar = transform.Find("Face").GetComponent<UISprite>();
		this.number = transform.Find("Number").GetComponent<UILabel>();
		this.nameLabel = transform.parent.transform.Find("NameLabel")?.GetComponent<UILabel>();
		this.levelLabel = transform.parent.transform.Find("LevelLabel")?.GetComponent<UILabel>();
	}
	
	void Start()
	{
		this.SetIcon();
	}
	
	public void SetIcon()
	{
		// Integer Random.Range excludes its upper bound, so teams index 0 is never picked and the
		// index runs from 1 to Count - 1.
		this.background.spriteName = "Team" + CustomizePlayerPanel.teams[Random.Range(1, CustomizePlayerPanel.teams.Count)] + "Icon";
		// Range(1, 3) yields 1 or 2, which gives an even head-type split and variant 1 or 2. The
		// shirt number runs from 1 to 98 and the level from 1 to 9.
		if (Random.Range(1, 3) == 1)
		{
			this.avatar.spriteName = "HeadFemaleCaucasian" + Random.Range(1, 3) + "Icon";
		}
		else
		{
			this.avatar.spriteName = "HeadMaleCaucasian" + Random.Range(1, 3) + "Icon";
		}
		this.number.text = Random.Range(1, 99).ToString();
		if (this.nameLabel != null)
		{
			this.nameLabel.text = "Opponent";
		}
		if (this.levelLabel != null)
		{
			this.levelLabel.text = Random.Range(1, 10).ToString();
		}
	}
}
