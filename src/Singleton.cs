using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: Instance finds the scene's object of type T, or creates one, and keeps
/// it across scene loads. Returns null once the application quits or the instance is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static bool _shuttingDown = false;

    public static T Instance
    {
        get
        {
            if (_shuttingDown)
            {
                return null;
            }

            if (_instance == null)
            {
                // Search for existing instance.
                _instance = (T)FindObjectOfType(typeof(T));

                if (_instance == null)
                {
                    // Need to create a new GameObject to attach the singleton to.
                    var singletonObject = new GameObject();
                    _instance = singletonObject.AddComponent<T>();
                    singletonObject.name = typeof(T).ToString() + " (Singleton)";
                }

                // Make instance persistent.
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }



    // -- Monobehaviour Functions --

    private void OnApplicationQuit()
    {
        _shuttingDown = true;
    }

    private void OnDestroy()
    {
        // Only the kept instance ends the singleton; a duplicate left in a scene does not.
        if (_instance == this)
        {
            _shuttingDown = true;
        }
    }
}
