/*
 * Sets the start prompt during Awake and swaps it between two fixed strings when
 * JoystickConnectionStatus reports a controller connecting or disconnecting.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartButtonTextController : MonoBehaviour
{
	private const string touchBasedText = "TAP TO START";
	private const string controllerBasedText = "PRESS ''X'' TO START";
	private Text _text;

	private void Awake()
	{
		_text = GetComponent<Text>();
		_text.text = "点击开始";
	}

	private void OnEnable()
	{
		JoystickConnectionStatus.OnConnectedJoystick += JoystickConnected;
	}

	private void OnDisable()
	{
		JoystickConnectionStatus.OnConnectedJoystick -= JoystickConnected;
	}

	private void JoystickConnected(bool connected)
    {
		// The disconnected branch restores the same text that Awake sets.
		if (connected) {
			_text.text = "按 ''X'' 开始";
		} else {
			_text.text = "点击开始";
		}
	}
}
