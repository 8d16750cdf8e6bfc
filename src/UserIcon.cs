/*
 * Draws a player's team badge, head, shirt number and optional name, level and experience bar,
 * refreshing every frame. SetIcon picks the user for the SELLEREXUser slot unless tickerDetails is
 * set, and blanks the icon through SetEmptyIcon when no user is ready; otherwise it fills every
 * part. With useNorronorAvatar set, it first builds a texture copy of the face once, then swaps
 * that copy's texture as needed.
 */
using UnityEngine;
using System;

public class UserIcon : MonoBehaviour 
{
  Transform parent;
  public SELLEREXUserDetails userDetails;
  /// <summary>
  /// Slot in SELLEREXUserManager.users; slot 1 always shows mainOpponent instead.
  /// </summary>
  [Range(0, 7)]
  public int SELLEREXUser;
  public UISprite background;
  public UISprite avatar;
  public UILabel number;
  public UILabel nameLabel, levelLabel;
  public GameObject expFill, star;

  /// <summary>
  /// True after a full SetIcon; while it is set, a user still inProgress keeps the drawn icon
  /// instead of being blanked.
  /// </summary>
  bool setOnce;
  public bool useNorronorAvatar = true;
  public bool norronorAvatarSetup;
  public GameObject norronorAvatar;
  public UITexture avatarTexture;
	public Texture2D avatarDefault;
  /// <summary>
  /// When true, SetIcon does no lookup and draws whatever userDetails was assigned from outside.
  /// </summary>
  public bool tickerDetails;

  void Awake()
  {
    parent = transform.parent;
    background = transform.Find("Background").GetComponent<UISprite>();
    avatar = transform.Find("Face").GetComponent<UISprite>();
    number = transform.Find("Number").GetComponent<UILabel>();

    // Name, star, level and exp bar are siblings under the parent and may be absent; each later
    // use checks for null.
    Transform child = parent.Find("NameLabel");
    if(child){ nameLabel = child.GetComponent<UILabel>(); }

    child = parent.Find("Star");
    if(child){ star = child.gameObject; }

    child = parent.Find("LevelLabel");
    if(child){ levelLabel = child.GetComponent<UILabel>(); }
    
    child = parent.Find("ExpFill");
    if(child){ expFill = child.gameObject; }

    
    SetEmptyIcon();
  }

  void Update()
  {
    // Polled every frame, so changes to users or mainOpponent show without any other call.
    SetIcon();
  }

  public void SetIcon()
  {

    if(!tickerDetails){

      // A slot past the end of the list keeps the previous userDetails.
      if(SELLEREXUserManager.users.Count > SELLEREXUser)
      {
        userDetails = SELLEREXUserManager.users[SELLEREXUser];
      }
      if(SELLEREXUser == 1)
      {
        userDetails = SELLEREXUserManager.mainOpponent;
      }

      if(userDetails == null || (userDetails.inProgress && !setOnce))
      {
        SetEmptyIcon();     return;
      }

    }

    //automatic setup for norronor avatar and update avatar accordingly
    if(useNorronorAvatar)
    {
      if(!norronorAvatarSetup)
      {
        SetupNorronorAvatar();
      }

      // Comparing first avoids reassigning the texture on every frame.
      if(userDetails.norronorAvatarAvailable)
      {
         if(avatarTexture.mainTexture != userDetails.norronorAvatar)
           avatarTexture.mainTexture = userDetails.norronorAvatar;
      }
      else
      {
        if(avatarTexture.mainTexture != avatarDefault)
        {
    	    avatarTexture.mainTexture = avatarDefault;	//set default copy of avatar
        }
      }
    }
    
    // Sprite names are built from profile fields; for example, team 3 gives Team3Icon.
    background.spriteName = "Team" + userDetails.profile.team + "Icon";
    avatar.spriteName = "Head" + userDetails.profile.gender + userDetails.profile.skin+ "Icon";
    number.text = userDetails.profile.number.ToString();

    UISprite parentSprite = parent.gameObject.GetComponent<UISprite>();

    if(parentSprite != null){ parentSprite.enabled = true;}

    if(nameLabel != null){ nameLabel.gameObject.SetActive(true); nameLabel.text = userDetails.profile.nick_name; }
    if(levelLabel != null){ 
      if(star != null){ star.SetActive(true); }
      levelLabel.gameObject.SetActive(true); levelLabel.text = userDetails.profile.level.ToString(); 
    }
    // The level progress value becomes the bar's x scale.
    if(expFill != null){ expFill.SetActive(true); expFill.transform.localScale = new Vector3(SELLEREXUserManager.GetLevelProgressFloat(userDetails), 1, 1); }

    setOnce = true;

  }

  public void SetEmptyIcon()
  {
    background.spriteName = "None";
    avatar.spriteName = "None";
    number.text = " ";
    if(nameLabel != null){ nameLabel.text = " ";  }
    if(levelLabel != null){ levelLabel.text = " ";  }
    if(star != null){ star.SetActive(false); }

    UISprite parentSprite = parent.gameObject.GetComponent<UISprite>();

    if(parentSprite != null){ parentSprite.enabled = false;}

    setOnce = false;
  }

  public void SetupNorronorAvatar()
  {
    // Clones the face object to copy its position, rotation and scale, then replaces its UISprite
    // with a UITexture drawn one depth above at the same size.
    norronorAvatar = Instantiate(avatar.gameObject) as GameObject;
    norronorAvatar.name = "NorronorAvatar";
    norronorAvatar.transform.parent = gameObject.transform;
    norronorAvatar.transform.localPosition = avatar.gameObject.transform.localPosition;
    norronorAvatar.transform.localRotation = avatar.gameObject.transform.localRotation;
    norronorAvatar.transform.localScale = avatar.gameObject.transform.localScale;
    Destroy(norronorAvatar.GetComponent<UISprite>());
    
    avatarTexture = norronorAvatar.gameObject.AddComponent<UITexture>();
    avatarTexture.depth = avatar.depth + 1;
    avatarTexture.width = avatar.width;
    avatarTexture.height = avatar.height;

    avatarDefault = Loader.LoadTexture("Shared" , "Misc/AvatarDefault") as Texture2D;

    norronorAvatarSetup = true;
  }

   public void DestroyNorronorAvatar()
  {
    if(useNorronorAvatar )
      Destroy(norronorAvatar);
  }
  

}
