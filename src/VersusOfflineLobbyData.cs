using System.Collections.Generic;

/// <summary>
/// Static handoff from the offline lobby to the game scene. Both lists are read by the same index,
/// so they keep the same length and order.
/// </summary>
public class VersusOfflineLobbyData
{
    public static List<LocalPlayerData> PlayerDatas;
    public static List<PlayerInputData> PlayerInputDatas;
}
