/*
 * Calls GameManager.EndOfLevel once, on the first Player-tagged trigger entry.
 */
using UnityEngine;

public class EndOfLevelTrigger : MonoBehaviour
{
    private bool _hasEnded;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!_hasEnded && col.gameObject.CompareTag("Player"))
        {
            _hasEnded = true;
            UnitySingleton<GameManager>.Instance.EndOfLevel();
        }
    }
}
