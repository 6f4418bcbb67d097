namespace StarterGame2D
{
    /// <summary>Gamepad codes used by the trial level select.</summary>
    public enum GamePadButtons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Select = 32,            // Back
        A = 1024,
        B = 2048,
        X = 4096,
        Y = 8192,
        PadUp = 65536,          // left stick
        PadDown = 131072,
        PadLeft = 262144,
        PadRight = 524288
    }
}
