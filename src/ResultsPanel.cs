/*
 * Shows the end-of-match results screen and the actions that follow it. Each time the panel is
 * enabled, it closes the profile and achievement panels and reads the two players from the current
 * game mode. It then fills in the hit and miss balls and the scores, decides the winner display
 * and coin prize, and picks which button group to show. A short coroutine afterwards checks for a
 * level-up and requests balances. The submit and share handlers read totalScore, which only the
 * two ShowSubmitScore methods set, so one of them must run before either handler.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using ChartboostSDK;

public class ResultsPanel : MonoBehaviour
{
    public GameObject submitScoreButton;
    public GameObject facebookShareButton;

    /// <summary>
    /// Bonus rows shown only in euroVision mode, giving the pitch bonus for the player and for the
    /// opponent.
    /// </summary>
    public GameObject pitchBonus;
    public GameObject AIpitchBonus;

    private GameObject quickMatchButtons;
    private GameObject tournamentNextRoundButtons;
    private GameObject tournamentLoseButtons;
    private GameObject tournamentWinButtons;
    private GameObject submitScoreButtons;

    private Player player;
    private UILabel playerScoreLabel;
    private GameObject playerScore;
    private GameObject playerBalls;
    private GameObject playerWon;

    private Player opponent;
    private UILabel opponentScoreLabel;
    private GameObject opponentScore;
    private GameObject opponentBalls;
    private GameObject opponentWon;

    private GameObject bet;
    private GameObject scoreComment;
    /// <summary>
    /// The left emitter plays for a player win or a rewarded video; the right one plays when the
    /// opponent wins.
    /// </summary>
    public GameObject coinParticlesLeft;
    public GameObject coinParticlesRight;
    public GameObject tournamentCupSprite;
    public GameObject coinSprite;
    /// <summary>
    /// The score that SubmitScore and ShareScore send; it is set only by ShowSubmitScoreButton and
    /// ShowSubmitScoreAndroidButton.
    /// </summary>
    public int totalScore;
    public UILabel totalScoreValueLabel;

    void Awake()
    {
        // Each path must match the child hierarchy exactly: a missing child makes Find return
        // null, and .gameObject then throws, stopping Awake before the remaining references are
        // set.
        quickMatchButtons = transform.Find("PanelContainer/QuickMatchButtons").gameObject;
        tournamentNextRoundButtons = transform.Find("PanelContainer/TournamentNextRoundButtons").gameObject;
        tournamentLoseButtons = transform.Find("PanelContainer/TournamentLoseButtons").gameObject;
        tournamentWinButtons = transform.Find("PanelContainer/TournamentWinButtons").gameObject;
        submitScoreButtons = transform.Find("PanelContainer/SubmitScoreButtons").gameObject;

        playerScoreLabel = transform.Find("PanelContainer/PlayerPanel/Score/ScoreValue").gameObject.GetComponent<UILabel>();
        playerScore = transform.Find("PanelContainer/PlayerPanel/Score").gameObject;
        playerBalls = transform.Find("PanelContainer/PlayerPanel/Balls").gameObject;
        playerWon = transform.Find("PanelContainer/PlayerPanel/Won").gameObject;


        opponentScoreLabel = transform.Find("PanelContainer/OpponentPanel/Score/ScoreValue").gameObject.GetComponent<UILabel>();
        opponentScore = transform.Find("PanelContainer/OpponentPanel/Score").gameObject;
        opponentBalls = transform.Find("PanelContainer/OpponentPanel/Balls").gameObject;
        opponentWon = transform.Find("PanelContainer/OpponentPanel/Won").gameObject;


        bet = transform.Find("PanelContainer/Bet").gameObject;
        scoreComment = transform.Find("PanelContainer/ScoreComment").gameObject;
    }

    void Update()
    {
    }

    void OnEnable()
    {
		// The profile and achievement panels are closed so they do not stay open over the results.
		if(Scripts.interfaceScript._profilePanel.activeSelf)
		{
			Scripts.interfaceScript.ClosePanel(Scripts.interfaceScript._profilePanel);
		}

		if(Scripts.interfaceScript._achievementPanel.activeSelf)
		{
			Scripts.interfaceScript.ClosePanel(Scripts.interfaceScript._achievementPanel);
		}

		// While the menu panel is up, this component switches itself off, though the code below
		// still fills in the results and starts the coroutine.
		if (Scripts.interfaceScript._menuPanel.activeSelf) {
			enabled = false;
		}

        ShowResult();

        StartCoroutine(OnResultsPanel());
    }

    IEnumerator OnResultsPanel()
    {
        InterfaceScript._panel = InterfaceScript.curPanel.RESULTS;

        InterfaceScript.PlayTweensInChildren(this.gameObject);

		// Hides the new-match option when the "774" balance is below 25, and only for logged-in
		// users outside Euro Vision; otherwise it shows again, as the panel is reused.
		if (GameData.userDetails != null && !GameData.euroVision && GameData.balances.ContainsKey("774") && 25 > GameData.balances["774"].balance) {
			quickMatchButtons.transform.Find("NewMatchContainer").gameObject.SetActive(false);
		} else {
			quickMatchButtons.transform.Find("NewMatchContainer").gameObject.SetActive(true);
		}

        // The 0.2 second wait puts the level check and the balance request after the panel's
        // tweens have started.
        yield return new WaitForSeconds(0.2f);

        CheckUnlock();

		GameData.norronorManager.GetBalances();
    }

    private void ShowResult()
    {
        // Order matters: the players must be read first, because every later step dereferences
        // player and opponent.
        GetPlayers();

        UpdateBalls(player.playerData.results, playerBalls);
        UpdateBalls(opponent.playerData.results, opponentBalls);

        UpdateScore();

        ShowCorrectWon();
        ShowCorrectButtons();
    }

    private void GetPlayers()
    {
        // Assumes the game mode holds at least two players; index 0 fills the player side and
        // index 1 the opponent side.
        player = GameData.gameMode.players[0];
        opponent = GameData.gameMode.players[1];
    }

    /// <summary>
    /// Fills five ball slots from a results list in which 1 means a hit and any other value a miss.
    /// For example, [1, 0, 1] gives Ball1 a hit, Ball2 a miss and Ball3 a hit, while Ball4 and
    /// Ball5 are dimmed to half alpha with their icons hidden. Entries past the fifth are ignored,
    /// and an empty list dims all five.
    /// </summary>
    private void UpdateBalls(List<Int32> aList, GameObject aParent)
    {
        GameObject ballSprite;
        GameObject icon;

        // Slots are numbered from 1 to match the child names, so the list is read at i - 1.
        for (int i = 1; i <= 5; i++)
        {
            ballSprite = aParent.transform.Find("Ball" + i.ToString()).gameObject;
            icon = aParent.transform.Find("Ball" + i + "/HitIcon").gameObject;

            if(i > aList.Count)
            {
                ballSprite.GetComponent<UISprite>().alpha = 0.5F;
                icon.GetComponent<UISprite>().enabled = false;
            }
            else
            {
                ballSprite.GetComponent<UISprite>().alpha = 1;
                icon.GetComponent<UISprite>().enabled = true;

                if(aList[i - 1] == 1)
                {
                    icon.GetComponent<UISprite>().spriteName = "HitIcon";
                }
                else
                {
                    icon.GetComponent<UISprite>().spriteName = "MissIcon";
                }
            }
        }
    }

    private void UpdateScore()
    {
        playerScoreLabel.text = Localization.Get("ScoreText") + ": " + player.playerData.score;
        opponentScoreLabel.text = Localization.Get("ScoreText") + ": " + opponent.playerData.score;
    }

    /// <summary>
    /// Starts from a blank state, hiding both winner markers, the prize row and the bonus rows,
    /// because the same panel object is shown again after every match.
    /// </summary>
    private void ShowCorrectWon()
    {
        playerWon.SetActive(false);
        opponentWon.SetActive(false);
        bet.SetActive(false);

        pitchBonus.SetActive(false);
        AIpitchBonus.SetActive(false);

        // Outside euroVision, the prize row appears only for a winner. It always appears in a
        // quick match, but in a tournament only when the final is won, where the cup icon replaces
        // the coin sprite. Earlier tournament rounds show no prize.
        if (!GameData.euroVision) {
            if (player.isWinner) {
                playerWon.SetActive(true);

                if (!TournamentManager.isTournamentActive) {
                    tournamentCupSprite.SetActive(false);
                    bet.SetActive(true);
                    bet.transform.Find("CoinSprite").gameObject.SetActive(true);
                } else {
                    if (TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL) {
                        bet.SetActive(true);
                        bet.transform.Find("CoinSprite").gameObject.SetActive(false);
                        tournamentCupSprite.SetActive(true);
                        tournamentCupSprite.GetComponent<UISprite>().spriteName = TournamentManager.currentTournament.tournamentData.icon;
                    }
                }

                // The prize shown and credited is the challenge's Prize value. Particles start
                // after 2 seconds and stop at 3.5 seconds, so they emit for 1.5 seconds. Invoke
                // looks methods up by name, so renaming the particle methods breaks these calls.
                if (bet.activeSelf) {
                    Invoke("ActivateCoinParticles", 2.0F);
                    Invoke("DeactivateCoinParticles", 3.5F);
                    bet.transform.Find("CoinAmntLabel").GetComponent<UILabel>().text = GameData.gameMode.challenge["Prize"].i + ":coin:";
                    Scripts.interfaceScript.WinCoins(GameData.gameMode.challenge["Prize"].i);
                }
            } else {
                opponentWon.SetActive(true);
            }
        } else { //Euro Vision
            if (player.isWinner) {
                playerWon.SetActive(true);
            } else {
                opponentWon.SetActive(true);
            }

            if (TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL) {
                bet.SetActive(true);
                bet.transform.Find("CoinSprite").gameObject.SetActive(false);
                tournamentCupSprite.SetActive(true);
                tournamentCupSprite.GetComponent<UISprite>().spriteName = TournamentManager.currentTournament.tournamentData.icon;
            } else {
                tournamentCupSprite.SetActive(false);
                bet.SetActive(true);
                bet.transform.Find("CoinSprite").gameObject.SetActive(true);
            }

            if (bet.activeSelf) {
                Invoke("ActivateCoinParticles", 2.0F);
                Invoke("DeactivateCoinParticles", 3.5F);
                // The prize defaults to the challenge value, and the quarterfinal and semifinal
                // replace it with 50 and 100. The final and any other state keep the challenge
                // value. A loser still sees the amount on the label, but coins are credited only
                // on a win.
                int eurovisionPrize = GameData.gameMode.challenge["Prize"].i;
                if (TournamentManager.currentTournament.state != TOURNAMENT_STATE.FINAL) {
                    if (TournamentManager.currentTournament.state == TOURNAMENT_STATE.QUARTERFINAL) {
                        eurovisionPrize = 50;
                    }

                    if (TournamentManager.currentTournament.state == TOURNAMENT_STATE.SEMIFINAL) {
                        eurovisionPrize = 100;
                    }
                }

                bet.transform.Find("CoinAmntLabel").GetComponent<UILabel>().text = eurovisionPrize + ":coin:";
                if (player.isWinner) {
                    Scripts.interfaceScript.WinCoins(eurovisionPrize);
                }
            }

            if (!GameData.euroVision) {
                pitchBonus.SetActive(false);
                AIpitchBonus.SetActive(false);
            } else {
                // The bonus comes from the shared Unlocks table, keyed by the pitch name. The icon
                // sprite name is built from that name, so a pitch named X needs a sprite called
                // UpgradeXIcon. A bonus of zero or less hides the row.
                string pitchName = SELLEREXUserManager.mainUser.profile.misc.pitch;
                int bonus = Data.Shared["Unlocks"].d[pitchName].d["Bonus"].i;

                if (bonus > 0) {
                    pitchBonus.SetActive(true);
                    pitchBonus.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Upgrade" + pitchName + "Icon";
                    pitchBonus.transform.Find("ScoreValue").GetComponent<UILabel>().text = "+" + bonus;
                } else {
                    pitchBonus.SetActive(false);
                }

                // The same lookup is repeated for the opponent's pitch and fills the second bonus
                // row.
                pitchName = opponent.userDetails.profile.misc.pitch;
                bonus = Data.Shared["Unlocks"].d[pitchName].d["Bonus"].i;

                if (bonus > 0) {
                    AIpitchBonus.SetActive(true);
                    AIpitchBonus.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Upgrade" + pitchName + "Icon";
                    AIpitchBonus.transform.Find("ScoreValue").GetComponent<UILabel>().text = "+" + bonus;
                } else {
                    AIpitchBonus.SetActive(false);
                }
            }
        }

        ShowBlinkingBallsOrScores();
    }

    //Blink the balls or scores depending on who won
    public void ShowBlinkingBallsOrScores()
    {
        scoreComment.SetActive(true);
        // Hits read as player then opponent, for example 3 - 2; a full tie replaces this text with
        // the localized draw label further down.
        scoreComment.GetComponent<UILabel>().text = player.playerData.hits + " - " + opponent.playerData.hits;

        // The panel is reused, so the last match's blinks are switched off first.
        playerBalls.GetComponent<Blink>().enabled = opponentBalls.GetComponent<Blink>().enabled = false;
        playerScore.GetComponent<Blink>().enabled = opponentScore.GetComponent<Blink>().enabled = false;

        // With more hits, the winner's balls blink. Equal hits fall back to comparing scores, and
        // the higher score blinks. With equal hits and equal scores, neither side blinks.
        if (player.playerData.hits > opponent.playerData.hits)
        {
            opponentBalls.GetComponent<Blink>().enabled = false;
            playerBalls.GetComponent<Blink>().enabled = true;
        }
        else if (player.playerData.hits < opponent.playerData.hits)
        {
            opponentBalls.GetComponent<Blink>().enabled = true;
            playerBalls.GetComponent<Blink>().enabled = false;
        }
        else if (player.playerData.hits == opponent.playerData.hits)
        {
            // Oh dear, it's a draw...
            Debug.Log("ResultsPanel: It's a draw on hits!");

            if(player.playerData.score > opponent.playerData.score)
            {
                opponentScore.GetComponent<Blink>().enabled = false;
                playerScore.GetComponent<Blink>().enabled = true;
            }
            else if(player.playerData.score < opponent.playerData.score)
            {
                playerScore.GetComponent<Blink>().enabled = false;
                opponentScore.GetComponent<Blink>().enabled = true;
            }
            else if (player.playerData.score == opponent.playerData.score)
            {
                scoreComment.SetActive(true);
                scoreComment.GetComponent<UILabel>().text = Localization.Get("DrawLabel");
            }
        }
    }

    /// <summary>
    /// Activates the emitter object and turns on its emission, then plays the coin sound. The later
    /// deactivate call only stops emission and leaves the object active.
    /// </summary>
    public void ActivateCoinParticles()
    {
        if (player.isWinner)
        {
            coinParticlesLeft.SetActive(true);
            ParticleSystem.EmissionModule emission1 = coinParticlesLeft.GetComponent<ParticleSystem>().emission;
            emission1.enabled = true;
        }
        else
        {
            coinParticlesRight.SetActive(true);
            ParticleSystem.EmissionModule emission2 = coinParticlesRight.GetComponent<ParticleSystem>().emission;
            emission2.enabled = true;
        }
        Scripts.audioManager.PlaySFX("Interface/Coins");
    }

    /// <summary>
    /// Chooses the side with the same isWinner test as ActivateCoinParticles, so it stops the
    /// emitter that method started.
    /// </summary>
    public void DeactivateCoinParticles()
    {
        if (player.isWinner)
        {
            ParticleSystem.EmissionModule emission1 = coinParticlesLeft.GetComponent<ParticleSystem>().emission;
            emission1.enabled = false;
        }
        else
        {
            ParticleSystem.EmissionModule emission2 = coinParticlesRight.GetComponent<ParticleSystem>().emission;
            emission2.enabled = false;
        }
    }

    /// <summary>
    /// The reward-video variant always uses the left emitter, and Invoke stops it by method name
    /// 1.5 seconds later.
    /// </summary>
    public void ActivateCoinParticlesRewardedVideo()
    {
        coinParticlesLeft.SetActive(true);
        ParticleSystem.EmissionModule emission1 = coinParticlesLeft.GetComponent<ParticleSystem>().emission;
        emission1.enabled = true;
        Scripts.audioManager.PlaySFX("Interface/Coins");
        Invoke("DeactivateCoinParticlesRewardedVideo", 1.5F);
    }

    public void DeactivateCoinParticlesRewardedVideo()
    {
        ParticleSystem.EmissionModule emission1 = coinParticlesLeft.GetComponent<ParticleSystem>().emission;
        emission1.enabled = false;
    }

    /// <summary>
    /// Hides all five button groups, then shows one of them. No tournament gives the quick-match
    /// buttons, plus the submit row for a winner. A tournament loss gives the lose buttons, winning
    /// the final gives the win buttons, and any other tournament win gives the next-round buttons.
    /// </summary>
    private void ShowCorrectButtons()
    {
        quickMatchButtons.SetActive(false);
        tournamentNextRoundButtons.SetActive(false);
        tournamentLoseButtons.SetActive(false);
        tournamentWinButtons.SetActive(false);
        submitScoreButtons.SetActive(false);

        if (!TournamentManager.isTournamentActive)
        {
            quickMatchButtons.SetActive(true);

            if (player.isWinner)
            {
                ShowSubmitScoreButton();
            }
        }
        else
        {
            if (!player.isWinner)
            {
                tournamentLoseButtons.SetActive(true);

                // In the editor, the rewarded-video flag is forced true, so the submit row path is
                // taken there instead of the interstitial.
                if (Application.isEditor)
                {
                    Scripts.chartboost.hasRewardedVideo = true;
                }

                // With a rewarded video available, the submit row is shown; otherwise an
                // interstitial ad plays at the GameOver location.
                if (Scripts.chartboost.hasRewardedVideo)
                {
                    ShowSubmitScoreAndroidButton();
                }
                else
                {
                    Scripts.chartboost.ShowInterstitial(CBLocation.GameOver);
                }
            }
            else
            {
                if (TournamentManager.currentTournament.state == TOURNAMENT_STATE.FINAL)
                {
                    tournamentWinButtons.SetActive(true);

                    if (Application.isEditor)
                    {
                        Scripts.chartboost.hasRewardedVideo = true;
                    }

                    if (Scripts.chartboost.hasRewardedVideo)
                    {
                        ShowSubmitScoreAndroidButton();
                    }
                    else
                    {
                        Scripts.chartboost.ShowInterstitial(CBLocation.LevelComplete);
                    }
                }
                else
                {
                    tournamentNextRoundButtons.SetActive(true);

                    // The label names the coming round: a quarterfinal win leads to the
                    // semifinals, a semifinal win to the finals, and any other state gets the
                    // generic next-round text.
                    UILabel nextRoundButtonLabel = tournamentNextRoundButtons.transform.Find("NextRoundContainer/NextRoundButton/Label").gameObject.GetComponent<UILabel>();

                    if (TournamentManager.currentTournament.state == TOURNAMENT_STATE.QUARTERFINAL)
                    {
                        nextRoundButtonLabel.text = Localization.Get("TournamentSemiFinalsButtonLabel");
                    }
                    else if (TournamentManager.currentTournament.state == TOURNAMENT_STATE.SEMIFINAL)
                    {
                        nextRoundButtonLabel.text = Localization.Get("TournamentFinalsButtonLabel");
                    }
                    else
                    {
                        nextRoundButtonLabel.text = Localization.Get("TournamentNextRoundButtonLabel");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shown at a tournament's end: the total to submit is the tournament's, the submit label stays
    /// as it was, and only a winner can share.
    /// </summary>
    public void ShowSubmitScoreAndroidButton()
    {
        totalScore = TournamentManager.currentTournament.playerTotalTournamentScore;
        submitScoreButtons.SetActive(true);
        submitScoreButton.GetComponent<BoxCollider>().enabled = true;
        submitScoreButton.GetComponent<UIButton>().enabled = true;
        submitScoreButton.GetComponent<UISprite>().alpha = 1.0F;

        facebookShareButton.GetComponent<BoxCollider>().enabled = player.isWinner;
        facebookShareButton.GetComponent<UIButton>().enabled = player.isWinner;
        facebookShareButton.GetComponent<UISprite>().alpha = player.isWinner ? 1.0F : 0.5F;
        facebookShareButton.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("FacebookShareButtonLabel");
    }

    /// <summary>
    /// Sets the score to submit: the tournament total while a tournament runs, otherwise this
    /// match's score. It then re-enables both buttons and restores their labels, which SubmitScore
    /// and ShareScore dim and relabel after use.
    /// </summary>
    public void ShowSubmitScoreButton()
    {
        if (TournamentManager.isTournamentActive)
        {
            totalScore = TournamentManager.currentTournament.playerTotalTournamentScore;
        }
        else
        {
            totalScore = player.playerData.score;
        }

        submitScoreButtons.SetActive(true);
        submitScoreButton.GetComponent<BoxCollider>().enabled = true;
        submitScoreButton.GetComponent<UIButton>().enabled = true;
        submitScoreButton.GetComponent<UISprite>().alpha = 1.0F;
        submitScoreButton.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("SubmitScoreButtonLabel");

        facebookShareButton.GetComponent<BoxCollider>().enabled = true;
        facebookShareButton.GetComponent<UIButton>().enabled = true;
        facebookShareButton.GetComponent<UISprite>().alpha = 1.0F;
        facebookShareButton.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("FacebookShareButtonLabel");

        totalScoreValueLabel.text = Localization.Get("TotalText") + ": " + totalScore;
    }

    /// <summary>
    /// Sends totalScore, so a ShowSubmitScore method must have run first. On the Android platform
    /// no score is sent: the submit row is hidden and a video is shown instead.
    /// </summary>
    public void SubmitScore()
    {
        if (Data.platform == "Android")
        {
            submitScoreButtons.SetActive(false);
            Scripts.chartboost.ShowVideo();
            return;
        }
        
        // Leaderboard 2 with the quick-match name is the default, and it is kept when no
        // tournament is active.
        uint LeaderboardID = 2;
        string LeaderboardName = Localization.Get("QuickMatchLeaderboardsLabel");
        int score = totalScore;

        if (TournamentManager.isTournamentActive)
        {
            string tournamentName = TournamentManager.currentTournament.tournamentData.tournamentName;
            string leaderboardNumber = "0";
            
            // Maps each tournament name to a leaderboard id and a localization index. For example,
            // PASS PRO gives id 5 and the key Tournament3Label. A name with no case keeps id 2 and
            // gets the key Tournament0Label.
            switch (tournamentName)
            {
                case "FREE KICK CHAMP":
                    LeaderboardID = 3;
                    leaderboardNumber = "1";
                    break;
                case "TARGET MASTER":
                    LeaderboardID = 4;
                    leaderboardNumber = "2";
                    break;
                case "PASS PRO":
                    LeaderboardID = 5;
                    leaderboardNumber = "3";
                    break;
                case "LONG BALL LEGEND":
                    LeaderboardID = 6;
                    leaderboardNumber = "4";
                    break;
                case "WOODWORK WIZARD":
                    LeaderboardID = 7;
                    leaderboardNumber = "5";
                    break;
                case "DIVISION 1 STAR":
                    LeaderboardID = 8;
                    leaderboardNumber = "6";
                    break;
                case "WORLD BEATER":
                    LeaderboardID = 9;
                    leaderboardNumber = "7";
                    break;
                case "BEST OF THE BEST":
                    LeaderboardID = 10;
                    leaderboardNumber = "8";
                    break;
                case "SELLEREX WINNER":
                    LeaderboardID = 11;
                    leaderboardNumber = "9";
                    break;
                case "ULTIMATE PRIZE":
                    LeaderboardID = 12;
                    leaderboardNumber = "10";
                    break;
            }

            LeaderboardName = Localization.Get("Tournament" + leaderboardNumber + "Label");
        }

        // The submit button is disabled and dimmed before the request, so it cannot be pressed
        // again until ShowSubmitScoreButton re-enables it.
        submitScoreButton.GetComponent<BoxCollider>().enabled = false;
        submitScoreButton.GetComponent<UIButton>().enabled = false;
        submitScoreButton.GetComponent<UISprite>().alpha = 0.5F;
        submitScoreButton.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("ScoreSubmittedLabel");
        
        // Applied after the tournament mapping, so in euroVision leaderboard 1 replaces any id
        // chosen above.
        if(GameData.euroVision) {
            LeaderboardID = 1;
            LeaderboardName = "Top Scores";
        }

        GameData.norronorManager.SubmitScore(score, LeaderboardID, LeaderboardName);
        Scripts.interfaceScript._overlayPanel.SetActive(true);
    }

    /// <summary>
    /// Disables the share button first, then builds a message and hands it to the hosting page
    /// through Application.ExternalEval.
    /// </summary>
    public void ShareScore()
    {
		facebookShareButton.GetComponent<BoxCollider>().enabled = false;
		facebookShareButton.GetComponent<UIButton>().enabled = false;
		facebookShareButton.GetComponent<UISprite>().alpha = 0.5F;
		facebookShareButton.transform.Find ("Label").GetComponent<UILabel> ().text = Localization.Get ("ScoreSubmittedLabel");

        int score = totalScore;
        string name = "Quick Match";

        if (TournamentManager.isTournamentActive)
        {
            name = TournamentManager.currentTournament.tournamentData.tournamentLabel;
        }

        bool directPost = true; // Set to FALSE to use FB dialog
        if (!directPost) {
            string parameters = "MC.Share.highScore(ShareCallback, " + score + ", '" + name + "')";
            Debug.Log(parameters);
            Application.ExternalEval(parameters);
        } else {
            Dictionary<string, string> messageDict = new Dictionary<string, string>();

            messageDict["link"] = "http://www.games.example/games/world-soccer-forever/";
            messageDict["link_title"] = string.Empty;
            messageDict["link_description"] = string.Empty;
            
            messageDict["picture"] = "http://www.games.example/images/fb_icons/sellerex_484x252_share.png";

            // Tournament shares quote the tournament label and its prize cast to int; quick-match
            // shares quote totalScore.
            if (TournamentManager.isTournamentActive) {
                int prize = (int)TournamentManager.currentTournament.tournamentData.prize;
                messageDict["link_title"] = "I won the " + name + " tournament in World Soccer Forever!";

                messageDict["link_description"] = "I just won a prize of " + prize + " coins!";
                messageDict["picture"] = "http://www.games.example/images/fb_icons/sellerex_484x252_share2.png";
            } else {
                messageDict["link_title"] = "I won in World Soccer Forever!";
                messageDict["link_description"] = "I bet you can’t beat my score of " + score + " in a quick match!";

                messageDict["picture"] = "http://www.games.example/images/fb_icons/sellerex_484x252_share.png";
            }

            // The JSON is placed inside a single-quoted script string, so backslashes are doubled
            // before quotes are escaped. Reversing the order would double the backslashes added
            // for the quotes and break the string.
            string json = MiniJSON.Json.Serialize(messageDict);
            json = json.Replace("\\", "\\\\").Replace("'", "\\'");

            string parameters = "MC.Share.postCustomMessage(ShareCallback, '" + json + "')";
            Debug.Log(parameters);
            Application.ExternalEval(parameters);
        }
        
    }

    /// <summary>
    /// Compares the level recorded by the interface panel script with the user's current level and,
    /// when it has risen, posts one news ticker item.
    /// </summary>
    public void CheckUnlock()
    {
        int old_level =  Scripts.interfaceScript.interfacePanelScript.oldLevel;
        int new_level = SELLEREXUserManager.GetLevel(SELLEREXUserManager.mainUser);
        
        if(GameData.euroVision) {
            SELLEREXUserManager.mainUser.CheckUnlocks();
        }
        
        Debug.Log("Results CheckUnlock oldLevel: " + old_level + ", new one: " + new_level);

        if(new_level > old_level)
        {
            string tag = string.Empty;
            
            if(GameData.euroVision) {
                tag = "LevelUp";
            }
            else {
                // Maps the new level to a tournament unlock tag, and levels with no case, such as
                // 4 or 6, get the generic LevelUp tag. For example, reaching level 3 posts
                // TournamentUnlocked6. A jump of several levels posts only the tag for the final
                // level.
                switch (new_level)
                { // Which level expansion, which one to add to the News Ticker
                    case 1:
                        tag = "TournamentUnlocked1";
                        break;
                    case 2:
                        tag = "TournamentUnlocked2";
                        break;
                    case 3:
                        tag = "TournamentUnlocked6";
                        break;
                    case 5:
                        tag = "TournamentUnlocked7";
                        break;
                    case 7:
                        tag = "TournamentUnlocked8";
                        break;
                    case 8:
                        tag = "TournamentUnlocked9";
                        break;
                    case 9:
                        tag = "TournamentUnlocked10";
                        break;
                    default:
                        tag = "LevelUp";
                        break;
                }
            }

            Scripts.interfaceScript.ShowNewsTickerItem(tag);
        }
    }

    /// <summary>
    /// Stops the left coin emitter and deactivates it, and ends the news ticker sequence.
    /// </summary>
    void OnDisable()
    {
        coinParticlesLeft.GetComponent<ParticleSystem>().enableEmission = false;
        coinParticlesLeft.SetActive(false);
        Scripts.interfaceScript.newsTickerPanelScript.StopNewsSequence();
    }
}
