/*
 * Shows a fading health bar above an enemy on each hit. The bar shrinks a fixed step per hit and
 * fades out once a second passes without another hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemiesHealthBar : MonoBehaviour
{
    public Transform redBar;
    public int health;

    private SpriteRenderer[] _spriteRenderer;
    private float _timeToFadeOut = 1;
    private float _lastActivateTime;
    private Vector3 _localScale = Vector3.one;

    public float decreaseStep
    {
        get
        {
            // Integer division truncates health first: health 100 gives 1/10 = 0.1, so ten hits
            // empty the bar; health 25 gives 1/2 = 0.5.
            return 1f / (health / 10);
        }
    }

    void Start()
    {
        // The bar starts invisible: every child renderer gets alpha 0 and is disabled until the
        // first hit.
        _spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
        var so = new Color();
        for (int i = 0; i < _spriteRenderer.Length; i++)
        {
            so = _spriteRenderer[i].color;
            so.a = 0;
            _spriteRenderer[i].color = so;
            _spriteRenderer[i].enabled = false;
        }
    }

    public void DecreaseHealtBar()
    {
        // Restarting the timer means the bar fades only after a full second with no new hits;
        // a fade still running is stopped too, so it can't undo the fade-in.
        StopAllCoroutines();

        for (int i = 0; i < _spriteRenderer.Length; i++) _spriteRenderer[i].enabled = true;
        StartCoroutine(SpriteFade.FadeAlphaTo(_spriteRenderer, 1, .2f));
        _lastActivateTime = Time.time;

        // Each hit subtracts one step from the stored width and copies it to the red bar, e.g. 1 →
        // 0.9 → 0.8 for a step of 0.1.
        _localScale.x -= decreaseStep;
        redBar.localScale = _localScale;
        StartCoroutine("CheckTime");
    }

    public void ResetHealthBar()
    {
        // Only the stored scale is reset; redBar keeps its current width until the next
        // DecreaseHealtBar call, which then shows 1 minus one step.
        _localScale = Vector3.one;
    }

    IEnumerator CheckTime()
    {
        // Polls each frame, so a later hit that moves _lastActivateTime extends the wait.
        while (Time.time - _lastActivateTime < _timeToFadeOut)
        {
            yield return null;
        }

        StartCoroutine(SpriteFade.FadeAlphaTo(_spriteRenderer, 0, .5f));
        yield return new WaitForSeconds(.5f);
        // Renderers are disabled only after the 0.5 s fade has had time to reach alpha 0.
        for (int i = 0; i < _spriteRenderer.Length; i++) _spriteRenderer[i].enabled = false;
    }
}
