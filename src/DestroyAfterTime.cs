/*
 * Destroys its GameObject lifetime seconds after Start; Invoke finds DestroyMe by its name.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float lifetime;

    private void Start()
    {
        Invoke("DestroyMe", lifetime);
    }

    private void DestroyMe()
    {
        Destroy(gameObject);
    }
}
