/*
 * When the button-configuration screen opens and a joystick is connected, clears the UI selection
 * instead of focusing this button.
 */
using UnityEngine.EventSystems;

public class BlueToothGamepadButtonFocus : UIButtonFocus
{
	private void OnEnable()
	{
		GuiManagerMainMenu.OnEnterConfigureButtons += OverridedFocus;
	}

	private void OnDisable()
	{
		GuiManagerMainMenu.OnEnterConfigureButtons -= OverridedFocus;
	}

	private void OverridedFocus()
	{
		if (UnitySingleton<JoystickConnectionStatus>.Instance.joystickConnected) {
			EventSystem.current.SetSelectedGameObject(null);
		}
	}
}
