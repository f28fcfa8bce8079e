/*
 * Gives each subclass type one instance, found or created on first use, that persists across scene
 * loads. The first read of Instance reuses an existing object of type T or builds a new GameObject
 * for it. Once any instance quits or is destroyed, Instance returns null for that type from then
 * on.
 */
using Photon.Pun;
using UnityEngine;
public class Singleton_Network <T> :MonoBehaviourPunCallbacks where T: MonoBehaviourPunCallbacks {
    /// <summary>
    /// Static fields are separate for each closed type T, so every subclass has its own instance
    /// and its own shutdown flag.
    /// </summary>
    protected static T m_Instance;
    private static bool m_ShuttingDown = false;
    private static object m_Lock = new object();

    public static T Instance {
        get {
            if (m_ShuttingDown) {
                return null;
            }

            if (m_Instance == null) {
                // Search for existing instance.
                m_Instance = (T)FindObjectOfType(typeof(T));

                if (m_Instance)
                    DontDestroyOnLoad(m_Instance.gameObject);
                if (m_Instance == null) {
                    // Need to create a new GameObject to attach the singleton to.
                    var singletonObject = new GameObject();
                    m_Instance = singletonObject.AddComponent<T>();
                    singletonObject.name = (typeof(T)).ToString() + " (Singleton)";

                    // Make instance persistent.
                    DontDestroyOnLoad(singletonObject);
                }
            }
            return m_Instance;
        }
    }

    private void OnApplicationQuit() {
        m_ShuttingDown = true;
    }


    private void OnDestroy() {
        m_ShuttingDown = true;
    }

}
