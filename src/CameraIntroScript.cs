/*
 * Plays a timed intro by pointing the active camera's mimic target at one dummy object after
 * another. LoadDummies instantiates shot prefabs, collecting their children into introDummies in
 * load order and keeping the roots in parentDummies for cleanup. StartSequences shows the first
 * dummy, and Update moves on every sequenceTime seconds. Past the last dummy, StopSequences
 * restores the game camera target, destroys the loaded roots, calls SkipIntro and removes this
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraIntroScript : MonoBehaviour
{
    private List<GameObject> introDummies = new List<GameObject>();
    private List<GameObject> parentDummies = new List<GameObject>();

    private bool inSequence = false;
    private float currentSequenceTimer = 0.0f;
    private float sequenceTime = 2.0f;
    /// <summary>
    /// Overwritten with the dummy count in StartSequences, which is also the only place inSequence
    /// becomes true.
    /// </summary>
    private int sequenceAmount = 3;
    private int currentSequence = 0;

    private CameraScript cameraScript;

    public void Initialize()
    {
        LoadDummies();
        cameraScript = CameraManager.activeCamera.GetComponent<CameraScript>();
    }

    public void AddCameraShot(GameObject aDummy)
    {
        introDummies.Add(aDummy);
    }

    public void AddCameraShots(Transform aParent)
    {
        // Takes direct children only, in hierarchy order.
        for (int i = 0; i < aParent.childCount; i++)
        {
            AddCameraShot(aParent.GetChild(i).gameObject);
        }
    }

    private void Update()
    {
        if (inSequence)
        {
            currentSequenceTimer += Time.deltaTime;

            if (currentSequenceTimer >= sequenceTime)
            {
                currentSequenceTimer = 0.0f;

                // Toggle Player Switch
                if (currentSequence == 2)
                    GameData.gameMode.SwitchPlayers();

                // The check above runs before the increment, so players switch as the shot at
                // index 2 ends. With 2-second shots, shots 0, 1 and 2 start at 0, 2 and 4 seconds,
                // and at 6 seconds players switch and shot 3 starts.
                currentSequence++;

                // Once the last shot has been held for its full time, currentSequence equals the
                // count, so the sequence stops instead of indexing past the list.
                if (currentSequence >= sequenceAmount)
                {
                    StopSequences();
                }
                else
                {
                    cameraScript.mimic.target = introDummies[currentSequence];
                }
            }
        }
    }

    public void StartSequences()
    {
        // Fetched here too, so this works for shots added through AddCameraShot without
        // Initialize.
        if (cameraScript == null)
            cameraScript = CameraManager.activeCamera.GetComponent<CameraScript>();

        sequenceAmount = introDummies.Count;
        currentSequence = 0;
        currentSequenceTimer = 0.0f;
        inSequence = true;

        cameraScript.mimic.lookAt = null;
        // Reads index 0, so at least one dummy must have been loaded or added first.
        cameraScript.mimic.target = introDummies[currentSequence];
    }

    public void StopSequences()
    {
        inSequence = false;
        currentSequence = 0;

        Transform dummies = GameModeManager.currentGameMode.gameModeScript.dummies.transform;
        cameraScript.mimic.target = GenericFunctions.Search(dummies, "CameraDummy").gameObject;
        cameraScript.mimic.lookAt = null;
        cameraScript.UpdateMimic();

        // Clean Up
        foreach (GameObject aDummy in parentDummies)
        {
            Destroy(aDummy);
        }
        parentDummies.Clear();
        // Destroying each loaded root also destroys its child dummies, so introDummies is cleared
        // too rather than left holding destroyed objects.
        introDummies.Clear();

        GameData.gameMode.SkipIntro();

        // Unity carries out this Destroy after the current Update, so nothing above is cut short.
        Destroy(this);
    }

    public void LoadDummies()
    {
        // Shots play in load order: shared shots, player shots, the mode's extra shots, then game
        // shots.
        int set = GameData.gameMode.set;
        string gameModeString = GameData.gameMode.gameModeAsString;

        // Shared
        GameObject aSharedNode = Loader.LoadGameObject("Shared", "IntroShots/" + gameModeString + "IntroDummies" + set.ToString() + "_Prefab");
        // The path uses the mode name and set number, so mode FreeKick with set 2 loads
        // IntroShots/FreeKickIntroDummies2_Prefab.
        aSharedNode.name = GameModeManager.currentGameMode.gameModeAsString + "IntroDummies_Prefab";
        AddCameraShots(aSharedNode.transform);
        parentDummies.Add(aSharedNode);

        // Player
        GameObject aPlayerNode = Loader.LoadGameObject("Shared", "IntroShots/PlayerIntroDummies_Prefab");
        // GameMode - Set To Player Position
        aPlayerNode.transform.ResetTo(GameModeManager.currentGameMode.currentPlayer.player);
        aPlayerNode.name = "PlayerIntroDummies_Prefab";
        AddCameraShots(aPlayerNode.transform);
        parentDummies.Add(aPlayerNode);

        // GameMode - Extra Dummies
        switch (GameModeManager.currentGameMode.gameModeAsString)
        {
            case "FreeKick":
                // Contains is case-sensitive, so a name such as FemaleKeeper gives Female, as does
                // any name without Male.
                string aGenderString = PlayerManager.keeper.name.Contains("Male") ? "Male" : "Female";
                GameObject aKeeperNode = Loader.LoadGameObject("Shared", "IntroShots/KeeperIntroDummies_Prefab");
                // GameMode - Set To Keeper Position
                aKeeperNode.transform.ResetTo(GameObject.Find(aGenderString + "Keeper_Prefab"));
                aKeeperNode.name = "KeeperIntroDummies_Prefab";
                AddCameraShots(aKeeperNode.transform);
                parentDummies.Add(aKeeperNode);
                break;

            case "CrossBar":
                GameObject aBarNode = Loader.LoadGameObject("Shared", "IntroShots/BarIntroDummies_Prefab");
                aBarNode.name = "BarIntroDummies_Prefab";
                AddCameraShots(aBarNode.transform);
                parentDummies.Add(aBarNode);
                break;

            case "AirTarget":
                GameObject aTargetNode = Loader.LoadGameObject("Shared", "IntroShots/TargetIntroDummies" + set.ToString() + "_Prefab");
                // Resets the loaded root to no rotation, whatever rotation the prefab stored.
                aTargetNode.transform.rotation = Quaternion.identity;
                aTargetNode.transform.localRotation = Quaternion.identity;
                aTargetNode.name = "TargetIntroDummies_Prefab";
                AddCameraShots(aTargetNode.transform);
                parentDummies.Add(aTargetNode);
                break;

            case "Pass":
                GameObject aFloorTargetNode = Loader.LoadGameObject("Shared", "IntroShots/AIPlayerIntroDummies" + set.ToString() + "_Prefab");
                aFloorTargetNode.name = "AIPlayerIntroDummies_Prefab";
                AddCameraShots(aFloorTargetNode.transform);
                parentDummies.Add(aFloorTargetNode);
                break;

            case "LongBall":
                GameObject aFloorTarget = Loader.LoadGameObject("Shared", "IntroShots/FloorTargetIntroDummies" + set.ToString() + "_Prefab");
                aFloorTarget.transform.rotation = Quaternion.identity;
                aFloorTarget.transform.localRotation = Quaternion.identity;
                aFloorTarget.name = "FloorTargetIntroDummies_Prefab";
                AddCameraShots(aFloorTarget.transform);
                parentDummies.Add(aFloorTarget);
                break;

            // Other modes add no extra shots.
            default:
                break;
        }

        // Game
        GameObject aGameNode = Loader.LoadGameObject("Shared", "IntroShots/" + gameModeString + "GameIntroDummies" + set.ToString() + "_Prefab");
        aGameNode.name = "GameIntroDummies_Prefab";
        AddCameraShots(aGameNode.transform);
        parentDummies.Add(aGameNode);
    }
}
