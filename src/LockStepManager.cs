/*
 * Runs a lockstep loop over Photon. Update turns elapsed milliseconds into game frames, and the
 * first frame of each lockstep turn moves the turn on only when both confirmedActions and
 * pendingActions report ready; otherwise frames wait. Each turn the local player sends one queued
 * action, or a NoAction, by RPC, carrying its measured network and frame-runtime figures, and
 * peers store it and confirm back. From turn 4, the turn's actions are processed and their figures
 * feed two rolling averages that resize frame and turn lengths. Game-frame objects come from
 * SceneManagerLockStep.Manager, which must exist first.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;
using System;


public class LockStepManager : Singleton_Network<LockStepManager>
{
    #region LockStepManager
    public static LockStepManager Manager;

    /// <summary>
    /// Static readonly fields are initialised before instance fields, so this starts at 1.
    /// </summary>
    public int LockStepTurnID = FirstLockStepTurnID;

    private int initialLockStepTurnLength = 200;  //in ms -> 100 = 1 tenth of a second. 200 = 2 tenths of a second, etc.
    private int initialGameFrameTurnLength = 50; //in ms. First guess, update later when it's possible

    /// <summary>
    /// Milliseconds of real time not yet used up by game frames; the remainder carries over between
    /// Updates.
    /// </summary>
    private int AccumulatedTime;

    private int GameFrameTurnLength;
    private int GameFrame;
    private int GameFramesPerLockstepTurn;
    private int GameFramesPerSecond;
    /// <summary>
    /// Longest single-frame runtime, in ms, seen since the last action was sent; it is sent as
    /// RuntimeAverage and then reset.
    /// </summary>
    private long currentGameFrameRuntime;
    private Stopwatch gameTurnSW;

    public static readonly int FirstLockStepTurnID = 1;

    private PendingActions pendingActions;
    private ConfirmedActions confirmedActions;

    public int numberOfPlayers;

    Queue<ActionLockStep> actionsToSend;

    /// <summary>
    /// Index of the player whose action is processed first; it rotates by one each processed turn.
    /// </summary>
    int playerIDToProcessFirst;

    RollingAverage runtimeAverage;
    RollingAverage networkAverage;

    int LockstepTurnLength;
    int LockstepsPerSecond;


    private void Start()
    {
        PrepGameStart();
    }

    //This function will not always be used.
    public void PrepGameStart()
    {
        UnityEngine.Debug.Log("GameStart called. My PlayerID: " + (PhotonNetwork.LocalPlayer.ActorNumber - 1));

        LockStepTurnID = FirstLockStepTurnID;

        // Fixed at 2; it sizes both rolling averages, one slot per player index.
        numberOfPlayers = 2;
        pendingActions = new PendingActions(this);
        confirmedActions = new ConfirmedActions(this);
        actionsToSend = new Queue<ActionLockStep>();

        gameTurnSW = new Stopwatch();

        currentGameFrameRuntime = 0;
        // Both averages are given the initial guesses, 200 ms per turn and 50 ms per frame, along
        // with the player count.
        networkAverage = new RollingAverage(numberOfPlayers, initialLockStepTurnLength);
        runtimeAverage = new RollingAverage(numberOfPlayers, initialGameFrameTurnLength);
    }



    public void Update()
    {
        AccumulatedTime += Convert.ToInt32(Time.deltaTime * 1000); //In milliseconds

        // Runs as many whole frames as the accumulated time covers: with 50 ms frames and 120 ms
        // accumulated, two frames run and 20 ms remains.
        while (AccumulatedTime > GameFrameTurnLength)
        {
            GameFrameTurn();
            AccumulatedTime -= GameFrameTurnLength;
        }
    }

    private void GameFrameTurn()
    {
        if (GameFrame == 0)
        {
            // A frame that opens a lockstep turn stops here when the turn cannot advance;
            // GameFrame stays 0, so the next frame retries, while Update still deducts this
            // frame's time.
            if(!LockStepTurn())
            {
                return;
            }
        }
        
        // Start resumes the stopwatch, so time already measured in ProcessActions this frame
        // counts toward the runtime.
        gameTurnSW.Start();
        // Do 1 frame of updates. Go through all gameframe objects and call GameFrameTurn on each frame
        List<IHasGameFrame> finishedObjects = new List<IHasGameFrame>();
        foreach (IHasGameFrame frameObj in SceneManagerLockStep.Manager.GameFrameObjects)
        {
            frameObj.GameFrameTurn(GameFramesPerSecond);
            if(frameObj.Finished)
            {
                finishedObjects.Add(frameObj);
            }
            
        }
        //Remove all the finished objects from gameframe objects AFTER going through the list
        foreach (IHasGameFrame frameObj in finishedObjects)
        {
            // Removal waits until after the first loop because changing a List while enumerating
            // it throws InvalidOperationException.
            SceneManagerLockStep.Manager.GameFrameObjects.Remove(frameObj);
        }

        GameFrame++; //update game frames
        // Wrapping to 0 makes the next frame open a new lockstep turn.
        if (GameFrame == GameFramesPerLockstepTurn)
        {
            GameFrame = 0;
        }

        gameTurnSW.Stop();

        // Counts this Unity frame's delta time plus the measured update work; only the largest
        // value per turn is kept.
        long frameRuntime = (Convert.ToInt32(Time.deltaTime * 1000)) + gameTurnSW.ElapsedMilliseconds;

        if(frameRuntime > currentGameFrameRuntime)
        {
            currentGameFrameRuntime = frameRuntime;
        }

        gameTurnSW.Reset();
    }

    private bool LockStepTurn()
    {
        UnityEngine.Debug.Log("LockStepTurnID: " + LockStepTurnID);
        bool nextTurn = NextTurn();

        if (nextTurn)
        {
            SendPendingAction();
            // Actions run only once the turn ID, already incremented in NextTurn, reaches 4;
            // earlier turns only send.
            if(LockStepTurnID >= FirstLockStepTurnID + 3)
            {
                ProcessActions();
            }
        }

        // Recomputed on every attempt, even when the turn did not advance.
        UpdateGameFrameRate();
        return nextTurn;
    }

    private bool NextTurn()
    {
        if (confirmedActions.ReadyForNextTurn())
        {
            if (pendingActions.ReadyForNextTurn())
            {
                LockStepTurnID++;

                confirmedActions.NextTurn();
                pendingActions.NextTurn();

                return true;
            }
            else
            {
                UnityEngine.Debug.Log("Have not recieved player(s) actions");
            }

        }
        else
        {
            UnityEngine.Debug.Log("Have not recieved confirmation from player(s)");
        }

        return false;
    }

    //Public function for adding actions from SceneObjects to actions to send
    public void AddAction(ActionLockStep action)
    {
        UnityEngine.Debug.Log("Action Added");
        // Queued actions go out one per lockstep turn in arrival order, so a burst of inputs
        // spreads over several turns.
        actionsToSend.Enqueue(action);
    }

    //Function for sending pending actions to all clients
    private void SendPendingAction()
    {
        //Dequeue an action to send
        ActionLockStep actionToSend = null;
        if (actionsToSend.Count > 0)
        {
            actionToSend = actionsToSend.Dequeue();
            UnityEngine.Debug.Log("ActionToSend dequeued");
        }

        //Action to send could be null because there are no actions in the queue. Send a NoAction
        if (actionToSend == null)
        {
            actionToSend = new NoAction();
        }

        //set network average
        if(LockStepTurnID > FirstLockStepTurnID + 1)
        {
            // From turn 3 on, the prior time measured by confirmedActions is reported; the first
            // two turns report the 200 ms guess.
            actionToSend.NetworkAverage = confirmedActions.GetPriorTime();
        }
        else
        {
            actionToSend.NetworkAverage = initialLockStepTurnLength;
        }

        //set runtimeaverage
        actionToSend.RuntimeAverage = Convert.ToInt32(currentGameFrameRuntime);

        // Reset so the next turn reports only its own frames.
        currentGameFrameRuntime = 0;


        //Send the action
        //Add to your own actions first
        pendingActions.AddAction(actionToSend, PhotonNetwork.LocalPlayer.ActorNumber - 1, LockStepTurnID, LockStepTurnID);
        confirmedActions.StartTimer();
        confirmedActions.ConfirmAction(PhotonNetwork.LocalPlayer.ActorNumber - 1, LockStepTurnID, LockStepTurnID);

        //GetViewID, get playerActorID -1
        photonView.RPC("RecieveAction", RpcTarget.Others, new object[]{ LockStepTurnID, (PhotonNetwork.LocalPlayer.ActorNumber - 1).ToString() ,
            BinarySerialization.SerializeObjectToByteArray(actionToSend) });

        UnityEngine.Debug.Log("Sent " + actionToSend.GetType().Name + " action for turn " + LockStepTurnID);

    }

    //Function for processing all the confirmed actions for that lockstep turn
    private void ProcessActions()
    {
        gameTurnSW.Start();

        // The two loops visit each player index once, starting at playerIDToProcessFirst and
        // wrapping: with two players, one turn runs 0 then 1, the next 1 then 0.
        for (int i = playerIDToProcessFirst; i < pendingActions.CurrentActions.Length; i++)
        {   
                pendingActions.CurrentActions[i].ProcessAction();

                // Each player's reported figures go into that player's slot of the averages.
                runtimeAverage.Add(pendingActions.CurrentActions[i].RuntimeAverage, i);
                networkAverage.Add(pendingActions.CurrentActions[i].NetworkAverage, i);
        }

        for (int i = 0; i < playerIDToProcessFirst; i++)
        {
                pendingActions.CurrentActions[i].ProcessAction();

                runtimeAverage.Add(pendingActions.CurrentActions[i].RuntimeAverage, i);
                networkAverage.Add(pendingActions.CurrentActions[i].NetworkAverage, i);
        }

        playerIDToProcessFirst++;

        if(playerIDToProcessFirst >= pendingActions.CurrentActions.Length)
        {
            playerIDToProcessFirst = 0;
        }

        gameTurnSW.Stop();
    }

    private void UpdateGameFrameRate()
    {
        // Example: network max 200 gives a 401 ms turn and runtime max 50 gives 50 ms frames; 401
        // / 50 is 8 remainder 1, so 9 frames, a 450 ms turn, 2 turns per second and 18 game frames
        // per second.
        LockstepTurnLength = networkAverage.GetMax() * 2 + 1;
        GameFrameTurnLength = runtimeAverage.GetMax();

        // A turn is never shorter than one frame.
        if(GameFrameTurnLength > LockstepTurnLength)
        {
            LockstepTurnLength = GameFrameTurnLength;
        }

        GameFramesPerLockstepTurn = LockstepTurnLength / GameFrameTurnLength;
        if(LockstepTurnLength % GameFrameTurnLength > 0 )
        {
            GameFramesPerLockstepTurn++;
            LockstepTurnLength = GameFramesPerLockstepTurn * GameFrameTurnLength;
        }

        
        LockstepsPerSecond = 1000 / LockstepTurnLength; //in milliseconds

        // Turns longer than 1000 ms give 0 by integer division, so this keeps the rate at least 1.
        if(LockstepsPerSecond == 0)
        {
            LockstepsPerSecond = 1;
        }

        GameFramesPerSecond = LockstepsPerSecond * GameFramesPerLockstepTurn;
    }
    #endregion  //LockstepManager functions and variables

    #region RPCs
    [PunRPC]
    public void RecieveAction(int lockStepTurn, string playerID, byte[] actionAsBytes)
    {
        UnityEngine.Debug.Log("Recieved Player " + playerID + "'s action for turn " + lockStepTurn + " on turn " + LockStepTurnID);
        // A null result is logged and dropped, so no confirmation is sent for it.
        ActionLockStep action = BinarySerialization.DeserializeObject<ActionLockStep>(actionAsBytes);

        if(action == null)
        {
            UnityEngine.Debug.Log("Sending action failed");
            return;
        }
        UnityEngine.Debug.Log("Action Received: " + action.GetType().Name);

        // Stored under the sender's index with both the local current turn and the turn the action
        // was sent for.
        pendingActions.AddAction(action, Convert.ToInt32(playerID), LockStepTurnID, lockStepTurn);

        // The confirmation goes to all other clients, not only the sender, with this client's
        // index.
        photonView.RPC("ConfirmAction", RpcTarget.Others, new object[] { lockStepTurn, (PhotonNetwork.LocalPlayer.ActorNumber - 1).ToString() });

    }

    [PunRPC]
    public void ConfirmAction(int lockStepTurn, string confirmingPlayerID)
    {
        UnityEngine.Debug.Log("Action Sended , Confirmed.");
        // Records which player confirmed which turn, alongside the local current turn.
        confirmedActions.ConfirmAction(Convert.ToInt32(confirmingPlayerID), LockStepTurnID, lockStepTurn);
    }
    #endregion RPCs 
}
