namespace StarterGame2D
{
    /// <summary>Gamepad codes of the score screen's restart, next-level and back actions.</summary>
    public enum GameActions
    {
        RestartLevel = 8192,    // Y
        NextLevel = 1024,       // A
        BackToMenu = 2048       // B
    }
}
