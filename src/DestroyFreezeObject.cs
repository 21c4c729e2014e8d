/*
 * Destroys its own GameObject once duration seconds pass after Start.
 */
using UnityEngine;

public class DestroyFreezeObject : MonoBehaviour
{
    public float duration;

    void Start()
    {
        Destroy(gameObject, duration);
    }
}
