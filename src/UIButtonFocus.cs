using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the focus scripts: selects this object for gamepad navigation.
/// </summary>
public class UIButtonFocus : MonoBehaviour
{
	public void FocusButton()
	{
		EventSystem.current.SetSelectedGameObject(gameObject);
	}
}
