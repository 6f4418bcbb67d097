namespace StarterGame2D
{
    /// <summary>Gamepad codes of the fail screen's restart, next-level and back commands.</summary>
    public enum BirdCommands
    {
        PauseMenu = 8192,       // Y, restarts the level
        Jump = 1024,            // A, next level
        BackMenu = 2048         // B, back to the level select
    }
}
