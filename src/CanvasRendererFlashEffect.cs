/*
 * Pulses the alpha of the attached CanvasRenderer on the opening screen and holds it opaque on the
 * game-type, options and card screens. EnableAnimation starts a coroutine that rewrites alpha
 * every frame while the flag is set. DisableAnimation clears the flag, stops the coroutine by name
 * and resets alpha to 1.
 */
using System.Collections;
using UnityEngine;

public class CanvasRendererFlashEffect : MonoBehaviour
{
	private CanvasRenderer _canvasRenderer;
	private bool _canAnimate;

	private void Awake()
	{
		_canvasRenderer = GetComponent<CanvasRenderer>();
		EnableAnimation();
	}

	private void OnEnable()
	{
		GuiManagerMainMenu.OnCallOpening += EnableAnimation;
		GuiManagerMainMenu.OnCallGameTypeSelection += DisableAnimation;
		GuiManagerMainMenu.OnCallOptions += DisableAnimation;
		GuiManagerMainMenu.OnCallCardSelection += DisableAnimation;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnCallOpening -= EnableAnimation;
		GuiManagerMainMenu.OnCallGameTypeSelection -= DisableAnimation;
		GuiManagerMainMenu.OnCallOptions -= DisableAnimation;
		GuiManagerMainMenu.OnCallCardSelection -= DisableAnimation;
	}

	private IEnumerator AnimateText()
	{
		_canvasRenderer.SetAlpha(1.0f);

		while (_canAnimate) {
			// Maps the sine from -1..1 to 0..1, with a period of 2π/3 ≈ 2.09 s; at t = 0.5236 s,
			// sin(1.571) ≈ 1, so alpha ≈ 1.
			float alpha = (Mathf.Sin(Time.time * 3.0f)  + 1.0f) * 0.5f;
			_canvasRenderer.SetAlpha(alpha);
			yield return null;
		}
	}

	private void EnableAnimation()
	{
		_canAnimate = true;
		// The coroutine is started by string name so that DisableAnimation's StopCoroutine with
		// the same string can stop it.
		StartCoroutine("AnimateText");
	}

	private void DisableAnimation()
	{
		_canAnimate = false;
		StopCoroutine("AnimateText");
		_canvasRenderer.SetAlpha(1.0f);
	}
}
