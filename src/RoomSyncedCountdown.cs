/*
 * Runs a countdown shared by a Photon room. StartCountdown writes the server timestamp into a room
 * custom property, and each client starts its local countdown when OnRoomPropertiesUpdate reports
 * that key. Remaining time is computed from that shared start time and the current server time,
 * not from local frame time. At zero the label is cleared and onCountdownExpired is invoked.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomSyncedCountdown : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Must be assigned before the countdown ends, since CountdownEnded invokes it directly.
    /// </summary>
    public UnityAction onCountdownExpired;

    public string StartTimeKey = "CountdownStartTime";
    public float CountdownTime = 15f;

    public Text TextToUpdate;

    private bool _isRunning;
    private int _startTime;

    public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged)
    {
        if (propertiesThatChanged.ContainsKey(StartTimeKey))
        {
            Initialize();
        }
    }

    void Start()
    {
        UpdateText(string.Empty);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // A hidden countdown is cancelled, so showing it again waits for the next start time.
        _isRunning = false;
    }

    void Update()
    {
        if (!_isRunning)
        {
            return;
        }

        float remaining = GetRemainingTime();
        int seconds = Mathf.CeilToInt(remaining);

        // Rounding up keeps the label from showing 0 while time remains, so 14.2 seconds left
        // shows 15'.
        UpdateText(seconds.ToString() + "'");

        if (remaining <= 0f)
        {
            CountdownEnded();
        }
    }

    public void StartCountdown(float countdownTime)
    {
        CountdownTime = countdownTime;
        StartCountdown();
    }

    public void StartCountdown()
    {
        // Only the difference from a later ServerTimestamp is used, so the absolute value does not
        // matter.
        int startTime = PhotonNetwork.ServerTimestamp;

        Hashtable table = new Hashtable();
        table.Add(StartTimeKey, startTime);
        PhotonNetwork.CurrentRoom.SetCustomProperties(table);
    }

    public void Initialize()
    {
        if (TryGetStartTime(StartTimeKey, out int startTime))
        {
            _startTime = startTime;
            // If the stored start is already more than CountdownTime old, the countdown ends at
            // once instead of running.
            _isRunning = GetRemainingTime() > 0f;

            if (!_isRunning)
            {
                CountdownEnded();
            }
        }
    }

    private bool TryGetStartTime(string startTimeKey, out int startTimestamp)
    {
        // Initialize uses the out value only when this method returns true.
        startTimestamp = PhotonNetwork.ServerTimestamp;
        object startTimeFromProps;
        if (PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(startTimeKey, out startTimeFromProps))
        {
            startTimestamp = (int)startTimeFromProps;
            return true;
        }

        return false;
    }

    private float GetRemainingTime()
    {
        int elapsed = PhotonNetwork.ServerTimestamp - _startTime;
        // With CountdownTime 15 and 4500 ms elapsed, this returns 10.5; the result goes negative
        // once time is up.
        return CountdownTime - (elapsed / 1000f);
    }

    private void CountdownEnded()
    {
        _isRunning = false;
        UpdateText(string.Empty);
        onCountdownExpired();
    }

    private void UpdateText(string value)
    {
        if (TextToUpdate == null)
        {
            return;
        }

        TextToUpdate.text = value;
    }
}
