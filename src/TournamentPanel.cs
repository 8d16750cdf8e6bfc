/*
 * Shows a ten-tournament carousel in which the selected tournament sits in the middle of a row of
 * buttons, and arrow presses slide the row one step left or right. OnEnable counts the unlocked
 * tournaments, restores the last selected index and starts OnTournamentPanel, which after a short
 * wait starts BuildTournamentButtons. BuildTournamentButtons turns the arrow colliders off,
 * derives positiveIndex and hands each new clone to BuildButtons. BuildButtons fills the clone
 * from the shared tournament data, starts the slide tweens and hooks DestroyLast to the end of the
 * slide. DestroyLast removes the button that left the row and turns the arrows back on, so a
 * rebuild must finish before the next press can start one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TournamentPanel : MonoBehaviour
{
  public GameObject TournamentButtonPrefab;

    //Colliders

    BoxCollider _leftButtonCollider;
    BoxCollider _leftTournamentButtonCollider;
    BoxCollider _rightButtonCollider;
    BoxCollider _rightTournamentButtonCollider;

    //Buttons
    UIButton _playButton;

    //Stats
    UILabel _costLabel;

    //Tournament values
    int unlocked;
    /// <summary>
    /// Raw selection counter that the arrows move with no bounds, so it may go below zero or past
    /// count; IndexModulo wraps it.
    /// </summary>
    int index = -1;
    /// <summary>
    /// index wrapped into 0..count-1; slot i of the row shows tournament (positiveIndex + i) %
    /// count + 1, so button names run from 1 to count.
    /// </summary>
    int positiveIndex;
    int count = 10;

    /// <summary>
    /// Number of the tournament in the middle slot, rewritten on every BuildButtons call; being
    /// static, one value is shared by all instances.
    /// </summary>
    public static int _currentTournament;

    /// <summary>
    /// Rotation tween of the middle (selected) button, found again after each rebuild;
    /// ToggleHowToPlay turns it when the how-to panel opens or closes.
    /// </summary>
    TweenRotation _middleButton;
    TweenRotation _howToPlayBadge;

    /// <summary>
    /// Both flags are set together by ToggleHowToPlay; willButtonClose decides whether HowToButton
    /// opens or closes the panel on the next press.
    /// </summary>
    bool isHowToOpen;
    bool willButtonClose;

    /// <summary>
    /// Overwritten by BuildButtons for each clone, then set back to the middle tournament at the
    /// end of BuildTournamentButtons.
    /// </summary>
    public Dictionary<string, DicEntry> tournamentData;

    /// <summary>
    /// Direction of the last move: true (Right pressed) slides the row left, false slides it right.
    /// </summary>
    public bool _forward = true;

    Color _shieldFrontColor = new Color(0f, 0.5f, 0.8f);
    Color _shieldBackColor = new Color(1f, 0.8f, 0f);

  void Awake()
  {

    _leftButtonCollider = GameObject.Find("TournamentPanel/LeftButton").GetComponent<BoxCollider>();
    _leftTournamentButtonCollider = GameObject.Find("TournamentPanel/LeftTournamentButton").GetComponent<BoxCollider>();
    _rightButtonCollider = GameObject.Find("TournamentPanel/RightButton").GetComponent<BoxCollider>();
    _rightTournamentButtonCollider = GameObject.Find("TournamentPanel/RightTournamentButton").GetComponent<BoxCollider>();
    _playButton = GameObject.Find("PlayTournamentButton").GetComponent<UIButton>();
    _costLabel = GameObject.Find("PlayTournamentButton").transform.Find("CostLabel").GetComponent<UILabel>();

  }

  void OnEnable()
  {

    unlocked = GetUnlockedTournaments();
    // The index is kept in TournamentManager, so reopening the panel shows the last selection;
    // OnButton writes it back after each press.
    index = TournamentManager.lastSelectedTournament;
    _forward = true;

    InterfaceScript.DestroyDynamics("TournamentDynamic");
    InterfaceScript.PlayTweensInChildren(this.gameObject);

    Scripts.interfaceScript.newsTickerPanelScript.StopNewsSequence();

    StartCoroutine(OnTournamentPanel());

  }

  /// <summary>
  /// Counts tournaments whose UnlockLevel is at or below the main user's level; for example, unlock
  /// levels 1, 1, 3 and 5 with user level 3 give 3. BuildButtons treats tournament numbers up to
  /// this count as unlocked.
  /// </summary>
  int GetUnlockedTournaments(){

    int amnt = 0;
    int unlockLevel;
    Dictionary<string, DicEntry> dic;

    foreach(string tournament in Data.Shared["Tournaments"].d.Keys){

      dic = Data.Shared["Tournaments"].d[tournament].d;
      unlockLevel = dic["UnlockLevel"].i;


      if(SELLEREXUserManager.mainUser.profile.level >=  unlockLevel){
        amnt++;
      }

    } //end foreach

    return amnt;

  } //end function

  public IEnumerator OnTournamentPanel()
  {

    InterfaceScript._panel = InterfaceScript.curPanel.TOURNAMENT;

    yield return new WaitForSeconds(0.2f);
    CameraManager.activeCameraScript.mimic.target = GameObject.Find("MenuCamera_Dummy");

    // Cached here because ToggleHowToPlay sets the badge tween's delay.
    _howToPlayBadge = Scripts.interfaceScript._howToPlayPanel.GetComponent<TweenRotation>();

    Scripts.interfaceScript._optionsPanel.SetActive(true);

    StartCoroutine(BuildTournamentButtons());

    Scripts.interfaceScript.newsTickerPanelScript.StartNewsSequence("Tournament", true);

  }

    public void OnTweenFinish()
    {

    }

    void OnButton(GameObject _btn)
    {
      OnButton(_btn.name);
    }

    /// <summary>
    /// Every name, including names the switch does not match, ends by storing index and playing the
    /// select sound.
    /// </summary>
    void OnButton(string _btnName)
    {

      switch(_btnName) {

        case "BackButton":

          ToggleHowToPlay(false);

          break;

        case "HowToButton":

          ToggleHowToPlay(!willButtonClose);

          break;

        // Left and Right close the how-to panel, move index by one and rebuild; the rebuild keeps
        // the arrow buttons disabled until the slide ends.
        case "LeftButton":case "LeftTournamentButton":

          ToggleHowToPlay(false);
          _forward = false;
          index--;
          StartCoroutine(BuildTournamentButtons());
          
          break;

        case "RightButton":case "RightTournamentButton":

          ToggleHowToPlay(false);
          _forward = true;
          index++;
          StartCoroutine(BuildTournamentButtons());

          break;

      }//end switch

      TournamentManager.lastSelectedTournament = index;

      Scripts.audioManager.PlaySFX("Interface/Select");

    } //end funciton

    /// <summary>
    /// ResetRotation is added as a one-shot callback on every call, so the middle button's rotation
    /// and delay are zeroed once its tween ends.
    /// </summary>
    void ToggleHowToPlay(bool open)
    {

      EventDelegate.Add(_middleButton.onFinished, new EventDelegate.Callback(ResetRotation), true);

      // Closing while already closed snaps the middle button back without playing it, closes the
      // how-to panel and turns the information panel's buttons on.
      if(!isHowToOpen && !open){

        Debug.Log("debugged with BOTH closed!", null);
        _middleButton.delay = 0f;
        _middleButton.from.y = 0f;
        _middleButton.to.y = 0f;
        _middleButton.ResetToBeginning();
        _howToPlayBadge.delay = 0f;
        Scripts.interfaceScript.ClosePanel(new GameObject[]{ Scripts.interfaceScript._howToPlayPanel });
        Scripts.interfaceScript.ToggleButtonsInPanel(!open, new GameObject[]{ Scripts.interfaceScript._informationPanel });
        return;

      }

      // Opening turns the middle button to -90 on y at once and delays the badge by 0.2s; closing
      // plays the button back from -90 after a 0.2s delay with no badge delay, so the badge moves
      // first.
      if(open){

        Debug.Log("-Open- is false", null);
        _middleButton.delay = 0f;
        _middleButton.to.y = -90f;
        _howToPlayBadge.delay = 0.2f;
        _middleButton.ResetToBeginning();
        _middleButton.PlayForward();
        Scripts.interfaceScript.OpenPanel(new GameObject[]{ Scripts.interfaceScript._howToPlayPanel });
        isHowToOpen = true;
        willButtonClose = true;

      } else {

        Debug.Log("-Open- is true", null);
        _middleButton.delay = 0.2f;
        _middleButton.from.y = -90f;
        _howToPlayBadge.delay = 0f;
        _middleButton.ResetToBeginning();
        _middleButton.PlayForward();
        Scripts.interfaceScript.ClosePanel(new GameObject[]{ Scripts.interfaceScript._howToPlayPanel });
        isHowToOpen = false;
        willButtonClose = false;

      }

    } //end function

    private IEnumerator BuildTournamentButtons()
    {    
      
      GameObject _parent = GameObject.Find("TournamentPanel/ClippedPanel");
      bool _toggle;

      // The arrow colliders stay off until DestroyLast runs at the end of the slide.
      _toggle = false;
      _leftButtonCollider.enabled = _toggle;
      _rightButtonCollider.enabled = _toggle;

      _toggle = false;
      _leftTournamentButtonCollider.enabled = _toggle;
      _rightTournamentButtonCollider.enabled = _toggle;

      // For example, index 1 gives positiveIndex 0, so slots 0..3 show tournaments 1..4 with 3 in
      // the middle; index 0 gives 9, so the slots show 10, 1, 2 and 3 with 2 in the middle.
      positiveIndex = IndexModulo (index);

      yield return new WaitForSeconds(0.1f);

      GameObject _clone;

      // Forward visits slots 0..3 and backward visits 4..1; BuildButtons keeps only the clones
      // that become new row entries and uses slot 3 (forward) or slot 1 (backward) to start the
      // slide.
      if(_forward){

        for (int i = 0; i < 4; i++)
        {
          _clone = Instantiate(TournamentButtonPrefab) as GameObject;
          Debug.Log(_clone + " - " + _parent + " - " + i + " - " + _forward, null);
          BuildButtons(_clone, _parent, i, _forward);
        }

      }

      if(!_forward){

        for (int i = 4; i > 0; i--)
        {
          _clone = Instantiate(TournamentButtonPrefab) as GameObject;
          BuildButtons(_clone, _parent, i, _forward);
        }

      }

      // Looked up after the loop because BuildButtons overwrote tournamentData for each clone;
      // this sets it back to the middle tournament and fills the play cost from its Fee.
      _middleButton = _parent.transform.FindChild(((positiveIndex + 2) % count + 1).ToString()).GetComponent<TweenRotation>();
      tournamentData = Data.Shared["Tournaments"].d["Tournament" + _middleButton.gameObject.name].d;

      Debug.Log("Selected tournament  is: " + _middleButton.gameObject.name + " with challenge: " + tournamentData["Challenge"].s + " and gamemode: ", null);

      _costLabel.text = tournamentData["Fee"].i.ToString() + ":coin:";

    }//end function

    private void BuildButtons(GameObject _clone, GameObject _parent, int i, bool forward)
    {

      TweenPosition _tween = _clone.GetComponent<TweenPosition>();

      // Tournament number for slot i, from 1 to count; with positiveIndex 9, slot 1 gives (9 + 1)
      // % 10 + 1 = 1.
      int _cur = (positiveIndex + i) % count + 1;

      _currentTournament = (positiveIndex + 2) % count + 1;

      // Forward keeps a clone only for slots not yet filled: all four on the first build, later
      // only slot 3 once three buttons are left after DestroyLast. Backward keeps only slot 1.
      if(forward && i < _parent.transform.childCount){
        Destroy(_clone);
      } else if(!forward && i > 1){
        Destroy(_clone);
      } else {

        _clone.transform.parent = _parent.transform;
        _clone.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        _clone.GetComponent<TweenScale>().to.x = _clone.GetComponent<TweenScale>().to.y = 0.7f;

        _clone.name = _cur.ToString();

        //Button Data
        tournamentData = Data.Shared["Tournaments"].d["Tournament" + _cur.ToString()].d;
        _clone.transform.FindChild("EventNameLabel").GetComponent<UILocalize>().key = tournamentData["Name"].s;
        _clone.transform.FindChild("FeeAmntLabel").GetComponent<UILabel>().text = tournamentData["Fee"].i.ToString() + ":coin:";
        _clone.transform.FindChild("RewardLabel").GetComponent<UILabel>().text = tournamentData["Prize"].i.ToString() + ":coin:";

        string icon = string.Empty;
        string level = string.Empty;

        // A tournament counts as unlocked when its number is no greater than the unlocked count; a
        // locked one shows LockIcon and its required level.
        if(_cur <= unlocked){
          icon = tournamentData["Icon"].s;
        } else{
          icon = "LockIcon";
          level = "Level " + tournamentData["UnlockLevel"].i.ToString();
        }

        //Game Mode Icon
        string modeIcon = "FreeKickBtnIcon";
        // The checks run in order and a later match overrides an earlier one, so a challenge
        // containing both Pass and CrossBar gets the CrossBar icon; with no match the icon stays
        // FreeKick.
        string challenge = tournamentData["Challenge"].s;
        if(challenge.Contains("FreeKick")){ modeIcon = "FreeKickBtnIcon"; }
        if(challenge.Contains("AirTarget")){ modeIcon = "PracticeAirTargetsBtnIcon"; }
        if(challenge.Contains("Pass")){ modeIcon = "PracticePassBtnIcon"; }
        if(challenge.Contains("LongBall")){ modeIcon = "PracticeLongBallBtnIcon"; }
        if(challenge.Contains("CrossBar")){ modeIcon = "PracticeCrossBarBtnIcon"; }

        _clone.transform.FindChild("Icon/LockedLabel").GetComponent<UILabel>().text = level;
        _clone.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = icon;
        _clone.transform.FindChild("GameModeIcon").GetComponent<UISprite>().spriteName = modeIcon;

        //Shield colors
        _shieldFrontColor = Palette.GetColorByName(tournamentData["FrontColor"].s);
        _shieldBackColor = Palette.GetColorByName(tournamentData["BackColor"].s);
        _clone.transform.FindChild("ShieldFront").GetComponent<UITexture>().color = _shieldFrontColor;
        _clone.transform.FindChild("ShieldBack").GetComponent<UITexture>().color = _shieldBackColor;

        _tween.SetStartToCurrentValue();
        _tween.SetEndToCurrentValue();

        if(forward){
          // Forward places slot i at -200 + 200i and backward at -600 + 200i; after the 200-unit
          // slide the middle slot ends at x 0.
          _clone.transform.localPosition = new Vector3(-200 + i * 200, 0, 1);
          _tween.to.x += -200f;
        } else {
          _clone.transform.localPosition = new Vector3(-600 + i * 200, 0, 1);
          _tween.to.x -= 200f;
        }

      }

      // Slot 2 is the middle slot, so the play button follows that tournament's lock state.
      if( i == 2 ){

        if(_cur > unlocked)
        {
          _playButton.isEnabled = false;
        }else{
          _playButton.isEnabled = true;
        }

      }

      if(forward){

        // DestroyLast is hooked as a one-shot on the slide of the button leaving at slot 0; it is
        // found by name because the clone made for this slot may have just been destroyed.
        if(i == 0){
          EventDelegate.Add(_parent.transform.FindChild(_cur.ToString()).GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(DestroyLast), true);
        }

        // Runs once, after the last clone of the pass is placed, so every button present restarts
        // its slide from where it stands, 200 units to the left.
        if(i == 3){

          foreach(TweenPosition _slide in _parent.GetComponentsInChildren<TweenPosition>()){
            _slide.SetStartToCurrentValue();
            _slide.SetEndToCurrentValue();
            _slide.to.x += -200f;
            _slide.ResetToBeginning();
            _slide.PlayForward();
          }

          // The outgoing button gets depth 2, under the old middle (3), which scales back down,
          // and the new middle (4), which scales up to 1.1.
          Transform _outgoing = _parent.transform.FindChild((positiveIndex % count + 1).ToString());
          _outgoing.GetComponent<TweenPosition>().to.x = 0f;
          _outgoing.GetComponent<UIPanel>().depth = 2;

          Transform _selected = _parent.transform.FindChild(((positiveIndex + 2) % count + 1).ToString());
          _selected.GetComponent<TweenScale>().to = new Vector3(1.1f, 1.1f, 1.0f);
          _selected.GetComponent<TweenScale>().PlayForward();
          _selected.GetComponent<UIPanel>().depth = 4;

          Transform _previous = _parent.transform.FindChild(((positiveIndex + 1) % count + 1).ToString());
          _previous.GetComponent<TweenScale>().to = new Vector3(1.1f, 1.1f, 1.0f);
          _previous.GetComponent<TweenScale>().PlayReverse();
          _previous.GetComponent<UIPanel>().depth = 3;

          _parent.transform.FindChild(((positiveIndex + 3) % count + 1).ToString()).GetComponent<TweenPosition>().from.x = 0f;

        }

      } else {

        if(i == 4){
          EventDelegate.Add(_parent.transform.FindChild(_cur.ToString()).GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(DestroyLast), true);
        }

        if(i == 1){

          foreach(TweenPosition _slide in _parent.GetComponentsInChildren<TweenPosition>()){
            _slide.SetStartToCurrentValue();
            _slide.SetEndToCurrentValue();
            // to.x -= -200 moves each button 200 units to the right, the mirror of the forward
            // slide.
            _slide.to.x -= -200f;
            _slide.ResetToBeginning();
            _slide.PlayForward();
          }

          Transform _outgoing = _parent.transform.FindChild(((positiveIndex + 4) % count + 1).ToString());
          _outgoing.GetComponent<TweenPosition>().to.x = 0f;
          _outgoing.GetComponent<UIPanel>().depth = 2;

          Transform _previous = _parent.transform.FindChild(((positiveIndex + 3) % count + 1).ToString());
          _previous.GetComponent<TweenScale>().to = new Vector3(1.1f, 1.1f, 1.0f);
          _previous.GetComponent<TweenScale>().PlayReverse();
          _previous.GetComponent<UIPanel>().depth = 3;

          Transform _selected = _parent.transform.FindChild(((positiveIndex + 2) % count + 1).ToString());
          _selected.GetComponent<TweenScale>().to = new Vector3(1.1f, 1.1f, 1.0f);
          _selected.GetComponent<TweenScale>().PlayForward();
          _selected.GetComponent<UIPanel>().depth = 4;

          _parent.transform.FindChild(((positiveIndex + 1) % count + 1).ToString()).GetComponent<TweenPosition>().from.x = 0f;

        }

      }

    }//end function

    private void DestroyLast()
    {

      // UITweener.current is the tween whose onFinished fired, which is the leaving button's
      // position tween.
      GameObject _last = UITweener.current.gameObject;
      // Unparenting first lowers the parent's child count at once, since Destroy takes effect
      // later in the frame; BuildButtons compares slots against that count.
      _last.transform.parent = null;
      Destroy(_last);

      bool _toggle;

      _toggle = true;
      _leftButtonCollider.enabled = _toggle;
      _rightButtonCollider.enabled = _toggle;

      _toggle = true;
      _leftTournamentButtonCollider.enabled = _toggle;
      _rightTournamentButtonCollider.enabled = _toggle;

    }//end function

      /// <summary>
      /// Subtracts one, then maps into 0..count-1; C# % keeps the sign, so index 0 gives -1 and
      /// adding count makes it 9, while index 5 gives 4.
      /// </summary>
      private int IndexModulo(int _index)
      {
          int m = (_index - 1) % count;
          if (m < 0)
          {
              m += count;
          }

          return m;
      }

    /// <summary>
    /// One-shot callback registered by ToggleHowToPlay; it zeroes rotation and delay so the middle
    /// button's next tween starts plain.
    /// </summary>
    public void ResetRotation()
    {
      _middleButton.from.y = 0f;
      _middleButton.to.y = 0f;
      _middleButton.delay = 0f;
    }

} //end class
