using UnityEngine;

/// <summary>
/// Singleton holding the four transforms that bound the arena; movement code reads DownLimit
/// through Instance.
/// </summary>
public class ArenaLimitManager : MonoBehaviour
{
    public static ArenaLimitManager Instance
    {
        get;
        private set;
    }

    public Transform UpLimit;
    public Transform DownLimit;
    public Transform LeftLimit;
    public Transform RightLimit;

    private void Awake()
    {
        // A second copy destroys its own GameObject, so the first instance loaded stays the one
        // returned by Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
