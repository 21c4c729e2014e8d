/*
 * Fades several sprite renderers' alpha to one target over a set time. FadeAlphaTo runs as a
 * coroutine and first records each renderer's start alpha. Each frame, SetAlphas then lerps every
 * renderer from its own start alpha by elapsed / duration, and a last call sets the target
 * exactly.
 */
using System.Collections;
using UnityEngine;

public static class SpriteFade
{
    /// <summary>
    /// Fades each renderer's alpha from where it is to alpha over duration, a step a frame.
    /// </summary>
    public static IEnumerator FadeAlphaTo(SpriteRenderer[] spriteRenderers, float alpha, float duration)
    {
        float[] startAlphas = new float[spriteRenderers.Length];
        for (int i = 0; i < spriteRenderers.Length; i++) startAlphas[i] = spriteRenderers[i].color.a;

        for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
        {
            SetAlphas(spriteRenderers, startAlphas, alpha, elapsed / duration);
            yield return null;
        }

        // The loop stops before progress reaches 1, so this call lands exactly on alpha. With a
        // duration of 0 or less the loop never runs, and this call alone sets the alpha.
        SetAlphas(spriteRenderers, startAlphas, alpha, 1f);
    }

    private static void SetAlphas(SpriteRenderer[] spriteRenderers, float[] startAlphas, float alpha, float progress)
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            Color color = spriteRenderers[i].color;
            color.a = Mathf.Lerp(startAlphas[i], alpha, progress);
            spriteRenderers[i].color = color;
        }
    }
}
