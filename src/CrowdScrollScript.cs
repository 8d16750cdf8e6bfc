/*
 * Steps the material's texture offset through y = 0.25, 0.5, 0.75 and 1.0, one step every
 * scrollSpeed seconds, then wraps back to 0.25.
 */
using UnityEngine;

public class CrowdScrollScript : MonoBehaviour
{    
    public float scrollSpeed = 0.25f;
    public float tTime;

    public int tIndex = 1;
   
    private void Update()
    {
        tTime += Time.deltaTime;
        if (tTime > scrollSpeed)
        {
            tIndex++;
            tTime = 0f;
            if (tIndex > 4)
            {
                tIndex = 1;
            }
        }

        float yVal = tIndex * 0.25f;
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0f, yVal));
    }
}
