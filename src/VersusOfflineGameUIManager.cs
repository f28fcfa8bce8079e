/// <summary>
/// Offline match UI that uses the base versus UI behaviour unchanged.
/// </summary>
public class VersusOfflineGameUIManager : VersusGameUIManager
{
}
