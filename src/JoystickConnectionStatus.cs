/*
 * Keeps one persistent instance across scenes that tracks whether a joystick counts as connected.
 * Startup takes the Android TV flag as the default, unless a saved value overrides it. On each
 * scene load, Manuel mode waits a frame, then rebroadcasts and re-saves the current status. Auto
 * mode instead polls the connected joystick names once per second and broadcasts each time.
 * ForceToConnect lets other code set the status, which is sent to listeners and saved.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class JoystickConnectionStatus : UnitySingleton<JoystickConnectionStatus>
{
    public enum CheckingType
    {
        Auto,
        Manuel
    }
    private const float joysickSearchPeriod = 1;
    private const string joystickConnectionStatusSaveName = "SavedJoystickConnectionStatus";

    public static event Action<bool> OnConnectedJoystick;

    public bool joystickConnected { get { return _joystickConnected; } }
    private bool _joystickConnected;
    private CheckingType _checkingType;
    private WaitForSeconds _searchPeriodWaiting = new WaitForSeconds(joysickSearchPeriod);

    private void Awake()
    {
        // A copy loaded with a later scene finds the persistent one, destroys itself and returns
        // before any setup.
        var instances = FindObjectsOfType<JoystickConnectionStatus>();
        if (instances.Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            // DontDestroyOnLoad only works on root objects, hence the detach.
            transform.SetParent(null);
            DontDestroyOnLoad(gameObject);
        }

        _checkingType = CheckingType.Manuel;
        var status = AndroidTvDetectionManager.Instance.isAndroidTv;
        // A saved choice wins over the Android TV default, e.g. a TV with a saved false starts
        // disconnected.
        if (SaveData.HasKey(joystickConnectionStatusSaveName)) status = SaveData.GetBool(joystickConnectionStatusSaveName);
        _joystickConnected = status;
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    public void ForceToConnect(bool hasConnected)
    {
        _joystickConnected = hasConnected;
        if (OnConnectedJoystick != null) OnConnectedJoystick(joystickConnected);
        SaveData.SetBool(joystickConnectionStatusSaveName, joystickConnected, true);
    }

    private bool CheckJoystickConnection()
    {
        var connectedJoystickCount = ConnectedJoystickCount();
        // Both branches together leave _joystickConnected equal to whether at least one joystick
        // is listed.
        if (!_joystickConnected && connectedJoystickCount > 0)
        {
            _joystickConnected = true;
        }
        else if ((_joystickConnected && connectedJoystickCount == 0) || (!_joystickConnected && connectedJoystickCount == 0))
        {
            _joystickConnected = false;
        }

        return _joystickConnected;
    }

    private int ConnectedJoystickCount()
    {
        var result = 0;
        var joysticks = Input.GetJoystickNames();
        for (int i = 0; i < joysticks.Length; i++)
        {
            // Empty names are not counted; a slot can hold an empty string, so the array length
            // alone is not counted.
            if (!string.IsNullOrEmpty(joysticks[i]))
            {
                result++;
            }
        }

        return result;
    }

    IEnumerator CheckJoystickConnectionCoroutine()
    {
        while (true)
        {
            CheckJoystickConnection();
            if (OnConnectedJoystick != null) OnConnectedJoystick(joystickConnected);
            yield return _searchPeriodWaiting;
        }
    }

    IEnumerator SendConnectionEvents()
    {
        // Waiting one frame lets objects in the newly loaded scene finish their setup before the
        // event reaches them.
        yield return null;
        ForceToConnect(joystickConnected);
    }

    void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Stops the coroutines of the previous scene so only one poller or broadcast runs at a
        // time.
        StopAllCoroutines();
        if(_checkingType == CheckingType.Auto)
        {
            StartCoroutine(CheckJoystickConnectionCoroutine());
        }
        else if(_checkingType == CheckingType.Manuel)
        {
            StartCoroutine(SendConnectionEvents());
        }
    }
}
