/*
 * Writes its ambient colour, fog colour and fog density into RenderSettings at Start, then removes
 * itself immediately.
 */
using UnityEngine;

public class SetupAmbientScript : MonoBehaviour
{
    public Color32 ambientColor;

    public Color32 fogColor;
    public float fogDensity = 0.002f;

    private void Start()
    {
        RenderSettings.ambientLight = ambientColor;

        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;

        DestroyImmediate(this);
    }
}
