/// <summary>
/// An object the lockstep manager steps once per game frame; it is dropped from the scene's frame
/// objects once Finished.
/// </summary>
public interface IHasGameFrame
{
    bool Finished { get; }

    void GameFrameTurn(int gameFramesPerSecond);
}
