using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An on-screen control button that the player can move, in the main menu and in levels. While
/// configuring, a drag moves it; Reset puts every such button back at its default place and Exit
/// saves their places, which are applied when a scene starts.
/// </summary>
public class ButtonConfiguration : MonoBehaviour, IDragHandler
{
	public static bool isConfiguring { get; private set; }

	private RectTransform _rectTransform;
	private Vector2 _defaultPlace;

	private string saveName { get { return "ButtonPlace_" + gameObject.name; } }

	private void Awake()
	{
		isConfiguring = false;
		_rectTransform = GetComponent<RectTransform>();
		_defaultPlace = _rectTransform.anchoredPosition;

		if (SaveData.HasKey(saveName + "_X")) {
			_rectTransform.anchoredPosition = new Vector2(SaveData.GetFloat(saveName + "_X", 0f), SaveData.GetFloat(saveName + "_Y", 0f));
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (isConfiguring) {
			_rectTransform.anchoredPosition += eventData.delta;
		}
	}

	public static void Enter()
	{
		isConfiguring = true;
	}

	public static void ResetPlaces()
	{
		foreach (ButtonConfiguration button in FindObjectsOfType<ButtonConfiguration>()) {
			button._rectTransform.anchoredPosition = button._defaultPlace;
		}
	}

	public static void Exit()
	{
		foreach (ButtonConfiguration button in FindObjectsOfType<ButtonConfiguration>()) {
			SaveData.SetFloat(button.saveName + "_X", button._rectTransform.anchoredPosition.x);
			SaveData.SetFloat(button.saveName + "_Y", button._rectTransform.anchoredPosition.y);
		}
		SaveData.Save();
		isConfiguring = false;
	}
}
