/*
 * Keeps a static, numbered registry of camera objects and applies named settings to them.
 * AddCamera loads the camera prefab or makes an empty object, attaches and initializes a
 * CameraScript, and appends the camera, so its number is its list position plus one. The other
 * methods take a camera number that defaults to 1, look that camera up in the list, and write to
 * its CameraScript follow or mouse-input fields or to its Camera component. UpdateScriptSettings
 * reads a named set from the shared data table and maps each known key onto those fields. Reset
 * destroys every registered camera and starts a new list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CameraManager {

    /// <summary>
    /// Position i holds camera number i + 1, and every lookup below indexes it with aCamera - 1, so
    /// a number of 0 or above Count throws.
    /// </summary>
    public static List<GameObject> cameraList = new List<GameObject>();
    /// <summary>
    /// Set only by AddCamera, and only for the first camera added; GetActiveCamera does not read it
    /// and Reset does not clear it.
    /// </summary>
    public static GameObject activeCamera = null;
    /// <summary>
    /// Overwritten by every AddCamera call, so it points at the script of the most recently added
    /// camera.
    /// </summary>
    public static CameraScript activeCameraScript = null;

    public static GameObject AddCamera()
    {
        // Number the new camera will get, e.g. with two cameras registered it becomes 3.
        int c = cameraList.Count + 1;

        GameObject newCamera = Loader.LoadGameObject("Shared", "Cameras/DefaultCameraHQ");

        // If the prefab cannot be loaded, an empty GameObject stands in so the CameraScript can
        // still be attached.
        if (newCamera == null)
        {
            newCamera = new GameObject();
        }

        newCamera.AddComponent<CameraScript>().Initialize(c);

        activeCameraScript = (newCamera.GetComponent<CameraScript>() as CameraScript);

        if (c == 1)
        {
            activeCamera = newCamera;
        }

        cameraList.Add(newCamera);

        return newCamera;
    }

    /// <summary>
    /// Returns the first registered camera whose own active flag is set; if none is active the loop
    /// leaves g at the last entry and returns that, and an empty list gives null.
    /// </summary>
    public static GameObject GetActiveCamera()
    {
        GameObject g = null;

        for (int i = 0; i < cameraList.Count; i++)
        {
            g = cameraList[i];
            if (g.activeSelf)
            {
                return g;
            }
        }

        return g;
    }


    public static string GetCurrentSet()
    {
        return GetCurrentSet(1);
    }

    /// <summary>
    /// Returns the set name that UpdateScriptSettings last recorded on this camera's follow
    /// settings.
    /// </summary>
    public static string GetCurrentSet(int aCamera)
    {
        GameObject camera = cameraList[aCamera - 1];
        CameraScript cameraScript = (camera.GetComponent<CameraScript>() as CameraScript);

        return cameraScript.follow.currentSet;
    }


    public static void UpdateScriptSettings(string aSet)
    {
        UpdateScriptSettings(aSet, 1);
    }

    public static void UpdateScriptSettings(string aSet, int aCamera)
    {
        // An unknown set name logs an error and returns before currentSet or any field changes.
        if (!Data.Shared["CameraScriptSettings"].d.ContainsKey(aSet))
        {
            Debug.LogError("SET DOESNT EXIST CHECK CODE OR SHAREDDATA.");
            return;
        }

        GameObject camera = cameraList[aCamera - 1];
        CameraScript cameraScript = (camera.GetComponent<CameraScript>() as CameraScript);

        Dictionary<string, DicEntry> set = Data.Shared["CameraScriptSettings"].d[aSet].d;

        
        // The name is recorded before any key is applied, so GetCurrentSet reports it even for a
        // set with no recognised keys.
        cameraScript.follow.currentSet = aSet;

        // Keys are applied in the dictionary's enumeration order and unrecognised keys are
        // ignored; the Target case reads parentToTarget as it is when Target is reached, so a
        // ParentToTarget entry only affects it if it comes earlier.
        foreach (string key in set.Keys)
        {
            switch (key)
            {

                case "ParentToTarget":
                    // Only the flag and cameraTarget's local pose change here; reparenting happens
                    // in the Target case.
                    cameraScript.follow.parentToTarget = set[key].b;
                    cameraScript.follow.cameraTarget.transform.localPosition = Vector3.zero;
                    cameraScript.follow.cameraTarget.transform.localRotation = Quaternion.identity;
                    break;
                case "Target":


                    // The value "None" keeps whatever target was set before.
                    if (set[key].s != "None")
                    {
                        // GameObject.Find matches by name and only finds active objects.
                        cameraScript.follow.target = GameObject.Find(set[key].s).transform;
                        if (cameraScript.follow.parentToTarget == true)
                        {
                            cameraScript.follow.cameraTarget.transform.parent = cameraScript.follow.target;
                            cameraScript.follow.cameraTarget.transform.localPosition = Vector3.zero;
                            cameraScript.follow.cameraTarget.transform.localRotation = Quaternion.identity;
                        }
                        else
                        {
                            // Without parenting, cameraTarget takes the target's world position
                            // and rotation as they are at this moment.
                            cameraScript.follow.cameraTarget.transform.position = cameraScript.follow.target.transform.position;
                            cameraScript.follow.cameraTarget.transform.rotation = cameraScript.follow.target.transform.rotation;

                        }
                    }

                    break;

                case "TargetOffset":
                    cameraScript.follow.targetOffset = GenericFunctions.VectorFromList(set[key].l);

                    break;
                case "LookAt":
                    // "Default" aims at cameraTarget; any other value is treated as an object name
                    // for GameObject.Find.
                    if (set[key].s == "Default")
                    {
                        cameraScript.follow.lookAt = cameraScript.follow.cameraTarget.transform;
                    }
                    else
                    {
                        cameraScript.follow.lookAt = GameObject.Find(set[key].s).transform;
                    }
                    

                    break;

                case "LookAtOffset":

                    cameraScript.follow.lookAtOffset = GenericFunctions.VectorFromList(set[key].l);

                    break;

                case "Position":
                    // Same rule as LookAt: "Default" uses cameraTarget, otherwise the named
                    // object.
                    if (set[key].s == "Default")
                    {
                        cameraScript.follow.position = cameraScript.follow.cameraTarget.transform;
                    }
                    else
                    {
                        cameraScript.follow.position = GameObject.Find(set[key].s).transform;
                    }
                    
                    break;

                case "PositionOffset":

                    cameraScript.follow.positionOffset = GenericFunctions.VectorFromList(set[key].l);

                    break;

                case "MouseLookX":
                    cameraScript.mouseInput.mouseLookX = set[key].b;

                    break;

                case "MouseLookY":
                    cameraScript.mouseInput.mouseLookY = set[key].b;

                    break;

                case "MouseLookYLimit":
                    cameraScript.mouseInput.mouseLookYLimit = GenericFunctions.Vector2FromList(set[key].l);
                    break;

                case "MouseSensitivity":
                    cameraScript.mouseInput.mouseSensitivity = GenericFunctions.Vector2FromList(set[key].l);
                    // The stored sensitivity is doubled, e.g. a list giving (1.5, 2) ends as (3,
                    // 4).
                    cameraScript.mouseInput.mouseSensitivity.x = cameraScript.mouseInput.mouseSensitivity.x * 2;
                    cameraScript.mouseInput.mouseSensitivity.y = cameraScript.mouseInput.mouseSensitivity.y * 2;

                    break;

                case "InvertMouse":
                    cameraScript.mouseInput.invertMouse = set[key].b;
                    break;

                case "RayCasting":
                    cameraScript.follow.rayCasting = set[key].b;
                    break;
            }
        }

        

        




    }

    public static void UpdateSettings(string aSet)
    {
        UpdateSettings(aSet, 1);
    }

    public static void UpdateSettings(string aSet, int aCamera) {

    }


    public static void UpdateSetting(string aSetting, float aValue)
    {
        UpdateSetting(aSetting, aValue, 1);
    }

    public static void UpdateSetting(string aSetting, float aValue, int aCamera)
    {
        GameObject camera = cameraList[aCamera - 1];
        // Reads Unity's Camera component, not the CameraScript.
        Camera cameraComponent = (camera.GetComponent<Camera>() as Camera);

        // Only "FieldOfView" is handled; any other name leaves the camera unchanged.
        switch (aSetting)
        {
            case "FieldOfView":
                cameraComponent.fieldOfView = aValue;
                break;
        }
    }


    public static void AllowMouseInput(bool aState)
    {
        AllowMouseInput(1, aState);
    }

    public static void AllowMouseInput(int aCamera, bool aState)
    {
        GameObject camera = cameraList[aCamera - 1];
        CameraScript cameraScript = (camera.GetComponent<CameraScript>() as CameraScript);

        cameraScript.allowMouseInput = aState;
        cameraScript.ResetMouseInput();
    }

    public static void SetTarget(GameObject aGameObject)
    {
        SetTarget(1, aGameObject);
    }

    /// <summary>
    /// Leaves parentToTarget true on exit, but unlike the Target case of UpdateScriptSettings, it
    /// neither reparents nor moves cameraTarget here.
    /// </summary>
    public static void SetTarget(int aCamera, GameObject aGameObject)
    {
        GameObject camera = cameraList[aCamera - 1];
        CameraScript cameraScript = (camera.GetComponent<CameraScript>() as CameraScript);

        cameraScript.follow.parentToTarget = false;

        cameraScript.follow.target = aGameObject.transform;
        cameraScript.follow.target.transform.position = aGameObject.transform.position;
        cameraScript.follow.target.transform.rotation = aGameObject.transform.rotation;

        cameraScript.follow.parentToTarget = true;

    }

    public static void SetPostProcessingEffects(bool aState)
    {
        SetPostProcessingEffects(1, aState);
    }

    public static void SetPostProcessingEffects(int aCamera, bool aState)
    {

        if (cameraList.Count == 0)
        {
            return;
        }

    }

    public static void Reset()
    {
        // Object.Destroy takes effect at the end of the frame. The list is then replaced, so
        // numbering restarts at 1 with the next AddCamera, while activeCamera and
        // activeCameraScript keep their old references.
        foreach (GameObject c in cameraList) {
            Object.Destroy(c);
        }

        cameraList = new List<GameObject>();
    }





}
