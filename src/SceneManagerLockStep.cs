/*
 * Holds the objects that LockStepManager advances each game frame; Awake publishes the singleton
 * instance in Manager and creates the empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneManagerLockStep : Singleton_Network<SceneManagerLockStep>
{
    public static SceneManagerLockStep Manager;

    public List<IHasGameFrame> GameFrameObjects;

    void Awake()
    {
        Manager = Singleton_Network<SceneManagerLockStep>.Instance;
        GameFrameObjects = new List<IHasGameFrame>();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
