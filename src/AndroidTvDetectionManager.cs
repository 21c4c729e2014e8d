using UnityEngine;

public class AndroidTvDetectionManager : UnitySingleton<AndroidTvDetectionManager>
{
    public bool isAndroidTv { get; private set; }

    private void Awake()
    {
        // An Android device without a touch screen is taken to be a TV.
        isAndroidTv = Application.platform == RuntimePlatform.Android && !Input.touchSupported;
    }
}
