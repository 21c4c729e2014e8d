/*
 * Handles a boss kill: it stops the player from taking hits and raises OnBossHasBeenDestoyed. On
 * levelID 3 it raises OnFinalBossIsDead; otherwise it waits, announces the end of the level, saves
 * and returns to the main menu. DedeSaved loads the TheEnd scene after one second.
 */
using UnityEngine;
using System.Collections;

public class BossManager : UnitySingleton<BossManager>
{
    public static event System.Action OnEndOfBossLevel;
    public static event System.Action OnFinalBossIsDead;
    public static event System.Action OnBossHasBeenDestoyed;

    private float _waitForEndOfLevel = 4f;

    public void BossIsDeath()
    {
        GameManager.Instance.playerCanGetHit = false;

        if (OnBossHasBeenDestoyed != null)
            OnBossHasBeenDestoyed();

        if (GameManager.Instance.levelID == 3)
        {
            if (OnFinalBossIsDead != null)
                OnFinalBossIsDead();
        }
        else
        {
            // Started by name, so the string has to match the coroutine method's name.
            StartCoroutine("EndOfLevel");
        }
    }

    public void DedeSaved()
    {
        StartCoroutine("TheEnd");
    }

    private IEnumerator TheEnd()
    {
        yield return new WaitForSeconds(1f);

        GameManager.Instance.LoadLevelWithName("TheEnd");
    }

    private IEnumerator EndOfLevel()
    {
        yield return new WaitForSeconds(1f);

        if (OnEndOfBossLevel != null)
            OnEndOfBossLevel();

        // Gives OnEndOfBossLevel listeners 4 seconds before progress is saved.
        yield return new WaitForSeconds(_waitForEndOfLevel);

        GameManager.Instance.SaveProgress();

        // Waits one frame between saving and starting the main-menu load.
        yield return null;

        GameManager.Instance.LoadMainMenu();
    }
}
