using System;
using UnityEngine;

public class CollectKey : MonoBehaviour
{
    public static event Action OnPlayerHasTakeTheKey;

    private bool _isTaken;

    void OnTriggerEnter2D(Collider2D col)
    {
        // The key is gone at the end of the frame; _isTaken keeps a second touch from raising again.
        if (!_isTaken && col.CompareTag("Player"))
        {
            _isTaken = true;
            if (OnPlayerHasTakeTheKey != null) OnPlayerHasTakeTheKey();
            Destroy(gameObject);
        }
    }
}
