/*
 * An action that does nothing when processed, keeping each turn filled.
 */
using System;
using UnityEngine;

[Serializable]
public class NoAction : ActionLockStep
{
    public override void ProcessAction()
    {
        //Does nothing
    }
}
