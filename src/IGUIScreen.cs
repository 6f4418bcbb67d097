namespace StarterGame2D
{
    /// <summary>
    /// Marks a class as a full-screen GUI screen. It declares no members.
    /// </summary>
    public interface IGUIScreen
    {
    }
}
