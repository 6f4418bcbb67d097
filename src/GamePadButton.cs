namespace StarterGame2D
{
    /// <summary>Gamepad codes of the in-level controls: buttons, d-pad, stick axes and triggers.</summary>
    public enum GamePadButton
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftShoulder = 256,
        RightShoulder = 512,
        A = 1024,
        X = 4096,
        Y = 8192,
        LThumbX = 16384,            // analog axes
        LThumbY = 32768,
        RThumbX = 1048576,
        RThumbY = 2097152,
        LeftTrigger = 67108864,     // analog triggers
        RightTrigger = 134217728
    }
}
