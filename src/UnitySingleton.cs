using UnityEngine;

/// <summary>
/// Gives each manager one reachable instance: the live one in the scene, else one made on a new
/// GameObject.
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new scene's manager is found again.
            if (_instance == null)
                _instance = FindObjectOfType<T>();

            if (_instance == null)
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();

            return _instance;
        }
    }
}
