/*
 * Holds one public Selectable, selectOnDown, and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetGameAndSfxNavigation : MonoBehaviour
{
	public Selectable selectOnDown;
}
