/*
 * Raises OnEnterHiddenPlace(true) when the player enters and false when they leave. _isActive
 * stops repeat events, and exits are ignored while the game is over.
 */
using System;
using UnityEngine;

public class HiddenPlaceTrigger : MonoBehaviour
{
    public static event Action<bool> OnEnterHiddenPlace;

    private bool _isActive;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player") && !_isActive)
        {
            _isActive = true;
            if (OnEnterHiddenPlace != null) OnEnterHiddenPlace(true);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Player") && _isActive && !UnitySingleton<GameManager>.Instance.isGameOver)
        {
            _isActive = false;
            if (OnEnterHiddenPlace != null) OnEnterHiddenPlace(false);
        }
    }
}
