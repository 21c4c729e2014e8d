using UnityEngine;

/// <summary>
/// The level's GUI: button configuration, opened from the level and closed by its Confirm button.
/// </summary>
public class GuiManager : UnitySingleton<GuiManager>
{
    public GameObject configurePanel;

    public void EnterConfigureButtons()
    {
        ButtonConfiguration.Enter();
        configurePanel.SetActive(true);
    }

    public void ExitConfigureButtons()
    {
        ButtonConfiguration.Exit();
        configurePanel.SetActive(false);
    }

    public void ResetConfigureButtons()
    {
        ButtonConfiguration.ResetPlaces();
    }
}
