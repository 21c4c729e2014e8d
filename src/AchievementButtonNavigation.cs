/*
 * When the ad-free save flag is set, removes the attached button's rightward navigation target
 * during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButtonNavigation : MonoBehaviour
{
	private void Awake()
	{
		Button achievementButton = GetComponent<Button>();

		if (SaveData.GetBool("HasUnlockedADFreeMode", false))
		{
			// Navigation is a struct, so it is copied, edited and then assigned back.
			Navigation tempNavigation = achievementButton.navigation;
			tempNavigation.selectOnRight = null;
			achievementButton.navigation = tempNavigation;
		}
	}
}
