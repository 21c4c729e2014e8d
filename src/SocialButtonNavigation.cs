/*
 * Holds one public Selectable, selectOnUp, and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialButtonNavigation : MonoBehaviour
{
	public Selectable selectOnUp;
}
